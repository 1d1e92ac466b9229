/*
 * Plays short pop-and-fade animations for hint labels and deactivates them when their time runs
 * out, so they can be replayed. Animate resets and shows a label, and Update then animates it in
 * the style chosen by type. Update uses trans, ren and start values that are cached only in
 * Animate, so Animate must run before the first Update.
 */
using UnityEngine;

public class objDestructorHints : MonoBehaviour {
	
	private bool is_init = false;
	public HintType type;
	public float timeToDestruct = 0.1f;
	private float curTime;
	private Color startColor;
	private Color startColor_text;
	private Transform trans;
	private Renderer ren;
	public Transform ren_transform;
	public Renderer ren_back;
	public TextMesh tm;
	public Transform tm_transform;
	private float start_scale;
	private float start_pos;
	private Color FadeColor = Color.white;

	public float scale_damage = 1f;
	public float speed_damage = 1f;
	public Vector3 vector_damage = Vector3.zero;
	
	[ContextMenu("Animate")]
	public void Animate()
	{
		// Cached once, on the first call, so later calls reset to the original scale, position and
		// colours rather than to faded ones.
		if(!is_init)
		{
		trans = transform;
		start_scale = trans.localScale.x;
		start_pos = trans.localPosition.y;

		ren = GetComponent<Renderer>();
		startColor = ren.material.color;
		if(tm != null)
		{
			startColor_text = tm.color;
		}
		is_init = true;
		}
		
		gameObject.SetActive(true);
		curTime = 0f;
		if(type == HintType.combo)
		{
			// A combo label lasts until CarController.zombie_kill_last_time, with a floor of 0.3
			// s. If that time is already past, the label gets 0.3 s.
			timeToDestruct = CarController.zombie_kill_last_time - Time.time;
			if(timeToDestruct < 0.3f) { timeToDestruct = 0.3f; }
		}
		else if(type == HintType.damage)
		{
			trans.localPosition = new Vector3(trans.localPosition.x, start_pos, trans.localPosition.z);
			tm.color = startColor_text;
		}
		
		FadeColor = startColor;
		ren.material.color = FadeColor; 
		if(ren_back != null)
		{
			ren_back.material.color = FadeColor; 
		}
		
		if(ren_transform != null && tm != null)
		{
			Vector3 scale = ren_transform.localScale;
			// The background width follows the text length: 5 characters give an x scale of 14.
			scale.x = tm.text.Length*2.8f;
			ren_transform.localScale = scale;
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(type == HintType.blood)
		{
			if(curTime < 0.1f)
			{
				// Fades in over the first 0.1 s and reaches an alpha of about 0.9.
				FadeColor.a = curTime*9f;
				ren.material.color = FadeColor;
			}
			
			if(curTime/timeToDestruct > 0.8f )
			{
				FadeColor.a -= Time.deltaTime*3;
				ren.material.color = FadeColor;
			}
		}
		else if(type == HintType.none || type == HintType.combo)
		{
				
				// Both axes lerp from localScale.x, so the label stays square. It pops to 1.3
				// times its scale for 0.2 s and then eases back.
				trans.localScale = new Vector3(Mathf.Lerp(trans.localScale.x, curTime < 0.2f ? start_scale*1.3f : start_scale, Time.deltaTime*10f),
				                               Mathf.Lerp(trans.localScale.x, curTime < 0.2f ? start_scale*1.3f : start_scale, Time.deltaTime*10f),
				                               1f);

			if(curTime/timeToDestruct > 0.8f )
			{
				FadeColor.a -= Time.deltaTime*2;
				ren.material.color = FadeColor;
			}
		}
		else if(type == HintType.damage)
		{
			float scale_k = 1f;
			if(CarController.I != null && CarController.I.damage_label_pivot != null)
			{
				// Mathf.Lerp clamps the ratio, so the offset is
				// vector_damage*speed_damage*curTime*min(curTime/timeToDestruct, 1). With
				// timeToDestruct 1 and curTime 0.5, the offset is 0.25*vector_damage*speed_damage.
				trans.position = CarController.I.damage_label_pivot.position - (vector_damage*curTime*speed_damage) * Mathf.Lerp(0f,1f,curTime/timeToDestruct);
				// Shrinks the label to 0.6 of its size at distance 0, growing to full size at
				// max_dist.
				scale_k = Mathf.Lerp(0.6f, 1f, (CarController.I.distance / CarController.max_dist));
			}
			
			trans.localScale = new Vector3(Mathf.Lerp(trans.localScale.x, curTime < 0.1f ? start_scale*1.3f*scale_k*scale_damage : start_scale*scale_k*scale_damage, Time.deltaTime*10f),
			                               Mathf.Lerp(trans.localScale.x, curTime < 0.1f ? start_scale*1.3f*scale_k*scale_damage : start_scale*scale_k*scale_damage, Time.deltaTime*10f),
			                               1f);
			
			if(curTime/timeToDestruct > 0.7f )
			{
				FadeColor.a -= Time.deltaTime*2;
				ren.material.color = FadeColor;
			}
		}
		else
		{
			// Other types grow toward twice their scale for 0.3 s, settle at 1.5 times, and fade
			// their background along with the label after 60% of their lifetime.
			trans.localScale = new Vector3(Mathf.Lerp(trans.localScale.x, curTime < 0.3f ? start_scale*2f : start_scale*1.5f, Time.deltaTime*5f),
			                               Mathf.Lerp(trans.localScale.x, curTime < 0.3f ? start_scale*2f : start_scale*1.5f, Time.deltaTime*5f),
			                               1f);

			if(curTime/timeToDestruct > 0.6f )
			{
				FadeColor.a -= Time.deltaTime;
				ren.material.color = FadeColor;
				if(ren_back != null)
				{
					ren_back.material.color = FadeColor;
				}
			}
		}

		curTime += Time.deltaTime;
		if(curTime > timeToDestruct)
		{
			// The label is deactivated instead of destroyed, so Animate can reuse it.
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Greys the text and moves it 0.01 back in local z. This needs trans to have been cached by
	/// Animate.
	/// </summary>
	public void SetDamageToBack()
	{
		tm.color = Color.grey;
		trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, trans.localPosition.z-0.01f);
	}
}
