/*
 * Turns payment result strings into calls to the success or failure handler last set through
 * SetCallback, so handlers must be registered before a result arrives.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour
{
    public static string _sku = string.Empty;
    public static int _id = 0;

    private Action<string> successCallback = null;

    private Action failCallback = null;

    private static AdPayCallback mInstance = null;

    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    void Awake ()
    {
        Debug.Log("+++AdPayCallback Awake: " );
        // Each instance that awakes replaces the shared one and is kept across scene loads.
        mInstance = this;

        DontDestroyOnLoad(gameObject);//防止场景转换引起的消失
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        // Null or empty results are ignored, and neither handler runs.
        if (!string.IsNullOrEmpty(result))
        {
            // A result such as "1_42" splits into "1" and "42". A first part of "1" is success and
            // passes "42" on; any other first part counts as failure.
            string[] resultArray = result.Split('_');
            if (resultArray[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + resultArray[1]);
                if (successCallback != null)
                {
                    successCallback(resultArray[1]);
                    // The IsPrice flag is stored only when a success handler exists.
                    PlayerPrefs.SetString("IsPrice", "true");
                }
            }
            else
            {
                if (failCallback != null)
                {
                    failCallback();
                }
            }
        }
    }

    public void SetCallback(Action<string> sucessAction, Action failAction)
    {
        successCallback = sucessAction;
        failCallback = failAction;
    }
}
