/*
 * Lists the shop's charge points, each with a prop type, amount and currency symbol. The list is
 * edited in the inspector on a scene object, and Awake exposes it through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PaymentData
{
    public PaymentConfig.PropType PropType;

    public int PurchaseNum;

    public string CurrencySymbol;
}

public class PaymentConfig : MonoBehaviour
{
    public enum PropType
    {
        None,
        Diamond,
        Soul
    }

    [Header("商店的计费点")]
    public List<PaymentData> PaymentDataList;

    private static PaymentConfig mInstance;

    public static PaymentConfig Instance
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
