using UnityEngine;

/// <summary>
/// A pooled effect (blood splash) drawn from a sprite sheet of columns x rows frames, left to right
/// and top to bottom, at fps frames a second. The material's tiling is set to one frame; each frame
/// moves the texture offset. When the last frame has shown the object deactivates itself, which
/// returns it to the pool.
/// </summary>
public class SpriteSheetAnimation : MonoBehaviour
{
	public int columns = 1;
	public int rows = 1;
	public float fps = 25f;

	float start_time;

	public Transform trans
	{
		get
		{
			return transform;
		}
	}

	void OnEnable()
	{
		start_time = Time.time;
		SetFrame(0);
	}

	void Update()
	{
		int frame = (int)((Time.time - start_time) * fps);
		if (frame >= columns * rows)
		{
			gameObject.SetActive(false);
			return;
		}
		SetFrame(frame);
	}

	void SetFrame(int frame)
	{
		Renderer ren = GetComponent<Renderer>();
		if (ren != null && columns > 0 && rows > 0)
		{
			float x = (float)(frame % columns) / columns;
			float y = 1f - (float)(frame / columns + 1) / rows;
			ren.material.SetTextureOffset("_MainTex", new Vector2(x, y));
		}
	}
}
