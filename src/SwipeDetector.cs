/*
 * Detects swipes from a touch the caller passes in each frame, and raises OnSwipe with the
 * normalised direction from the start point. Both Update overloads share the swipe state. The
 * first judges speed when the finger stops or lifts; the second judges distance within a time
 * limit. Reset drops a swipe in progress.
 */
using UnityEngine;

public class SwipeDetector {
	public delegate void SwipeHandler( Vector2 direction );
	public event SwipeHandler OnSwipe = delegate{};

	protected bool	_swiping;
	protected Vector2 _referencePoint;
	protected float	_startTime;
	
	protected float _lastTouchTime;

	public void Update( Touch touch, float swipeSpeed ){
		// The first Moved touch only records the start point and time; the test waits for a later
		// call.
		if( !_swiping && touch.phase == TouchPhase.Moved ){
			_swiping = true;
			_referencePoint = touch.position;
			_startTime = Time.time;
			return;
		}

		if( touch.phase == TouchPhase.Canceled ){
			_swiping = false;
		}

		if( _swiping ){
			if( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary ){
				float dist = Vector2.Distance( _referencePoint, touch.position );
				// The 1 ms floor avoids division by zero. Example: 300 px in 0.5 s is 600 px/s, a
				// swipe if swipeSpeed is 500.
				float deltaTime = Mathf.Max( 0.001f, Time.time - _startTime );

				//swipe detected
				if( dist / deltaTime > swipeSpeed ){
					OnSwipe(  ( touch.position - _referencePoint ).normalized );
				}
				_swiping = false;
			}
		}
	}

	public void Update( Touch touch, float swipeDistance, float swipeTime, float touchDelay ){
		// A gap longer than touchDelay since the previous call starts a new swipe here; calls
		// every frame keep the gap small and continue it.
		float deltaLastTouch = Time.time - _lastTouchTime;
		_lastTouchTime = Time.time;
		if( deltaLastTouch > touchDelay ){ 
			_swiping = true;
			_referencePoint = touch.position;
			_startTime = Time.time;
			return;
		}

		if( _swiping ){
			//get out if it takes too long
			float curTime	= Time.time;
			// Past swipeTime the swipe is dropped before the distance test.
			if( curTime - _startTime > swipeTime ){
				_swiping = false;
				return;
			}

			//distance swiped
			float dist		= swipeDistance;
				
			//swipe detected
			if( ( touch.position - _referencePoint ).sqrMagnitude > dist * dist ){
				OnSwipe( ( touch.position - _referencePoint ).normalized );
				_swiping = false;
			}
		}
	}

	public void Reset(){
		_swiping = false;
	}
}
