/*
 * Scales its object's Y by the menu camera's orthographic size relative to 5, and derives X from Y
 * times Main.aspect_ratio.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour {
	
	private Transform		trans;
	public bool				is_disable_add_to_scalers_list;
	private Vector3			start_scale;
	
	private void Start () {
		//IF NOT IS_DISABLE
		if (!is_disable_add_to_scalers_list && Menu.I) {
			Menu.screen_scalers_list.Add(this);
		}
		
		trans = transform;
		start_scale = trans.localScale;
		updateScale();
	}
	
	public void updateScale() {
		Vector3 new_scale = start_scale;
		// With orthographicSize 10 and start Y 2, Y becomes 4; without Menu.I the factor stays 1.
		new_scale.y = start_scale.y * (!Menu.I ? 5.0f : Menu.I.cam_menu.orthographicSize) / 5.0f;
		// X ignores start_scale.x and follows the new Y, so Y 4 at aspect 1.5 gives X 6.
		new_scale.x = new_scale.y * Main.aspect_ratio;
		
		trans.localScale = new_scale;
		enabled = false;
	}
}
