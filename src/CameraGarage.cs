/*
 * Orbits a camera around car_object using yaw deltaY and pitch deltaX, driven by drag velocities
 * val_x and val_y that decay each frame. Touch or mouse input is read only while Menu.I shows one
 * of four windows and garage_block_bg is inactive. SetView picks the nearer preset yaw into next_y
 * and stamps start_set_view_time. Update then eases deltaY toward that target instead of applying
 * drag, and calls Menu.I.RefreshGarage once close enough. next_y, last_y and start_set_view_time
 * are static, so every instance and SetView share them.
 */
using UnityEngine;
using System;

public class CameraGarage : MonoBehaviour {

	public  float speedFactor    = 0.3f;
	public  float smooth_inertia = 2f;
	
	private Transform trans;
	public static int[]    camera_angles = {220,130,50,330};
	public static int[]    camera_angles_door = {270,90};
	public static int      field_of_view = 55;
	public  GameObject halloween_garage_objects;

	public  Transform car_object;
	public  float new_deltaY = -1.0f;
	public  float deltaY = -1.0f;
	public  float deltaX = -1.0f;
	public  float distance = -4.0f;
	public  float auto_rotate_speed = 0f;
	private float min_angleX =  5.0f;
	private float max_angleX = 20.0f;
	public  float began_deltaY = 0f;
	public static float start_set_view_time = 0f;
	public static float next_y;
	public static float last_y;
	public static float last_last_y;
	private bool  is_input;

	public float val_x = 0;
	public float val_y = 0;

	void Start() {
		trans = transform;
		// Starts at a random preset yaw; Next excludes its upper bound, so the index runs from 0
		// to 3.
		deltaY = camera_angles[new System.Random().Next(0,camera_angles.Length)];
		last_last_y = deltaY;
		next_y = last_y = last_last_y;
		var camera = GetComponent<Camera>();
		if(camera != null)
			camera.fieldOfView = field_of_view;

		if(halloween_garage_objects != null && Main.is_halloween)
		{
			halloween_garage_objects.SetActive(true);
		}
	}
	
	void Update() {

		is_input = Menu.I!=null && (WindowGUI.current==Menu.I.w_main_menu 
        || WindowGUI.current==Menu.I.w_garage 
        || WindowGUI.current==Menu.I.w_take_photo
        || WindowGUI.current==Menu.I.w_loader_login)  
        && !Menu.I.garage_block_bg.activeSelf;

		if(is_input)
			min_angleX = WindowGUI.current==Menu.I.w_main_menu || WindowGUI.current==Menu.I.w_loader_login? 10: 5;

		if (Main.isTouch) {
			if (Input.touchCount == 1 && is_input) {			
				processTouchInput();				
			} else
				LerpAxis ();
		} else if (Input.GetMouseButton (0) && is_input) {
			
			if(Input.GetMouseButtonDown(0))
			{
				// A new press divides the leftover spin by 100 and drops the vertical speed, so
				// each drag starts almost from rest.
				val_y = val_y / 100;
				val_x = 0;
			}

			val_x += Input.GetAxis("Mouse Y") * Main.screen_mouse_mult*0.015f;
			val_y += Input.GetAxis("Mouse X") * Main.screen_mouse_mult*0.015f;

			val_x = Mathf.Clamp(val_x,-0.1f,0.1f);

			if (val_y != 0) {
				// Projects the yaw ahead by the last frame's change times 6.5 times
				// smooth_inertia; a 2 degree change with inertia 2 puts next_y 26 degrees ahead.
				next_y = deltaY + (deltaY - last_y)* smooth_inertia * 6.5f;
			}
			LerpAxis2();
		} else
            LerpAxis ();
		// Next frame, deltaY minus last_y is the yaw moved during this frame.
		last_y = deltaY;

		deltaX = Mathf.Lerp (deltaX, 10, Time.deltaTime);

		if (start_set_view_time != 0f && Time.time - start_set_view_time < 2f) {
			// A gap over 300 degrees means the two values lie on either side of the 0/360 seam, so
			// next_y is renormalised and nudged half a degree in its direction from last_y.
			if(Math.Abs(deltaY - next_y)>300f)
			{
				next_y = ClampAngleY (next_y, 0, 360) + 0.5f * Mathf.Sign(next_y - last_y);
			}
			// At 60 fps this covers 5% of the remaining gap each frame.
			deltaY = Mathf.Lerp(deltaY, next_y, Time.deltaTime*3);
			// Matches the spin's sign to the remaining turn, so leftover spin continues the same
			// way once the move ends.
			if(Mathf.Sign(next_y - deltaY) != Mathf.Sign(val_y))
			{
				val_y *= Mathf.Sign(next_y - deltaY);
			}
		} else {
			// Velocities become degrees per second here: 7 × 400 × speedFactor, which is 840 at
			// the default 0.3.
			deltaX -= val_x * speedFactor * 7 * Time.deltaTime*400;	
			deltaY += val_y * speedFactor * 7 * Time.deltaTime*400;
		}

		deltaX = ClampAngle (deltaX,  min_angleX, max_angleX);
		// For example, a yaw of -10 wraps to 350.
		deltaY = ClampAngleY (deltaY, 0, 360);

		var rotation = Quaternion.Euler (deltaX, deltaY, 0);
		// Rotating (0,0,distance) places the camera 4 units back along its own forward axis at the
		// default -4, so it faces the car.
		var position = rotation * new Vector3 (0.0f, 0.0f, distance) + car_object.position;
        
		trans.rotation = rotation;
		trans.position = position;

		if (start_set_view_time != 0) {
			// The preset move ends within 15 degrees of the target or after 0.7 s, but the stamp
			// is cleared only while Menu.I exists.
			if(Math.Abs(next_y - deltaY) < 15f || Time.time - start_set_view_time > 0.7f)
			{
                if (Menu.I != null)
                {
                    start_set_view_time = 0;
                    Menu.I.RefreshGarage();
                }
			}
		}
	}

