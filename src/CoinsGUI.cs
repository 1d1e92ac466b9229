using UnityEngine;

/// <summary>
/// A counter label (coins, fuel). Anim pulses it: it grows and shrinks back over anim_time. Anim(value)
/// shows the amount taken away ("-value") with the pulse and clears the text when the pulse ends.
/// </summary>
public class CoinsGUI : MonoBehaviour
{
	public TextMesh tm;
	public float anim_time = 0.4f;
	public float anim_scale = 1.3f;

	Transform trans;
	Vector3 start_scale;
	float anim_timer;
	bool is_clear_after_anim;
	bool is_init;

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (!is_init)
		{
			trans = transform;
			start_scale = trans.localScale;
			if (tm == null)
			{
				tm = GetComponent<TextMesh>();
			}
			is_init = true;
		}
	}

	public void Anim()
	{
		Init();
		is_clear_after_anim = false;
		anim_timer = anim_time;
	}

	public void Anim(int value)
	{
		Init();
		tm.text = "-" + value;
		is_clear_after_anim = true;
		anim_timer = anim_time;
	}

	void Update()
	{
		if (anim_timer <= 0f)
		{
			return;
		}
		// Unscaled time, so the pulse also ends while the game is paused.
		anim_timer -= Time.unscaledDeltaTime;
		if (anim_timer <= 0f)
		{
			anim_timer = 0f;
			trans.localScale = start_scale;
			if (is_clear_after_anim)
			{
				tm.text = string.Empty;
			}
			return;
		}
		float t = 1f - anim_timer / anim_time;
		trans.localScale = start_scale * Mathf.Lerp(1f, anim_scale, Mathf.Sin(t * Mathf.PI));
	}
}
