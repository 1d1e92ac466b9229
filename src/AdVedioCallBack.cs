using System;
using UnityEngine;
using UnityEngine.UI;

public class AdVedioCallBack : MonoBehaviour
{
	private static AdVedioCallBack mInstance;

	public static AdVedioCallBack Instance
	{
		get
		{
			return mInstance;
		}
	}

	private void Awake()
	{
		Debug.Log("+++AdVedioCallBack Awake: ");

		mInstance = this;

		DontDestroyOnLoad(this.gameObject);
	}

	public void OpenAllModesResult(string result)
	{

	}

	//fail 0，success 1
	public void handleResult(string result)
	{
		Debug.Log("+++AdVedioCallBack handleResult: " + result);

		// A null or empty result runs neither callback, but the music and loading circle are still
		// reset below.
		if (!string.IsNullOrEmpty(result))
		{
			// int.Parse throws on text that is not a number, and then the music and loading circle
			// are left as they were.
			int r = int.Parse(result);
			//成功，失败
			if (r == 1)
			{
                Debug.Log("+++AdVedioCallBack");
                if (callback != null)
				{
					callback();
				}
			}
			else
			{
				if (failCallback != null)
				{
					failCallback();
				}
			}
			// Both callbacks are cleared once a result is handled, so a later result (full-screen ads
			// answer here too) runs neither of them.
			callback = failCallback = null;
        }
        // This also runs after interstitial results, and then only plays music that
        // TempChangeMusic(false) saved as on.
        MyTool.TempChangeMusic(true);
		Menu.I.LoadingCircle(false, false);
    }

	private System.Action failCallback;
	private System.Action callback;

	public void SetCallback(System.Action action)
	{
		callback = action;
	}

	public void SetFailCallback(System.Action action)
	{
		failCallback = action;
	}
}
