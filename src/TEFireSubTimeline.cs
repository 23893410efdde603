/*
 * Drives one of the timeline manager's sub-timelines from this event, using the action id as an
 * index into the manager's subTimelines list. StartEvent rewinds the chosen sub-timeline to zero,
 * marks it running and sorts it. Update then advances a local clock by frame time and pushes it to
 * the sub-timeline each frame while it runs. UpdateTo restarts the same way and then jumps to the
 * given time.
 */
using UnityEngine;

public class TEFireSubTimeline : TimelineEvent
{
		/// <summary>
		/// The sub-timeline picked by the last StartEvent. It is null until then and after Reset,
		/// and while it is null Update drives nothing.
		/// </summary>
		private TimelineManager.Timeline _timeline;

		private float _time;

		protected override void Awake() 
		{
				base.Awake();

		}

		#region implemented abstract members of TimelineEvent

		public override void StartEvent( int actionId )
		{
				_timeline = Manager<TimelineManager>.Instance.subTimelines[actionId];
				_timeline.SetTime( 0f , true );
				
				_timeline = Manager<TimelineManager>.Instance.subTimelines[ actionId ];
				_timeline.Running = true;
				_timeline.Sort();
				
				_time = 0f;
		}
		
		private void Update()
		{
				if( _timeline != null )
				{
						if( _timeline.Running )
						{
								// _time is local to this event and StartEvent resets it to 0, so
								// the sub-timeline's clock counts from when it was fired, not from
								// the parent timeline's time.
								_time += Time.deltaTime;
								
								_timeline.SetTime( _time , false );
						}
				}
		}
		
		public override void EditorStartEvent( int actionId )
		{

		}
		
		public override void EditorUpdate( int actionId , float localTime )
		{
				
		}
		
		public override void UpdateTo( int actionId , float localTime )
		{
				StartEvent( actionId);

				_time = localTime;
				if( _timeline != null )
				{
						_timeline.SetTime( _time , true);
				}
		}

		public override System.Collections.Generic.Dictionary<int, string> Actions {
			
			get {
				
					System.Collections.Generic.Dictionary <int, string> actions = new System.Collections.Generic.Dictionary<int, string>();
					
					int index = 0;
					
					foreach( TimelineManager.Timeline t in Manager<TimelineManager>.Instance.subTimelines )
					{
							// Action ids are list positions: the third sub-timeline gets id 2,
							// which is the index StartEvent reads.
							actions[index] = t.name;
							index++;
					}
					
					return actions;
			}
		}

	
		
		#endregion
		#region implemented abstract members of TimelineEvent
		
public override void Reset ()
		{
				_timeline = null;
		}
		#endregion
		#region implemented abstract members of TimelineEvent

		public override string GetName (int actionid)
		{
				return "Subtimeline: " + Actions[actionid];
		}
		#endregion

		#region implemented abstract members of TimelineEvent

		public override float GetDuration (int actionId)
		{
				// Reported as instantaneous, while the sub-timeline itself keeps running through
				// Update.
				return 0f;
		}
		#endregion


}
