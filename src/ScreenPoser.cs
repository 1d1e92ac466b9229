/*
 * Places its object at one of nine viewport anchors of the menu camera, five units along the
 * anchor's ray and shifted by the margins. Start fills the shared anchor table, then, only when
 * Menu.I exists, registers in Menu.screen_posers_list and positions once.
 */
using UnityEngine;

public class ScreenPoser : MonoBehaviour {
	
	/// <summary>
	/// Indexed by (int)pos, so the enum order must match the fill order in Start.
	/// </summary>
	private static Vector2[] positions = new Vector2[10];
	public enum Pos
	{
		upper_left,
		upper_center,
		upper_right,
		middle_left,
		middle_center,
		middle_right,
		bottom_left,
		bottom_center,
		bottom_right,
		bottom_ONLY
	}
	
	public Pos		pos;
	public float	margin_left;
	public float	margin_top;
	
	protected void Start () {
		positions[0] = new Vector2 (0.0f, 1.0f);
		positions[1] = new Vector2 (0.5f, 1.0f);
		positions[2] = new Vector2 (1.0f, 1.0f);
		
		positions[3] = new Vector2 (0.0f, 0.5f);
		positions[4] = new Vector2 (0.5f, 0.5f);
		positions[5] = new Vector2 (1.0f, 0.5f);
		
		positions[6] = new Vector2 (0.0f, 0.0f);
		positions[7] = new Vector2 (0.5f, 0.0f);
		positions[8] = new Vector2 (1.0f, 0.0f);
		
		//IF bottom_ONLY
		positions[9] = new Vector2 (666.0f, 0.0f);
		
		if (Menu.I) {
			Menu.screen_posers_list.Add(this);
			
			updatePosition();
		}
	}
	
	public void updatePosition() {
		Ray mainRay; 
		// The ray is built even for bottom_ONLY, but only the other values move the object.
		mainRay = Menu.I.cam_menu.ViewportPointToRay(positions[(int)pos]);
		if (pos != Pos.bottom_ONLY) {
			transform.position = ( mainRay.origin + mainRay.direction * 5.0f ) + new Vector3(margin_left, -margin_top, 0.0f);
		}
		
		// Disabling the component leaves the placement as set.
		enabled = false;
	}
	
	protected void OnDrawGizmos() {
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere( transform.position, 0.5f );
	}
}
