using UnityEngine;

/// <summary>
/// A ramp board propped up on a barrel. Once the barrel is smashed CarController sets is_anim, and
/// the board falls: it turns about its local x axis at anim_speed degrees a second until it has
/// turned fall_angle degrees.
/// </summary>
public class TramplinBarrel : MonoBehaviour
{
	public GameObject barrel;
	public Transform board;
	public bool is_anim;
	public float anim_speed = 60f;
	public float fall_angle = 20f;

	float turned;

	void Update()
	{
		if (!is_anim || turned >= Mathf.Abs(fall_angle))
		{
			return;
		}
		if (board == null)
		{
			board = transform;
		}
		float step = Mathf.Min(anim_speed * Time.deltaTime, Mathf.Abs(fall_angle) - turned);
		turned += step;
		board.Rotate(Mathf.Sign(fall_angle) * step, 0f, 0f);
	}
}