	private void LerpAxis()
	{
		// Vertical speed is dropped at the pitch limits so it stops pushing into the clamp.
		if (deltaX < 0.1f || deltaX > max_angleX - 0.1f) {
			val_x = 0;
		}
		val_x = Mathf.Lerp(val_x,0,Time.deltaTime*5);
		// With a nonzero auto_rotate_speed, spin settles at 0.003 in its current sign instead of
		// stopping; Mathf.Sign(0) is 1, so a stopped spin drifts positive.
		val_y = Mathf.Lerp(val_y,auto_rotate_speed==0f?0f:0.003f*Mathf.Sign(val_y),Time.deltaTime*4);
	}

	private void LerpAxis2()
	{
		val_x = Mathf.Lerp(val_x,0,Time.deltaTime);
		// Decays more slowly than LerpAxis; it runs while a finger or the mouse button is down.
		val_y = Mathf.Lerp(val_y,auto_rotate_speed==0f?0f:0.003f*Mathf.Sign(val_y),Time.deltaTime*2);
	}

	void processTouchInput() {
       Touch touch = Input.GetTouch (0);
		if (Input.touchCount == 1) {
			LerpAxis2();
			if (touch.phase == TouchPhase.Moved) {
				
				var fixed_delta = Main.FixTouchDelta(touch);
				val_x += fixed_delta.y * 0.003f * Main.screen_touch_mult;
				val_y += fixed_delta.x * 0.003f * Main.screen_touch_mult;
				
				if (val_y != 0) {
					// Touch uses a factor of 2.5 for the inertia projection, against 6.5 for the
					// mouse.
					next_y = deltaY + (deltaY - last_y)* smooth_inertia * 2.5f;
				}
			}
		} 
	}

	public static float ClampAngle (float angle, float min, float max) {
        // normalize angle
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        // Only one 360 step is applied before clamping.
        return Mathf.Clamp (angle, min, max);
	}

	public static float ClampAngleY (float angle, float min, float max) {
		// normalize angle
		if (angle < 0)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	public static void SetView(ViewCamera view) {
		
		start_set_view_time = Time.time;
		
		switch (view)
		{
		case ViewCamera.forward:
			ViewForward();
			break;
		case ViewCamera.back:
			ViewBack();
			break;
		case ViewCamera.wheels:
			// Wheels moves the camera only when the yaw is within 20 degrees of 180 or of 0/360;
			// otherwise it keeps its yaw.
			if ((last_y>160)&&(last_y <200))
			{
				ViewForward();
			}
			else if (((last_y>=0)&&(last_y<20)) || (last_y>340))
			{
				ViewBack();
			}
			break;
		case ViewCamera.doors:
			ViewDoors ();
			break;
		}
	}

	//	Сделать вид так, чтобы машина была к камере задом
	private static void ViewForward() {
		// Picks the nearer of 220 and 130, so last_y 100 gives 130; also writing last_y keeps the
		// next SetView comparison based on the new target.
		if(Math.Abs(last_y - camera_angles[0])<Math.Abs(last_y - camera_angles[1]))
		{
			next_y=last_y = camera_angles[0];
		}
		else
		{
			next_y = last_y = camera_angles[1];
		}
	}
	
	//	Сделать вид так, чтобы машина была к камере передом
	private static void ViewBack() {
		// Distances are not wrapped, so last_y 10 picks 50 (40 away) over 330 (320 away).
		if(Math.Abs(last_y - camera_angles[2])<Math.Abs(last_y - camera_angles[3]))
		{
			next_y=last_y = camera_angles[2];
		}
		else
		{
			next_y = last_y = camera_angles[3];
		}
	}
	
	//	Сделать камеру на двери
	private static void ViewDoors() {
		if(Math.Abs(last_y - camera_angles_door[0])<Math.Abs(last_y - camera_angles_door[1]))
		{
			next_y=last_y = camera_angles_door[0];
		}
		else
		{
			next_y = last_y = camera_angles_door[1];
		}
	}
}
