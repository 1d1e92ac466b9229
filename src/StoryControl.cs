/*
 * Runs a launch sequence: an optional panel, a scripted loading bar, a start button, a login popup
 * with a consent toggle, and a tap-through story that ends by loading the "Launch" scene. The bar
 * is not measured. GetData alternates entries from loadProcessList and delayTimeList, and
 * SimulateLoad tweens each one and asks for the next when it completes, so the sequence is a chain
 * of tween callbacks. Each loadingTips entry is one full pass over both lists, refilled from
 * copies taken in Start. A persisted "openallmodes" flag, set when gameLock() returns 1, skips to
 * "Launch", and the Timer fields stamp when each screen opens and closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Holds UI references and tuning values from the Inspector; nothing runs per frame, and the flow
/// advances only through coroutines, DOTween completion callbacks and button handlers.
/// </summary>
public class StoryControl : MonoBehaviour
{
    public GameObject baRongBaChi;
    public GameObject loadToGameObj;
    public GameObject loadToStoryObj;

    /// <summary>
    /// Stays false until a login succeeds with the toggle on, and ClickStartBtn sets it false
    /// again.
    /// </summary>
    private bool isLoadToStory;

    //0 加载当前的资源  1 模拟加载
    private int state;

    [Header("Login")] public GameObject loginObj;
    public Transform popup;
    public GameObject PopupTips;
    public GameObject startBtn;
    public GameObject loadingProcessBg;
    public Toggle SureToggle;
    /// <summary>
    /// Index into StorySprites of the slide on screen; reaching StorySprites.Count ends the story.
    /// </summary>
    private int _curStoryIndex;

    [Header("Story")] public GameObject storyObj;
    public Image StorySprite;

    [Header("要显示的剧情图片")] public List<Sprite> StorySprites;

    public GameObject nextObj;
    
    private int _curTipIndex; //当前的提示Index
    /// <summary>
    /// An even share of loadingTime per tip, set in Start, e.g. 10 seconds over 4 tips gives 2.5.
    /// </summary>
    private float _perTipTime;
    
    [Header("LoadingTips")] public GameObject bg;
    /// <summary>
    /// Applied only to progress tweens; pause entries keep DOTween's default ease.
    /// </summary>
    public Ease Ease;

    public Image loading_Image;
    [Header("加载提示(填几个提示就会有几次loading条)")]
    public List<string> loadingTips;
    public Text loadingTips_Text;
    public Text loadingProcessNum_Text;
    public GameObject loadingTipsObj;

    /// <summary>
    /// The most recent loading tween, replaced on every SimulateLoad call.
    /// </summary>
    private Tweener tweener;
    
    [Header("模拟加载的进度(loadProcessList要比delayTimeList多)")]
    public List<RandomLoad> loadProcessList;
    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList;

    /// <summary>
    /// Saved copies of the two Inspector lists, filled once by ResetList. GetData removes entries
    /// from the working lists, so ResetList02 needs these to refill them for each later tip.
    /// </summary>
    private List<RandomLoad> oldLoadProcessList = new List<RandomLoad>();
    private List<RandomLoad> oldDelayTimeList = new List<RandomLoad>();
    public Text loadingRes_Text;

    [Header("资源大小")]
    public float MaxResNum = 20f;


    private string _tips;

    [Header("八荣八耻显示时间")] public float baRongTime = 2f;
    [Header("加载到剧情模式的时间")] public float loadToStoryTime = 1f;
    [Header("加载到登陆界面的时间")] public float loadToLoginTime = 1f;
    [Header("弹出框时间")]public float popupTipsTime = 2f;
    [Header("登陆框上浮时间")]public float popupUpTime = 1f;
    [Header("显示出来的时间")]public float showTime = 0.5f;
    [Header("隐去的时间")] public float hideTime = 0.5f;
    [Header("剧情按钮失效时间")] public float storyInvalidTime = 2f;
    [Header("模拟加载时间")] public float loadingTime = 10f;

    /// <summary>
    /// Each Timer stamps real time at Start and End. J, K, L and M span loading tips 0 to 3, N the
    /// wait on the start button, O the login screen, and P, Q, I, S, T and U story slides 0 to 5.
    /// </summary>
    private Timer J_timer = new Timer();
    private Timer K_timer = new Timer();
    private Timer L_timer = new Timer();
    private Timer M_timer = new Timer();
    private Timer N_timer = new Timer();
    private Timer O_timer = new Timer();
    private Timer P_timer = new Timer();
    private Timer Q_timer = new Timer();
    private Timer I_timer = new Timer();
    private Timer S_timer = new Timer();
    private Timer T_timer = new Timer();
    private Timer U_timer = new Timer();
    

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        // Must run before the first GetData call, because GetData removes entries and the saved
        // copies would then be incomplete.
        ResetList();

        // loadingTips needs at least one entry, because ShowLoadingTips reads index 0.
        _perTipTime = loadingTime / loadingTips.Count;

        // A return of 1 writes the flag into PlayerPrefs, and nothing here clears it, so later
        // launches take the skip path whatever the call returns then.
        int tempValue = SwiftSDK.gameLock();
        Debug.Log("++++++++++++++++++++" + tempValue);
        if (tempValue == 1)
        {
            PlayerPrefs.SetInt("openallmodes", 1);
        }

        // With the flag set, Simplified Chinese systems still see baRongBaChi for baRongTime
        // before "Launch" loads, and other languages load it at once. With the flag clear,
        // Simplified Chinese systems wait on the panel and others go straight to the loading tips.
        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                StartCoroutine(BaRongBaChiDelay());
            }
            else
            {
                Application.LoadLevel("Launch");
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                StartCoroutine(BaRongBaChiDelay());
            }
            else
            {
                baRongBaChi.SetActive(false);
                ShowLoadingTips();
            }
        }
    }

    /// <summary>
    /// These click handlers only report a fixed page id through pageClick and log it; they change
    /// no state.
    /// </summary>
    public void ClickLoadingTips()
    {
        //"LD5"
        SwiftSDK.pageClick("LD5");
        Debug.Log("+++++++++++++++++++++++LD5++++++++++++++++++++++");
    }
    
    public void ClickBa()
    {
        //LD1",
        SwiftSDK.pageClick("LD1");
        Debug.Log("+++++++++++++++++++++++LD1++++++++++++++++++++++");
    }

    /// <summary>
    /// The same transition screen is shown before login and before the story, so the id reported
    /// here is chosen by isLoadToStory.
    /// </summary>
    public void ClickLoading()
    {
        //加载到剧情模式"LD3",“加载到登陆界面“"LD2"
        SwiftSDK.pageClick(isLoadToStory?"LD3":"LD2");
        Debug.Log(isLoadToStory ? "+++++++++++++++++++++++LD3++++++++++++++++++++++" : "+++++++++++++++++++++++LD2++++++++++++++++++++++");
    }

    public void ClickLoading02()
    {
        //开始进入游戏 "LD4"
        SwiftSDK.pageClick("LD4");
        Debug.Log("+++++++++++++++++++++++LD4++++++++++++++++++++++");
    }

    /// <summary>
    /// Appends to the saved lists, so each call adds another full set; Start calls it once. The
    /// saved items are the same RandomLoad objects, not copies.
    /// </summary>
    private void ResetList()
    {
        for (int i = 0; i < delayTimeList.Count; i++)
        {
            oldDelayTimeList.Add(delayTimeList[i]);
        }

        for (int i = 0; i < loadProcessList.Count; i++)
        {
            oldLoadProcessList.Add(loadProcessList[i]);
        }
    }

    /// <summary>
    /// Runs only after GetData has returned null, when both working lists are empty, so appending
    /// restores exactly the saved entries in their original order.
    /// </summary>
    private void ResetList02()
    {
        for (int i = 0; i < oldDelayTimeList.Count; i++)
        {
            delayTimeList.Add(oldDelayTimeList[i]);
        }

        for (int i = 0; i < oldLoadProcessList.Count; i++)
        {
            loadProcessList.Add(oldLoadProcessList[i]);
        }
    }

    /// <summary>
    /// Rechecks the flag after the wait. In this class only Start writes it, so the branch taken
    /// here matches the one Start chose.
    /// </summary>
    public IEnumerator BaRongBaChiDelay()
    {
        yield return new WaitForSeconds(baRongTime);

        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            Application.LoadLevel("Launch");
        }
        else
        {
            baRongBaChi.SetActive(false);
            ShowLoadingTips();
            Debug.Log("++++++++++++++dadadadadadad++++++++++++++++++");
        }
    }

    //获取数据
    private RandomLoad GetData()
    {
        // Takes the head of the preferred list and flips state so the next call prefers the other
        // list: state 0 reads loadProcessList first and state 1 reads delayTimeList first, and an
        // empty preferred list falls back to the other. From state 0, with progress A, B, C and
        // delay X, calls return A, X, B, C, then null, leaving state unchanged.
        if (state == 1)
        {
            if (delayTimeList.Count > 0)
            {
                int getIndex = 0;
                RandomLoad data = delayTimeList[getIndex];
                delayTimeList.RemoveAt(getIndex);
                state = 0;
                return data;
            }
            else
            {
                if (loadProcessList.Count > 0)
                {
                    int getIndex = 0;
                    RandomLoad data = loadProcessList[getIndex];
                    loadProcessList.RemoveAt(getIndex);
                    state = 0;
                    return data;
                }
            }
        }
        else
        {
            if (loadProcessList.Count > 0)
            {
                int getIndex = 0;
                RandomLoad data = loadProcessList[getIndex];
                loadProcessList.RemoveAt(getIndex);
                state = 1;
                return data;
            }
            else
            {
                if (delayTimeList.Count > 0)
                {
                    int getIndex = 0;
                    RandomLoad data = delayTimeList[getIndex];
                    delayTimeList.RemoveAt(getIndex);
                    state = 1;
                    return data;
                }
            }
        }

        // SimulateLoad's callbacks take null as the signal that the current tip is finished.
        return null;
    }

    /// <summary>
    /// Starts only the first tip; every later step is started from SimulateLoad's completion
    /// callbacks. If both lists are empty, nothing advances and this code never shows the start
    /// button.
    /// </summary>
    private void ShowLoadingTips()
    {
        loadingTipsObj.SetActive(true);

        loadingTips_Text.text = loadingTips[_curTipIndex];
        
        RandomLoad randomLoad = GetData();
        if (randomLoad != null)
        {
            SimulateLoad(randomLoad);
            J_timer.Start();
        }
    }

    /// <summary>
    /// Plays one entry as a tween, and its OnComplete fetches the next entry and calls this method
    /// again. The next call happens later from DOTween's update, so the call stack does not grow.
    /// </summary>
    private void SimulateLoad(RandomLoad randomLoad)
    {
        //如果这个数据的addProcess值小于0，说明是模拟延迟,否则就是模拟加载进度
        if (randomLoad.addProcess <= 0)
        {
            // A pause: the tween runs from the current fill to the same value, so the bar and
            // percentage hold still for duration seconds.
            float dur = randomLoad.duration;

            tweener = DOTween.To(() => { return loading_Image.fillAmount; }, (x) =>
            {
                loading_Image.fillAmount = x;

                loadingProcessNum_Text.text = (x * 100).ToString("f2") + "%";
            }, loading_Image.fillAmount, dur).OnComplete(() =>
            {
                RandomLoad data = GetData();

                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    // This tip's entries are used up.
                    _curTipIndex++;

                    if (_curTipIndex >= loadingTips.Count)
                    {
                        startBtn.SetActive(true);

                        //下面的东西都隐藏
                        loadingProcessBg.SetActive(false);
                        loading_Image.gameObject.SetActive(false);
                        loadingTips_Text.gameObject.SetActive(false);
                        loadingProcessNum_Text.gameObject.SetActive(false);
                        loadingRes_Text.gameObject.SetActive(false);
                        // N_timer starts timing the wait for the start button, and ClickStartBtn
                        // ends it.
                        M_timer.End();
                        N_timer.Start();
                    }
                    else
                    {
                        // Empties the bar so each tip fills from zero.
                        loading_Image.fillAmount = 0f;

                        loadingTips_Text.text = loadingTips[_curTipIndex];
                        // state is not reset, so the new tip continues the alternation from where
                        // the previous tip stopped.
                        ResetList02();

                        RandomLoad randomLoad02 = GetData();
                        if (randomLoad02 != null)
                        {
                            SimulateLoad(randomLoad02);
                            // Only tips 1 to 3 move the timer chain; a fifth or later tip leaves
                            // the timers untouched.
                            switch (_curTipIndex)
                            {
                                case 1:
                                    J_timer.End();
                                    K_timer.Start();
                                    break;
                                case 2:
                                    K_timer.End();
                                    L_timer.Start();
                                    break;
                                case 3:
                                    L_timer.End();
                                    M_timer.Start();
                                    break;
                            }
                        }
                    }
                }
            });
        }
        else
        {
            // The target is the current fill plus the step, e.g. 0.30 + 0.25 tweens to 0.55 over
            // duration seconds with the configured Ease.
            float add = loading_Image.fillAmount + randomLoad.addProcess;
            float dur = randomLoad.duration;

            tweener = DOTween.To(() => { return loading_Image.fillAmount; }, (x) =>
            {
                loading_Image.fillAmount = x;

                // The text is built from the tweened value x, so it follows the target directly.
                loadingProcessNum_Text.text = (x * 100).ToString("f2") + "%";
                // Shows this entry's tips text for the whole step.
                loadingRes_Text.text = randomLoad.tips;
            }, add, dur).OnComplete(() =>
            {
                // The completion logic matches the pause branch above.
                RandomLoad data = GetData();

                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    _curTipIndex++;

                    if (_curTipIndex >= loadingTips.Count)
                    {
                        startBtn.SetActive(true);

                        //下面的东西都隐藏
                        loadingProcessBg.SetActive(false);
                        loading_Image.gameObject.SetActive(false);
                        loadingTips_Text.gameObject.SetActive(false);
                        loadingProcessNum_Text.gameObject.SetActive(false);
                        loadingRes_Text.gameObject.SetActive(false);
                        M_timer.End();
                        N_timer.Start();
                    }
                    else
                    {
                        loading_Image.fillAmount = 0f;

                        loadingTips_Text.text = loadingTips[_curTipIndex];
                        ResetList02();

                        RandomLoad randomLoad02 = GetData();

                        if (randomLoad02 != null)
                        {
                            SimulateLoad(randomLoad02);
                            switch (_curTipIndex)
                            {
                                case 1:
                                    J_timer.End();
                                    K_timer.Start();
                                    break;
                                case 2:
                                    K_timer.End();
                                    L_timer.Start();
                                    break;
                                case 3:
                                    L_timer.End();
                                    M_timer.Start();
                                    break;
                            }
                        }
                    }
                }
            }).SetEase(Ease);
        }
    }

    public void ClickStartBtn()
    {
        // Setting this false makes ClickLoading report LD2 for this transition.
        isLoadToStory = false;
        
        loadingTipsObj.SetActive(false);
        loadToStoryObj.SetActive(true);
        StartCoroutine(DelayShowLogin());
        
        N_timer.End();
        SwiftSDK.btnClick("N1", "N");
    }

    private IEnumerator DelayShowLogin()
    {
        yield return new WaitForSeconds(loadToLoginTime);

        loadToStoryObj.SetActive(false);
        loginObj.SetActive(true);
        // Slides the popup to world y = 0 over popupUpTime, starting from wherever the scene
        // placed it.
        popup.transform.DOMoveY(0, popupUpTime);
        
        O_timer.Start();
    }

    /// <summary>
    /// Reached from ClickLoginBtn only when the toggle is on; shows slide _curStoryIndex, 0 at this
    /// point, and locks its button.
    /// </summary>
    private IEnumerator DelayShowStory()
    {
        yield return new WaitForSeconds(loadToStoryTime);

        storyObj.SetActive(true);
        ShowStory(_curStoryIndex);
        
        //开启按钮失效
        StartCoroutine(StoryBtnDelay());
        
        P_timer.Start();
    }

    /// <summary>
    /// Only logs and reports the toggle; ClickLoginBtn reads SureToggle.isOn itself at the moment
    /// it is pressed.
    /// </summary>
    public void ClickToggle()
    {
        Debug.Log(SureToggle.isOn);
        
        SwiftSDK.btnClick("O2", "O");
    }
    
    public void ClickLoginBtn()
    {
        SwiftSDK.btnClick("O1", "O");
        if (SureToggle.isOn)
        {
            isLoadToStory = true;
            loginObj.SetActive(false);
            loadToStoryObj.SetActive(true);
            StartCoroutine(DelayShowStory());
            
            O_timer.End();
        }
        else
        {
            // The activeSelf check stops repeated taps from stacking Delay coroutines while the
            // tip is visible.
            if (!PopupTips.activeSelf)
            {
                PopupTips.SetActive(true);
                StartCoroutine(Delay());
            }
        }
    }

    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(popupTipsTime);
        
        PopupTips.SetActive(false);
    }

    public void ClickStoryBtn()
    {
        // Reports the click for the current slide and hands timing from that slide's timer to the
        // next one. Index 5 only closes U_timer.
        switch (_curStoryIndex)
        {
            case 0:
                SwiftSDK.btnClick("P1", "P");
                P_timer.End();
                Q_timer.Start();
                break;
            case 1:
                SwiftSDK.btnClick("Q1", "Q");
                Q_timer.End();
                I_timer.Start();
                break;
            case 2:
                SwiftSDK.btnClick("I1", "I");
                I_timer.End();
                S_timer.Start();
                break;
            case 3:
                SwiftSDK.btnClick("S1", "S");
                S_timer.End();
                T_timer.Start();
                break;
            case 4:
                SwiftSDK.btnClick("T1", "T");
                T_timer.End();
                U_timer.Start();
                break;
            case 5:
                SwiftSDK.btnClick("U1", "U");
                U_timer.End();
                break;
        }


        // Incremented before the fade, so the OnComplete below shows the next slide. StoryBtnDelay
        // then blocks further taps for storyInvalidTime.
        _curStoryIndex++;

        // After the last slide the scene loads instead of fading, e.g. with 6 sprites the sixth
        // tap raises the index to 6 and loads "Launch".
        if (_curStoryIndex >= StorySprites.Count)
        {
            storyObj.SetActive(false);
            loadToGameObj.SetActive(true);

            Application.LoadLevel("Launch");
        }
        else
        {
            // Fades alpha to 0 over hideTime, then ShowStory swaps the sprite and fades it back
            // in. The color is forced to white, so the image always shows untinted.
            DOTween.To(() => { return StorySprite.color.a; }, (x) =>
            {
                StorySprite.color = new Color(1, 1, 1, x);
            }, 0, hideTime).OnComplete(() => { ShowStory(_curStoryIndex); });
        }

        //开启按钮失效
        StartCoroutine(StoryBtnDelay());
    }

    /// <summary>
    /// Hides nextObj and disables the Button on StorySprite's GameObject, then restores both after
    /// storyInvalidTime. That GameObject must carry a Button.
    /// </summary>
    private IEnumerator StoryBtnDelay()
    {
        nextObj.SetActive(false);

        StorySprite.GetComponent<UnityEngine.UI.Button>().enabled = false;

        yield return new WaitForSeconds(storyInvalidTime);

        StorySprite.GetComponent<UnityEngine.UI.Button>().enabled = true;

        nextObj.SetActive(true);
    }

    private void ShowStory(int index)
    {
        // index must be below StorySprites.Count; the alpha then fades from its current value to 1
        // over showTime.
        StorySprite.sprite = StorySprites[index];

        DOTween.To(() => { return StorySprite.color.a; }, (x) => { StorySprite.color = new Color(1, 1, 1, x); }, 1,
            showTime);
    }
}

/// <summary>
/// One step of a scripted loading bar, edited in the Inspector.
/// </summary>
[Serializable]
public class RandomLoad
{
    /// <summary>
    /// Seconds the step's tween runs.
    /// </summary>
    public float duration;
    /// <summary>
    /// Fraction of the bar added by this step; zero or a negative value makes the step a pause.
    /// </summary>
    public float addProcess;
    /// <summary>
    /// Shown in loadingRes_Text during a progress step; StoryControl02 does not read it.
    /// </summary>
    public string tips;
}
