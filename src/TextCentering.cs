using UnityEngine;

/// <summary>
/// Keeps a left-anchored text centred on the point where it was placed: Centering moves it left by
/// half the width it is drawn with, so call it after the text changes.
/// </summary>
public class TextCentering : MonoBehaviour
{
	Transform trans;
	Renderer ren;
	float start_x;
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
			ren = GetComponent<Renderer>();
			start_x = trans.localPosition.x;
			is_init = true;
		}
	}

	public void Centering()
	{
		Init();
		if (ren == null)
		{
			return;
		}
		// The drawn width is in world units; the parent's scale turns it into local units.
		float width = ren.bounds.size.x;
		if (trans.parent != null && trans.parent.lossyScale.x != 0f)
		{
			width /= trans.parent.lossyScale.x;
		}
		Vector3 pos = trans.localPosition;
		pos.x = start_x - width * 0.5f;
		trans.localPosition = pos;
	}
}
