/*
 * Wraps the Android Java bridge for ads, payments and event logs behind a lazily built singleton.
 * The first read of Instance constructs it and runs Init. Init looks up the Java classes, fetches
 * the current activity, initialises both Java sides, and creates the GameObjects that carry
 * AdVedioCallBack and AdPayCallback. Each later method calls one static Java method, passing the
 * stored activity where that method takes one. When the private isAndroidDebug flag is true, Init
 * and the ad, banner, payment, exit and toast calls return at once, while the level, goods and
 * home-page logs check only for a null class handle.
 */
using System;
using UnityEngine;


public class Adunion4Unity
{
	//android测试使用
	private bool isAndroidDebug = false;

	private static Adunion4Unity mInstance;
	private AndroidJavaClass mAndroidAdClass = null;
	private AndroidJavaClass mAndroidPayClass = null;
	private AndroidJavaObject mAdnroidGameObj = null;
	private AndroidJavaObject mActivity = null;

	private readonly string AndroidAdClassName = "com.sdkUnity.UnityApiAddition";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	private readonly string AndroidPayClassName = "pay.unity.UnityPayAddition";
	public static Adunion4Unity Instance
	{
		get
		{
			if (mInstance == null)
			{
				// Init runs only when no instance exists yet, so the Java handles and callback
				// GameObjects are made on first access.
				mInstance = new Adunion4Unity();
				mInstance.Init();
			}

			return mInstance;
		}
	}

	public void AdandPayInit()
	{

	}

	void Init()
	{
		if (isAndroidDebug)
		{
			return;	
		}

		if (mAndroidAdClass == null)
		{
			mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
		}

		if (mAndroidPayClass == null)
		{
			mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
		}

		if (mActivity == null)
		{
			using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
			{
				// The activity is read from UnityPlayer's static currentActivity field and then
				// passed as the first argument to most ad calls.
				mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
	
		if (mAndroidAdClass != null && mActivity != null)
		{
			mAndroidAdClass.CallStatic("init", mActivity);
		}

		if (mAndroidPayClass != null && mActivity != null)
		{
			mAndroidPayClass.CallStatic("onCreate", mActivity);
		}
		
		GameObject go = new GameObject();
		// The name given to the Java side is the name of the GameObject that receives the
		// AdVedioCallBack component, so the two must stay equal; adding the component runs its
		// Awake, which sets AdVedioCallBack.Instance.
		go.name = "AdVedioCallBack";
		SetHandleName(go.name);
		go.AddComponent<AdVedioCallBack>();

		GameObject p_go = new GameObject();
		p_go.name = "PayCallback";

		if (mAndroidPayClass != null)
		{
			// The pay Java class gets only the name, without the activity, unlike the ad class's
			// setHandleName.
			mAndroidPayClass.CallStatic("setHandleName", p_go.name);
		}

		p_go.AddComponent<AdPayCallback>();
	}

	private void SetHandleName(string name)
	{
		if (isAndroidDebug)
		{
			return;
		}

		mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
	}

	//广告条接口，position为位置标志
	public void ShowBanner(string position)
	{
		if (isAndroidDebug)
		{
			return;	
		}

		Debug.Log("+++ ShowBanner: " + position);

		mAndroidAdClass.CallStatic("showBanner", mActivity, position);
	}

	public void CloseBanner()
	{
		if (isAndroidDebug)
		{
			return;
		}
		
		Debug.Log("+++ CloseBanner");
		mAndroidAdClass.CallStatic("closeBannerAd", mActivity);
	}

	public void ShowFullScreenAd(string type)
	{
		if (isAndroidDebug)
		{
			return;
		}

		Debug.Log("+++ ShowFullScreenAd: " + type);

		mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
	}

	public void ShowVideoAd(string type)
	{
		if (isAndroidDebug)
		{
			return;
		}

		Debug.Log("+++ ShowVideoAd: " + type);

		mAndroidAdClass.CallStatic("showVideo", mActivity, type);
	}
	//更多游戏接口
	public void MoreGame()
	{
		if (isAndroidDebug)
		{
			return;
		}

		mAndroidAdClass.CallStatic("MoreGame", mActivity, "moregame");
	}

	//退出游戏接口
	public void ExitGame()
	{
		if (isAndroidDebug)
		{
			return;
		}

		if (mAndroidAdClass != null)
		{
			Debug.Log("+++ ExitGame: ");

			mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
		}
	}

	public void Toast(string msg)
	{
		if (isAndroidDebug)
		{
			return;
		}

		Debug.Log("+++ Show Toast:" + msg);

		// This Java call takes only the message, with no activity argument.
		mAndroidAdClass.CallStatic("toast", msg);
	}

	public void Pay(int id)
	{
		if (isAndroidDebug)
		{
			return;
		}

		Debug.Log("+++ pay id: " + id);

		if (mAndroidPayClass != null)
		{
			// The id is stored on AdPayCallback before the charge starts.
			AdPayCallback._id = id;
			mAndroidPayClass.CallStatic("doCharge", id);
		}
	}

    public void Pay(int id, string position)
    {
        if (isAndroidDebug)
        {
            return;
        }

        Debug.Log("+++ pay id: " + id);

        if (mAndroidPayClass != null)
        {
            AdPayCallback._id = id;
            // The middle argument is always an empty string; PaymentTool passes ids already
            // shifted up by one.
            mAndroidPayClass.CallStatic("doCharge", id, string.Empty, position);
        }
    }

    //关卡开始
    public void StartGameLevelLog(int levelId, int gameLevel)
	{
		Debug.Log("+++ StartGameLevelLog : " + levelId);

		if (mAndroidAdClass != null)
		{
			mAndroidAdClass.CallStatic("startGameLevels", levelId, gameLevel);
		}
	}

	//关卡结束 
	public void EndGameLevelLog(int levelId)
	{
		Debug.Log("+++ EndGameLevelLog : " + levelId);

		if (mAndroidAdClass != null)
		{
			mAndroidAdClass.CallStatic("endGameLevels", levelId);
		}
	}

	/**
	 * 游戏内部消费币log
	 * 虚拟货币消费时调用
	 *
	 * @param goods 消费物品名称
	 * @param amount 消费数量
	 * @param position 消费途径
	 */
	public void ConsumeGoodLog(String goodsName, int amount, String position)
	{
		Debug.Log("+++ ConsumeGoodLog : " + string.Format("{0},{1},{2}", goodsName, amount, position));

		if (mAndroidAdClass != null)
		{
			mAndroidAdClass.CallStatic("consumeGoods", goodsName, amount, position);
		}
	}

	/**
	 * 购买道具log
	 * 虚拟货币购买道具时调用
	 *
	 * @param goods 消费物品名称
	 * @param amount 消费数量
	 * @param position 消费途径
	 */
	public void BuyGoodLog(String goodsName, int amount, String position)
	{
		Debug.Log("+++ BuyGoodLog : " + string.Format("{0},{1},{2}", goodsName, amount, position));

		if (mAndroidAdClass != null)
		{
			mAndroidAdClass.CallStatic("buyGoods", goodsName, amount, position);
		}
	}

	/* 
	 * 记录访问首页事件
	 */
	public void HomePageLog()
	{
		Debug.Log("+++ HomePageLog ");

		if (mAndroidAdClass != null)
		{
			mAndroidAdClass.CallStatic("homePage");
		}
	}
}
