/*
 * Scrolls the log view by changing Menu.I.test_logs_scroll from mouse drag, wheel or a one-finger
 * touch. Logs are redrawn only when the integer part of the scroll value changes.
 */
using UnityEngine;

public class LogsScroll : MonoBehaviour
{
	private float deltaY = 0;
	private int last_scroll_value;
	private float speedFactor = 10f;

	void Update ()
	{
		if(Menu.I != null && Main.isLogs)
		{
			last_scroll_value = (int)Menu.I.test_logs_scroll;
			
			if(!Main.isTouch)
			{
				if(Input.GetMouseButton(0))
				{
					deltaY =  2f * Input.GetAxis("Mouse Y") * Main.screen_mouse_mult;
					Menu.I.test_logs_scroll -= deltaY;
				}
				
				
				deltaY = Input.GetAxis("Mouse ScrollWheel") * 20f;
				// Ignores wheel readings within ±0.01.
				if(deltaY < -0.01f || deltaY > 0.01f)
				{
					Menu.I.test_logs_scroll += deltaY;
				}
			}
			else
			{
				processTouchInput();
			}
			
			if(last_scroll_value != (int)Menu.I.test_logs_scroll)
				Main.DrawLogs();
		}
	}
	
	void processTouchInput()
	{
		if(Input.touchCount == 1)
		{				
			Touch touch = Input.GetTouch(0);
			
			if(touch.phase == TouchPhase.Moved)
			{		
				float dpi_coef = 1;
				// Normalises touch speed to 320 dpi, so 160 dpi doubles it; a dpi reported as 0
				// keeps the factor at 1.
				if(Screen.dpi > 0)
					dpi_coef = 320 / Screen.dpi;
				
				Vector2 touchDeviation = Main.FixTouchDelta(touch);		
				deltaY = touchDeviation.y * speedFactor * Time.deltaTime * Main.screen_touch_mult * dpi_coef;
				Menu.I.test_logs_scroll -= deltaY;
			}
		}
	}
}
