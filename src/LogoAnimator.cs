/*
 * Fades a logo in while scaling it up by 5%, then fades it out, timed against
 * Menu.show_logos_time.
 */
using UnityEngine;

public class LogoAnimator : MonoBehaviour
{
	private Color transp_color = new Color(1, 1, 1, 0);
	private Transform trans;
	private float curTime;
	private Vector3 start_scale;
	private Color normal_color;
	private Renderer ren;
	
	void Start()
	{
		ren = GetComponent<Renderer>();
		transp_color.a = 0;
		normal_color = ren.material.color;
		ren.material.color = transp_color;

		trans = transform;
		start_scale = trans.localScale;
	}

	void Update ()
	{
		// The phase switch falls at total/1.3; 2 s gives about 1.54 s. The fade-in completes by
		// 0.5 s, and the fade-out covers two thirds of the remaining span.
		float middle_time = Menu.show_logos_time / 1.3f;
		if(curTime < middle_time)
		{
			trans.localScale = Vector3.Lerp(start_scale, start_scale * 1.05f, curTime / middle_time);
			ren.material.color = Color.Lerp(transp_color, normal_color, curTime * 2);
		}
		else
		{
			float t = (curTime - middle_time) / (Menu.show_logos_time - middle_time);
			ren.material.color = Color.Lerp(normal_color, transp_color, t * 1.5f);
		}

		curTime += Time.deltaTime;
	}
}
