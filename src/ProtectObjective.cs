using UnityEngine;

/// <summary>
/// 	Protect objective reverses effect of 'destroy' objective. Desribed set of gameobjects has to survive.
/// 	
/// 	The class wants ObjectivePanel component attached to the object with "ObjectivePanel" tag. This panel is then updated and shows count of objects left.
/// </summary>
public class ProtectObjective : TargetObjective 
{	
	/// <summary>
	/// Amount of enemies allowed to kill. After killing more than specified Fail() is called.
	/// </summary>
	public int maxDestroyedAllowed;
	
	/// <summary>
	/// Set only by Init, so OnDisable unsubscribes once per Init and does nothing on an objective
	/// that was never initialised.
	/// </summary>
	private bool _doDisable;
	
	// Counter of destroyed enemies
	private int _destroyed;
	
	public int Destroyed
	{
		get { return _destroyed; }
	}
	
	// Reference to a panel to become updated on enemy kills
	private ObjectivePanel _objectivePanel;
	
	// Tag which has to be set on the object is having the panel for this script
	private const string PANEL_TAG = "ObjectivePanel";
	
	override public ObjectiveType Type
	{
		get
		{
			return ObjectiveType.DEFEND;
		}
	} 	
	
	/// <summary>
	/// Inits this objective. Finds objects with tag specified to listen to deathes on.
	/// </summary>
	public override void Init()
	{
		// Drops handlers from the previous target list before base.Init replaces it, so a second
		// Init does not count each death twice.
		if (Targets != null)
		{
			foreach (Health h in Targets)
			{
				if (h)
					h.DeathEvent -= OnDeath;
			}
		}
	
		base.Init();
		
		// Every entry is non-null here because TargetObjective.Init only adds Health components
		// that exist.
		foreach (Health h in Targets)
		{			
			h.DeathEvent += OnDeath;
		}		
		
		_destroyed = 0;
			
		
		// Throws if no object carries the panel tag or that object lacks an ObjectivePanel.
		_objectivePanel = GameObject.FindGameObjectWithTag(PANEL_TAG).GetComponent<ObjectivePanel>();
		
		_objectivePanel.Enable(this);
		
		_doDisable = true;
	}
	
	/// <summary>
	/// Objective is completed if all mentioned objects are still alive.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is completed; otherwise, <c>false</c>.
	/// </value>
	public override bool IsCompleted
	{
		// Any destroyed target fails the check, even when maxDestroyedAllowed would still tolerate
		// the loss.
		get 
		{ 
			foreach (Health h in Targets)
			{
				if (!h)
					return false;
			}		
			
			return true;
		}
	}
	
	/// <summary>
	/// Called when this instance is disabled.
	/// </summary>
	private void OnDisable()
	{
		// Sometimes we need to unsubscribe from Health events
		if (_doDisable)
		{
			foreach (Health h in Targets)
			{			
				if (h)
					h.DeathEvent -= OnDeath;
			}
			
			_doDisable = false;
		}
	}
	
	/// <summary>
	/// Called when one of the enemies is destroyed.
	/// </summary>
	protected void OnDeath()
	{
		// Fails on the first death past the limit; with maxDestroyedAllowed 1, the second death
		// calls Fail, and later deaths call it again.
		_destroyed++;
		
		if (_destroyed > maxDestroyedAllowed)
		{
			Fail();
		}
		
		// Update the panel
		_objectivePanel.UpdateCount(this);
	}
	
	public override string Description
	{
		get
		{
			// The base text is a format string whose {0} receives maxDestroyedAllowed.
			return string.Format(base.Description, maxDestroyedAllowed);
		}
	}
	
	public override string FailureDescription
	{
		get
		{
			return string.Format(base.FailureDescription, maxDestroyedAllowed);
		}
	}
	
	
	/// <summary>
	/// Save info about destroyed objects to context.
	/// </summary>
	/// <param name='context'>
	/// Save game context.
	/// </param>
	public override void Save (ISaveManager context)
	{
		context.SetValue(Guid(), _destroyed);
	}

	
	/// <summary>
	/// Restores value from saved context
	/// </summary>
	/// <param name='context'>
	/// Context.
	/// </param>
	public override void Restore (ISaveManager context)
	{
		// No saved count means the objective had not run, so the panel is hidden instead of
		// updated.
		if (context.HasKey(Guid()))
		{
			// Restore relies on Init having set _objectivePanel first.
			_destroyed = (int) context.GetValue(Guid());
			_objectivePanel.UpdateCount(this);
		}
		else
		{
			_objectivePanel.Disable();
		}
	}
	
}
