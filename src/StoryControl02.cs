/*
 * Runs a two-phase launch: an optional panel, a scripted loading bar with a spinning image, a
 * start button and a tap-through story. A second scripted bar with a random tip follows, after
 * which the "loader" scene loads asynchronously. Each bar alternates entries from its own progress
 * and delay lists, and each tween's completion fetches the next entry; both phases share one state
 * field. The persisted "openallmodes" flag, set whenever gameLock() returns 1, skips to "loader".
 * The letter-named Timer fields stamp when each screen opens and closes, and Timer itself is
 * defined at the end of the file.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StoryControl02 : MonoBehaviour
{
    public GameObject baRongBaChi;
    public GameObject LoadProcessObj;
    public GameObject LoadResObj;

    //加载进度条
    public Image LoadProcess;

    //loading旋转的图片
    public Transform LoadImage;

    //开始按钮,等于isFull == true 的时候才显示 
    public GameObject Btn_start;

    //Loading界面的提示文字
    public Text LoadText;

    [Header("模拟加载的进度")]
    public List<RandomLoad> loadProcessList;

    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList;

    [Header("加载资源的提示")]
    public List<string> LoadTipsList;

    //记录当前的提示
    private int _curTipIndex;

    //0 加载当前的资源  1 模拟加载
    private int state;

    public GameObject StoryLineObj;

    //当前的剧情Index
    private int _curStoryIndex;

    [Header("Story")] public Image StorySprite;

    [Header("要显示的剧情图片")] public List<Sprite> StorySprites;

    public GameObject LoadTipObj;

    [Header("模拟加载的进度")]
    public List<RandomLoad> loadProcessList02;

    [Header("模拟延迟的时间")]
    public List<RandomLoad> delayTimeList02;

    [Header("加载资源的提示")]
    public List<string> LoadTipsList02;

    //加载进度条
    public Image LoadProcess02;
    //加载提示文字
    public Text LoadTipText02;
    //加载进度百分比
    public Text LoadProcessText02;

    [Header("八荣八耻显示时间")] public float baRongTime = 2f;
    [Header("旋转速度")] public float RotateSpeed = 100f;
    [Header("显示出来的时间")]public float showTime = 0.5f;
    [Header("隐去的时间")] public float hideTime = 0.5f;
    [Header("剧情按钮失效时间")] public float storyInvalidTime = 2f;

    /// <summary>
    /// a spans the first bar, b the wait on the start button, c the story, d the second bar, and f
    /// the baRongBaChi panel.
    /// </summary>
    private Timer a_timer = new Timer();
    private Timer b_timer = new Timer();
    private Timer c_timer = new Timer();
    private Timer d_timer = new Timer();
    private Timer e_timer = new Timer();
    private Timer f_timer = new Timer();

    private void Awake()
    {
        // Runs in Awake, before any Start, so it comes before the gameLock() calls below.
        SwiftSDK.initSdk();
    }

    // Use this for initialization
    private void Start()
    {
        int tempValue = SwiftSDK.gameLock();
        Debug.Log("++++++++++++++++++++" + tempValue);
        // A return of 1 persists the flag, and Update keeps checking, so the flag can also be set
        // while the panel is showing.
        if (tempValue == 1)
        {
            PlayerPrefs.SetInt("openallmodes", 1);
        }

        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            // Simplified Chinese and English systems always see the panel first. Other systems
            // skip it; with the flag set, they get the spinner and first tip without the simulated
            // bar while "loader" loads.
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.English)
            {
                StartCoroutine(ShowBaRongBaChi());
            }
            else
            {
                HideBaRongBaChi();
                ShowLoadRes(false);
                SceneManager.LoadSceneAsync("loader");
            }
        }
        else
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.English)
            {
                StartCoroutine(ShowBaRongBaChi());
            }
            else
            {
                HideBaRongBaChi();
                ShowLoadRes();
            }
        }
    }

    /// <summary>
    /// Polls gameLock() every frame and writes the flag only when it is not already 1, so
    /// PlayerPrefs is not rewritten each frame. GetInt without a default reads 0 when the key is
    /// missing.
    /// </summary>
    private void Update()
    {
        int tempValue = SwiftSDK.gameLock();
        if (tempValue == 1 && PlayerPrefs.GetInt("openallmodes") != 1)
        {
            PlayerPrefs.SetInt("openallmodes", 1);
        }
    }

    /// <summary>
    /// Shows the panel for baRongTime, then picks its path from the flag as it stands at that
    /// moment, which Update may have set during the wait.
    /// </summary>
    private IEnumerator ShowBaRongBaChi()
    {
        baRongBaChi.SetActive(true);

        f_timer.Start();
        
        yield return new WaitForSeconds(baRongTime);

        //1.1 直接进入白熊
        if (PlayerPrefs.GetInt("openallmodes", 0) == 1)
        {
            SceneManager.LoadSceneAsync("loader");
        }
        else//1.2 显示loading
        {
            HideBaRongBaChi();
            ShowLoadRes();
        }
    }

    private void HideBaRongBaChi()
    {
        baRongBaChi.SetActive(false);
        
        f_timer.End();
    }

    /// <summary>
    /// With isTrue false it only prepares the screen and returns before the simulated load and
    /// a_timer; Start uses that while "loader" is already loading.
    /// </summary>
    private void ShowLoadRes(bool isTrue = true)
    {
        LoadResObj.SetActive(true);

        //开始按钮隐藏
        Btn_start.SetActive(false);
        

        LoadProcess.fillAmount = 0f;

        // Each one-second loop adds RotateSpeed degrees around z and repeats forever with a linear
        // ease, e.g. 100 turns the image 100 degrees per second.
        LoadImage.DOLocalRotate(new Vector3(0, 0, RotateSpeed), 1, RotateMode.Fast).SetLoops(-1, LoopType.Incremental)
            .SetEase(Ease.Linear);

        // LoadTipsList needs at least one entry; _curTipIndex is 0 here.
        LoadText.text = LoadTipsList[_curTipIndex];

        if (!isTrue)
        {
            return;
        }
        
        // One GetData call starts the chain; later entries are fetched in SimulateLoad's
        // callbacks.
        RandomLoad randomLoad = GetData();
        if (randomLoad != null)
        {
            SimulateLoad(randomLoad);
        }
        
        a_timer.Start();
    }

    private void HideLoadRes()
    {
        LoadResObj.SetActive(false);
    }

    /// <summary>
    /// Reached once Btn_start appears at the end of the first bar; swaps the loading screen for the
    /// story and closes b_timer.
    /// </summary>
    public void ClickStartBtn()
    {
        HideLoadRes();
        
        ShowStoryLine();
        
        b_timer.End();

        SwiftSDK.btnClick("b1", "b");
    }

    /// <summary>
    /// 模拟加载
    /// </summary>
    private void SimulateLoad(RandomLoad randomLoad)
    {
        // Runs a single pass over both lists with no refill. The full drain passes every tip, so
        // _curTipIndex goes to the LoadTipsList count and the start button appears.
        if (randomLoad.addProcess <= 0)
        {
            // A pause: the tween goes from pre to pre, so the bar holds still for duration
            // seconds.
            float pre = LoadProcess.fillAmount;
            float dur = randomLoad.duration;
            
            DOTween.To(() => { return LoadProcess.fillAmount; }, (x) => { LoadProcess.fillAmount = x; }, pre,
                dur).OnComplete(() =>
            {
                RandomLoad data = GetData();

                if (data != null)
                {
                    SimulateLoad(data);
                }
                else
                {
                    // Setting the index to LoadTipsList.Count lets the check below pass. It also
                    // leaves SimulateLoad02's later increment past that count.
                    _curTipIndex = LoadTipsList.Count;

                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        // 按钮显示
                        LoadProcessObj.SetActive(false);
                        Btn_start.SetActive(true);
                        a_timer.End();
                        b_timer.Start();
                    }
                }
            });
        }
        else
        {
            // The target is the current fill plus the step, e.g. 0.4 + 0.3 tweens to 0.7; no ease
            // is set, and this phase shows no percentage text.
            float add = LoadProcess.fillAmount + randomLoad.addProcess;
            float dur = randomLoad.duration;

            DOTween.To(() => { return LoadProcess.fillAmount; }, (x) => { LoadProcess.fillAmount = x; }, add,
                dur).OnComplete(() =>
                {
                    RandomLoad data = GetData();

                    if (data != null)
                    {
                        SimulateLoad(data);
                    }
                    else
                    {
                        _curTipIndex = LoadTipsList.Count;

                        if (_curTipIndex >= LoadTipsList.Count)
                        {
                            // 按钮显示
                            LoadProcessObj.SetActive(false);
                            Btn_start.SetActive(true);
                            a_timer.End();
                            b_timer.Start();
                        }
                    }
                });
        }
    }

    //获取数据
    private RandomLoad GetData()
    {
        // Same alternation as GetData02, on the first-phase lists. From state 0, with progress A,
        // B and delay X, Y, Z, calls return A, X, B, Y, Z, then null. Entries are removed and no
        // copies are kept, so this phase runs once.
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

        return null;
    }

    public void ClickStoryBtn()
    {
        // Reports c1 for the first slide, c2 for the second and so on, before the index advances.
        SwiftSDK.btnClick("c" + (_curStoryIndex + 1), "c");
        
        _curStoryIndex++;

        // After the last slide it closes the story and starts the second loading bar instead of
        // fading.
        if (_curStoryIndex >= StorySprites.Count)
        {
            HideStoryLine();
            c_timer.End();
            ShowLoadTip();
        }
        else
        {
            // Fades to transparent over hideTime, then ShowStory shows the slide the index now
            // points to.
            DOTween.To(() => { return StorySprite.color.a;}, (x) => { StorySprite.color =  new Color(1,1,1,x);}, 0f, hideTime).OnComplete(
                () => { ShowStory(_curStoryIndex); });
        }

        //开启按钮失效
        StartCoroutine(StoryBtnDelay());
    }

    //显示StoryLine
    private void ShowStoryLine()
    {
        // Shows slide _curStoryIndex, 0 on the first call, and locks its button for
        // storyInvalidTime.
        StoryLineObj.SetActive(true);
        ShowStory(_curStoryIndex);

        //开启按钮失效
        StartCoroutine(StoryBtnDelay());
        
        c_timer.Start();
    }

    private void ShowStory(int index)
    {
        // Swaps the sprite at once and fades alpha up to 1 over showTime; the color is forced to
        // white.
        StorySprite.sprite = StorySprites[index];
        DOTween.To(() => { return StorySprite.color.a; }, (x) => { StorySprite.color = new Color(1, 1, 1, x); }, 1,
            showTime);
    }

    /// <summary>
    /// Blocks taps on the slide for storyInvalidTime by disabling the Button on StorySprite's
    /// GameObject, which must carry one.
    /// </summary>
    private IEnumerator StoryBtnDelay()
    {
        StorySprite.GetComponent<UnityEngine.UI.Button>().enabled = false;

        yield return new WaitForSeconds(storyInvalidTime);

        StorySprite.GetComponent<UnityEngine.UI.Button>().enabled = true;
    }

    private void HideStoryLine()
    {
        StoryLineObj.SetActive(false);
    }

    private void ShowLoadTip()
    {
        LoadTipObj.SetActive(true);

        LoadProcess02.fillAmount = 0;

        // Resets the alternation, so the second bar starts with a progress entry whatever state
        // the first phase left.
        state = 0;
        int tipCount = LoadTipsList02.Count;
        if (tipCount > 0)
        {
            // Random.Range with ints excludes the upper bound, so any index from 0 to tipCount - 1
            // can be picked. With no tips, the text keeps its previous value.
            LoadTipText02.text = LoadTipsList02[Random.Range(0, tipCount)];
        }
        
        RandomLoad randomLoad = GetData02();
        if (randomLoad != null)
        {
            SimulateLoad02(randomLoad);
        }
        
        d_timer.Start();
    }

    /// <summary>
    /// Same tween chain as SimulateLoad, but on LoadProcess02, and it also writes the tweened value
    /// as a percentage, e.g. 0.5 shows "50.00%".
    /// </summary>
    private void SimulateLoad02(RandomLoad randomLoad)
    {
        if (randomLoad.addProcess <= 0)
        {
            float pre = LoadProcess02.fillAmount;
            float dur = randomLoad.duration;

            DOTween.To(() => { return LoadProcess02.fillAmount; }, (x) =>
            {
                LoadProcess02.fillAmount = x;
                LoadProcessText02.text = (x * 100).ToString("f2") + "%";
            }, pre, dur).OnComplete(() =>
            {
                RandomLoad data = GetData02();

                if (data != null)
                {
                    SimulateLoad02(data);
                }
                else
                {
                    // When reached through the start button, the first bar left _curTipIndex at
                    // LoadTipsList.Count. This increment therefore passes the check as soon as the
                    // second bar's lists run out, and "loader" starts loading.
                    _curTipIndex++;

                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        SceneManager.LoadSceneAsync("loader");
                        d_timer.End();
                    }
                }
            });
        }
        else
        {
            // The target is the current fill plus the step; no ease is set.
            float add = LoadProcess02.fillAmount + randomLoad.addProcess;
            float dur = randomLoad.duration;

            DOTween.To(() => { return LoadProcess02.fillAmount; }, (x) =>
            {
                LoadProcess02.fillAmount = x;
                LoadProcessText02.text = (x * 100).ToString("f2") + "%";
            }, add, dur).OnComplete(() =>
            {
                RandomLoad data = GetData02();

                if (data != null)
                {
                    SimulateLoad02(data);
                }
                else
                {
                    // Same end condition as the pause branch above.
                    _curTipIndex++;

                    if (_curTipIndex >= LoadTipsList.Count)
                    {
                        SceneManager.LoadSceneAsync("loader");
                        d_timer.End();
                    }
                }
            });
        }
    }

    private void HideLoadTip()
    {
        LoadTipObj.SetActive(false);
    }

     //获取数据
    private RandomLoad GetData02()
    {
        // Mirrors GetData on loadProcessList02 and delayTimeList02 and shares the same state
        // field; ShowLoadTip resets that field to 0 first.
        if (state == 1)
        {
            if (delayTimeList02.Count > 0)
            {
                int getIndex = 0;
                RandomLoad data = delayTimeList02[getIndex];
                delayTimeList02.RemoveAt(getIndex);
                state = 0;
                return data;
            }
            else
            {
                if (loadProcessList02.Count > 0)
                {
                    int getIndex = 0;
                    RandomLoad data = loadProcessList02[getIndex];
                    loadProcessList02.RemoveAt(getIndex);
                    state = 0;
                    return data;
                }
            }
        }
        else
        {
            if (loadProcessList02.Count > 0)
            {
                int getIndex = 0;
                RandomLoad data = loadProcessList02[getIndex];
                loadProcessList02.RemoveAt(getIndex);
                state = 1;
                return data;
            }
            else
            {
                if (delayTimeList02.Count > 0)
                {
                    int getIndex = 0;
                    RandomLoad data = delayTimeList02[getIndex];
                    delayTimeList02.RemoveAt(getIndex);
                    state = 1;
                    return data;
                }
            }
        }

        return null;
    }
}

/// <summary>
/// Stamps Time.realtimeSinceStartup, which is unaffected by Time.timeScale.
/// </summary>
public class Timer
{
    private float _startTime;
    private float _endTime;

    public void Start()
    {
        _startTime = Time.realtimeSinceStartup;
    }

    public void End()
    {
        _endTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns End minus Start in seconds as text. Both stamps start at 0, so End without Start
    /// measures from app launch, and a later Start with no new End gives a negative value.
    /// </summary>
    public string GetDurTime()
    {
        float dur = _endTime - _startTime;

        return dur.ToString();
    }
}
