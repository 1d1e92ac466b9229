using UnityEngine;

/// <summary>
/// A checkpoint sign; CarController switches its lamp on when the car passes.
/// </summary>
public class Checkpoint : MonoBehaviour
{
	public GameObject lamp;
}
