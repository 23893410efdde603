/*
 * Saves whether its game object is active under its Id, restores that flag at checkpoints, and
 * registers itself with the checkpoint manager on wake.
 */
using UnityEngine;

public class ActiveStateSaveData : GuidComponent, ISavable 
{
	protected override void Awake ()
	{
		base.Awake ();

		PersistentManager<CheckpointManager>.Instance.Register(this);
	}

	public void Save(ISaveManager context)
	{
		context.SetValue(Guid(), gameObject.activeSelf);
	}
	
	public void Restore(ISaveManager context) 
	{
        if (context.HasKey(Guid()))
        {
            gameObject.SetActive((bool)context.GetValue(Guid()));
        }
        else
        {
            // If nothing was saved for this Id, the object is deactivated rather than left as it
            // is.
            gameObject.SetActive(false);
        }
	}
	
	public string Guid()
	{
		return this.Id;
	}
}
