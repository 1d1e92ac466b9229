/*
 * Scrolls its object vertically from mouse drag, scroll wheel, single-finger touch or autoscroll.
 * deltaY acts as velocity and new_y as position. Range runs from 0 to the largest distance seen
 * between bottom_limit_point and container_bottom_point, with an offset overshoot that eases back.
 * An optional scroll_point marker follows the progress.
 */
using UnityEngine;

public class ScrollUniversal : MonoBehaviour {

	private Transform		trans;
	
	public Transform		bottom_limit_point;
	public Transform		container_bottom_point;
	private float			max_bottom_value;
	public float			deltaY;
	public float			new_y;
	public float			offset;
	public bool				is_autoscroll;
	public float			autoscroll_speed = 0.1f;
	
	private float fingerStartTime = 0.0f;
	private Vector2 fingerStartPos = Vector2.zero;
	private float minSwipeDist = 50.0f;
	private float maxSwipeTime = 0.25f;
	private bool is_input;
	public Transform	scroll_point;
	private Transform	scroll_point_parent;
	public float		scroll_point_start;
	
	private void Awake () {
		trans = transform;
		if (scroll_point != null) {
			scroll_point_parent = scroll_point.parent;
		}
	}
	
	private void OnEnable() {
		deltaY 				= 0.0f;
		new_y 				= 0.0f;
		// Reset on enable; between enables the maximum only grows.
		max_bottom_value	= 0.0f;
		Vector3 lpos 		= trans.localPosition;
		lpos.y 				= 0.0f;
		trans.localPosition = lpos;
	}
	
	private void 	LerpY_0() 		{
		deltaY = Mathf.Lerp(deltaY, 0.0f, Time.deltaTime * 2.0f);
	}

	private void StartSwipe( float _pos_y ) {
		fingerStartTime = Time.time;
		fingerStartPos 	= new Vector2(0.0f, _pos_y);
		deltaY 			= 0.0f;
	}

	private void EndSwipe( float _pos_y ) {
		float gestureTime 	= Time.time - fingerStartTime;
		float gestureDist 	= _pos_y - fingerStartPos.y;

		if (gestureTime < maxSwipeTime && Mathf.Abs(gestureDist) > minSwipeDist) {
			// A flick under 0.25 s over 50 px sets velocity to distance/18, e.g. 180 px gives 10,
			// keeping deltaY's current sign.
			deltaY = (Mathf.Abs(gestureDist) / 18.0f) * Mathf.Sign(deltaY);
		}
	}
	
	private void Update () {
		if (bottom_limit_point == null || container_bottom_point == null) {
			return;
		}
		
			//IF TOUCH
			if (Main.isTouch) {
				processTouchInput();
			}
			//IF MOUSE
			else {
				if (Input.GetMouseButtonDown(0)) {
					StartSwipe( Input.mousePosition.y );
				}
				else if (Input.GetMouseButtonUp(0)) {
					EndSwipe( Input.mousePosition.y );
				}
				
				if (Input.GetMouseButton(0)) {//IF MOUSE
					float deltaMouse 	= Input.GetAxis("Mouse Y") * Main.screen_mouse_mult;
					deltaY 			   += deltaMouse ;
					is_input			= true;

					LerpY_0(); // THIS PART REMOVES BOUNCING ON HIGH FPS
				}
				else {
					if (!is_autoscroll) {
						deltaY = Mathf.Lerp(deltaY, 0.0f, Time.deltaTime * 4.0f);
					}
					is_input = false;
				}
				
				// The wheel pushes opposite to its axis value.
				deltaY -= Input.GetAxis("Mouse ScrollWheel") * 15.0f;
			}
		
			if (is_autoscroll && !is_input) {
				// Autoscroll eases velocity toward autoscroll_speed until the bottom is reached.
				if ( new_y < max_bottom_value ) {
					deltaY = Mathf.Lerp(deltaY, autoscroll_speed, Time.deltaTime * 4.0f);
				}
			}
		
			// At 60 fps with deltaY 10, new_y rises by 0.25 per frame.
			new_y += deltaY * Time.deltaTime * 1.5f;
		
		float new_y_1 = bottom_limit_point.position.y + (-container_bottom_point.position.y);
		if (max_bottom_value < new_y_1) {
			max_bottom_value = new_y_1;
		}
		
		//LIMITER
		if (offset > 0 && !is_input) {
			if (new_y > max_bottom_value) {
				// Past the overshoot offset, velocity is cut so the ease-back wins.
				if (new_y >= max_bottom_value + offset) {
					deltaY = 0.0f;
				}
				
				new_y = Mathf.Lerp(new_y, max_bottom_value, Time.deltaTime * 5f);
			}
			else if (new_y < 0f) {
				
				if (new_y <= 0f - offset) {
					deltaY = 0.0f;
				}
				
				new_y = Mathf.Lerp(new_y, 0f, Time.deltaTime * 5f);	// smoothly returns back when out of range
			}
		}

		// Without offset, this hard-clamps to 0..max_bottom_value.
		new_y = Mathf.Clamp(new_y, 0f - offset, max_bottom_value + offset);	// limits the way out of range
		
		//DO MOVE
		Vector3 new_lpos = trans.localPosition;
		new_lpos.y = new_y;
		trans.localPosition = new_lpos;
		
		//SCROLL-POINT
		if (scroll_point != null && scroll_point_parent != null && bottom_limit_point != null) {
			Vector3 sp_lpos 	= scroll_point.localPosition;
			// Progress fraction: y 2 with max 8 gives 0.25, placing the marker a quarter of the
			// way to the limit point.
			float scroll_t		= max_bottom_value > 0.0f ? trans.localPosition.y / max_bottom_value : 0.0f;
			sp_lpos.y 			= Mathf.Lerp(scroll_point_start, scroll_point_parent.InverseTransformPoint(bottom_limit_point.position).y, scroll_t);
			scroll_point.localPosition	= sp_lpos;
		}
	}
	
	private void processTouchInput() {
		// Multi-touch or no touch decays velocity and counts as no input.
		if (Input.touchCount == 1) {
			foreach(Touch touch in Input.touches) {

				if (touch.phase == TouchPhase.Began) {
					StartSwipe(touch.position.y);
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					EndSwipe(touch.position.y);
				}
					
				if (touch.phase == TouchPhase.Moved) {
					Vector2 deltaTouch 	= Main.FixTouchDelta(touch);
					deltaY 			   += (deltaTouch.y * 0.1f) * Main.screen_touch_mult;

					LerpY_0(); // THIS PART REMOVES BOUNCING ON HIGH FPS
					is_input			= true;
				}
			}
		}
		else {
			deltaY 		= Mathf.Lerp(deltaY, 0.0f, Time.deltaTime * 4.0f);
			is_input	= false;
		}
	}
}
