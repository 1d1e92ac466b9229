/*
 * Starts a purchase by platform. iPhone charges the product id at payId in MyTool.PayId, Android
 * charges payId plus one through Adunion4Unity, and the OSX editor reports success with an empty
 * string at once.
 */
using UnityEngine;

public sealed class PaymentTool
{
    /// <summary>  
    /// 购买道具 payId = [0 - 8]
    /// </summary>  
    /// <param name="payId"></param>  
    public static void PurchaseProduct(int payId, string position, System.Action<string> sucessCallback, System.Action failCallback = null)
    {
        Debug.Log("Pay id== " + payId);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log(MyTool.PayId[payId] + "+++++++++++++++++++++++++++++++++++++++++");
            // A payId outside 0 to 8 throws here before any callback is registered.
            SwiftSDK.doCharge(MyTool.PayId[payId]);
            AdPayCallback.Instance.SetCallback(sucessCallback, failCallback);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (sucessCallback != null)
            {
                sucessCallback(string.Empty);
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Index 0 becomes Android charge id 1, and index 8 becomes 9.
            Adunion4Unity.Instance.Pay(payId + 1, position);
            AdPayCallback.Instance.SetCallback(sucessCallback, failCallback);
        }
    }
        
    public static void RestoreCompletedTransactions(System.Action<string> completeAction)
    {
    }
}
