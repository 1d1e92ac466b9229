using UnityEngine;

public class water : MonoBehaviour 
{
	private Renderer _renderer;	
	public float speed_x = 13f;
	public float speed_y = 13f;

	// Use this for initialization
	void Start () 
	{
		_renderer = GetComponent<Renderer>();	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Repeat keeps both offsets in [0,1) so they do not grow with Time.time.
		_renderer.material.mainTextureOffset = new Vector2(Mathf.Repeat(Time.time * speed_x, 1), Mathf.Repeat(Time.time * speed_y, 1));
	}
}
