/*
 * Connects timeline actions to a SplinePathFollower on the same object. Id 0 follows the
 * follower's current path and id 1 stops it. Each id from 2 up first assigns the entry at (id − 2)
 * in splinePaths to the follower and then follows it. At runtime StartEvent and UpdateTo work
 * through the follower's SetSplinePath, FollowSpline and MoveTo. In the editor, EditorStartEvent
 * reads the path's nodes and EditorUpdate sets the follower's transform straight from the path's
 * position and rotation at the local time. Children can be kept hidden while the follower is idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class TEFollowSpline : TimelineEvent
{	
		/// <summary>
		/// When true, HideChildren toggles the active state of each direct child; when false,
		/// HideChildren does nothing.
		/// </summary>
		public bool hideChildren = false;
		
		#region Serialized Fields
		
		public SplinePathFollower splineFollower;
		
		public bool allowMultipleCalls;

		public List<SplinePath> splinePaths;
		
		#endregion
		
        public enum Action
        {
            FOLLOW	= 0 ,
            STOP	= 1 ,
			CUSTOM_SPLINES = 2
        }

		#region implemented abstract members of TimelineEvent
		


		protected override void Awake()
		{
				base.Awake();
				
				if( !splineFollower )
				{
						// Falls back to the component when none is assigned in the inspector; the
						// later methods use splineFollower without a null check.
						splineFollower = requireComponent<SplinePathFollower>();
				}
		}

		protected override void Start()
		{
				base.Start();

				// Children are hidden at start only if the follower isn't already moving, so they
				// stay invisible until a follow action shows them.
				if( !splineFollower.IsRunning )
				{
						HideChildren(true);
				}
		}

		protected void HideChildren(bool isHidden)
		{
				if( hideChildren )
				{
						foreach( Transform t in TransformCached )
						{
								t.gameObject.SetActive( !isHidden );
						}
				}
		}

		public override void StartEvent(int actionId)
		{
            	if (!gameObject.activeInHierarchy) return;
			
				// Ids 2 and up first select a custom path; the switch below then lands on default,
				// which follows it. Example: id 4 selects splinePaths[2].
				if( actionId >= (int)Action.CUSTOM_SPLINES )
				{
						splineFollower.SetSplinePath( GetCustomSpline(actionId) );
				}

				switch ((Action)actionId)
				{
						case Action.FOLLOW:
						default:
								HideChildren(false);
								splineFollower.FollowSpline();
            					break;
						case Action.STOP:
								splineFollower.StopFollowing();
            					break;
				}
		}
		
		public override void EditorStartEvent(int actionId)
		{
				if( !splineFollower )
				{
						splineFollower = requireComponent<SplinePathFollower>();
				}

				// The editor preview assigns the field directly instead of calling SetSplinePath.
				if( actionId >= (int)Action.CUSTOM_SPLINES )
				{
						splineFollower.splinePath = GetCustomSpline(actionId);
				}
				
				switch ((Action)actionId)
				{
						case Action.FOLLOW:
						default:
								if( !splineFollower.splinePath )
								{
										return;
								}

								// Reading the nodes initializes the path, and EditorUpdate skips
								// its preview until that has happened.
								splineFollower.splinePath.ReadNodes();
            					break;
						case Action.STOP:
								break;
				}
		}

		public override void EditorUpdate( int actionId , float localTime )
		{
				if( actionId >= (int)Action.CUSTOM_SPLINES )
				{
						splineFollower.splinePath = GetCustomSpline(actionId);
				}
				

				switch ((Action)actionId)
				{
						case Action.FOLLOW:
						default:

								// A path must be set and its nodes already read (see
								// EditorStartEvent), otherwise the preview is skipped.
								if( !splineFollower.splinePath || !splineFollower.splinePath.Initialized )
								{
										return;
								}

								splineFollower.transform.position = splineFollower.splinePath.GetPosition(localTime);

								if (splineFollower.interpolateRotations)
								{
										splineFollower.transform.rotation = splineFollower.splinePath.GetRotation(localTime);;
								}

            					break;
						case Action.STOP:
								break;
				}
		}
		
		public override void UpdateTo(int actionId, float localTime)
		{
				if( actionId >= (int)Action.CUSTOM_SPLINES )
				{
						splineFollower.SetSplinePath( GetCustomSpline(actionId) );
				}
				
				switch ((Action)actionId)
				{
						case Action.STOP:
				// When seeking to a STOP action, only a follower that is currently running gets
				// stopped.
				if (splineFollower.IsRunning)
				{
						splineFollower.StopFollowing();
				}
								break;
						case Action.FOLLOW:
						default:
								HideChildren(false);
								// The follower is positioned at localTime before following
								// resumes.
								splineFollower.MoveTo(localTime);
								splineFollower.FollowSpline();
								// If the follower still isn't running after FollowSpline, the end
								// message is raised directly.
								if( !splineFollower.IsRunning )
								{
										splineFollower.RaiseEndMessage();
								}
            					break;
				}
		}

		public override float GetDuration(int actionId)
		{
				if( !splineFollower )
				{
						splineFollower = requireComponent<SplinePathFollower>();
				}
				
				switch ((Action)actionId)
				{
						case Action.FOLLOW:
						default:

                        // Custom ids measure their own path; FOLLOW measures whatever path the
                        // follower currently holds.
                        SplinePath path = actionId >= (int)Action.CUSTOM_SPLINES ? GetCustomSpline(actionId) : splineFollower.splinePath;

						if( !path )
						{
								return 0f;
						}

						if( !path.Initialized )
						{
								// Nodes are read here on demand, so a duration is available even
								// before the event has started.
								path.ReadNodes();
						}

                        return path.TotalTime;
						
						case Action.STOP:
								return 0f;
				}
		}

		public override System.Collections.Generic.Dictionary<int, string> Actions {
				
				get {
						
						System.Collections.Generic.Dictionary <int, string> actions = new System.Collections.Generic.Dictionary<int, string>();
						actions[(int)Action.FOLLOW] = "Follow Current spline";
						actions[(int)Action.STOP] = "Stop spline";
						
						// Custom entries take ids from 2 upward in list order, right after the two
						// fixed actions; GetCustomSpline reverses this mapping.
						int i = (int)Action.CUSTOM_SPLINES;
						
						foreach( SplinePath spline in splinePaths )
						{
								actions[i] = "Follow Spline: " + spline.name;
								
								i++;
						}
						
						return actions;
				}
		}


		#endregion

		#region implemented abstract members of TimelineEvent
		

		public override string GetName (int actionid)
		{
				switch( actionid )
				{
				case (int)Action.STOP:
						return "Stop: " + base.GetName(actionid);
						
				case (int)Action.FOLLOW:
						return base.GetName (actionid);
				default:
						return base.GetName (actionid) + " on path " + splinePaths[ actionid - (int)Action.CUSTOM_SPLINES ];
				}
		}
		#endregion

		#region implemented abstract members of TimelineEvent

		public override void Reset ()
		{
				// Moves the follower back to the path start; children are hidden again only when a
				// running follow had to be stopped.
				splineFollower.MoveTo(0f);
				if( splineFollower.IsRunning )
				{
						splineFollower.StopFollowing();
						HideChildren(true);
				}
		}
		#endregion

		protected SplinePath GetCustomSpline(int actionId)
		{
				// Reverses the id numbering used in Actions: id 2 maps to index 0. An id past the
				// end of the list throws from the indexer.
				int splineId = actionId - (int)Action.CUSTOM_SPLINES;

				return splinePaths[ splineId ];
		}
}
