/*
 * Keeps one shared ad manager that starts the ad-and-payment setup once. It exposes inspector-set
 * delay values, a device type and a pair-search helper over integer arrays.
 */
using UnityEngine;

public class AdMangager : MonoBehaviour {

    public static AdMangager Instance;
    public bool isAndroidDebug;

    [Header("任意界面进入主界面全屏延时")]
    public float selectMissondelaytime;
    [Header("暂停界面全屏延时")]
    public float pausedelaytime;

    [Header("结算界面全屏延时")]
    public float overdelaytime;

    [Header("退出游戏全屏延时")]
    public float exitdelaytime;

    [Header("设备平台")]
    public EquipmentType EquipmentType = EquipmentType.Iphone;

    private void Awake()
    {
        // Only the first instance runs the setup and becomes Instance; later instances leave both
        // untouched.
        if (Instance==null)
        {
            Adunion4Unity.Instance.AdandPayInit();
            Instance = this;
        }
    }


    void Update()
    {
     
    }


 
    /// <summary>
    /// Tests each pair i&lt;j in order and returns the first match, so {2,7,11,15} with target 9
    /// gives {0,1}. With no match the result stays {0,0}.
    /// </summary>
    public int[] TwoSum(int[] nums, int target)
    {
        int length = nums.Length;

        int[] tempNum = new int[2];

        bool isRight = false;

        for (int i = 0; i < length; i++)
        {
            for (int j = i+1; j < length; j++)
            {
                if (nums[i] + nums[j]== target)
                {
                    tempNum[0] = i;
                    tempNum[1] = j;
                    isRight = true;
                    break;
                }
                
            }

            if (isRight)
            {
                break;
            }
        }

        return tempNum;
    }

}
