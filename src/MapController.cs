using UnityEngine;

/// <summary>
/// The map's view limits: GetCameraBorder reads where the menu camera's left and right edges fall
/// (at the map's depth, 5 units in front of the camera as ScreenPoser places things), after the
/// camera size changes.
/// </summary>
public class MapController : MonoBehaviour
{
	public static float camera_border_left;
	public static float camera_border_right;

	public static void GetCameraBorder()
	{
		if (Menu.I == null || Menu.I.cam_menu == null)
		{
			return;
		}
		Ray left = Menu.I.cam_menu.ViewportPointToRay(new Vector3(0f, 0.5f, 0f));
		Ray right = Menu.I.cam_menu.ViewportPointToRay(new Vector3(1f, 0.5f, 0f));
		camera_border_left = (left.origin + left.direction * 5.0f).x;
		camera_border_right = (right.origin + right.direction * 5.0f).x;
	}
}
