using UnityEngine;

/// <summary>
/// A decal on a car's body; CarController puts the chosen decal texture on its material.
/// </summary>
public class Decal : MonoBehaviour
{
	/// <summary>
	/// The decal renderer's own material.
	/// </summary>
	public Material materialnew
	{
		get
		{
			return GetComponent<Renderer>().material;
		}
	}
}
