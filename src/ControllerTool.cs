/*
 * Holds a debug flag and a click gate; Awake points Instance at the latest one.
 */
using UnityEngine;

public class ControllerTool : MonoBehaviour
{
	public bool isAndroidDebug = false;

	[HideInInspector]
	public bool CanClick = true;

	private static ControllerTool mInstance;

	public static ControllerTool Instance
	{
		get
		{
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;	
	}
}
