/*
 * Drives the loading scene's progress bar in two phases and passes each value to the loading panel
 * that matches the target scene. In the first phase, Update moves the bar in random steps while
 * assets load. In the second phase, the StartLoading coroutine follows the asynchronous load of
 * the target scene. Start picks the panel and the step size, and starts asset loading if it has
 * not run yet. Once the bar reaches m_iResLoadInt and every asset is loaded, Update starts the
 * coroutine once. The coroutine maps scene progress onto the rest of the bar and activates the
 * scene only after the bar shows 100.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载的场景管理
/// </summary>
public class UILoad : MonoBehaviour
{
    private const string TAG = "UILoad-> ";

    //加载的异步
    private AsyncOperation asyncLevel;

    /// <summary>
    /// 上次显示的进度
    /// </summary>
    private int m_iNowProgress = 0;

    /// <summary>
    /// 开始加载
    /// </summary>
    private bool m_bStartLoad = false;

    //资源加载所占进度条的占比
    private int m_iResLoadInt = 81;

    /// <summary>
    /// Stays true while Update drives the asset phase. It is cleared at hand-off so that only the
    /// coroutine moves the bar after that.
    /// </summary>
    private bool m_bResLoading = true;

    /// <summary>
    /// Lower bound of each random step. The integer Random.Range excludes its maximum, so a step is
    /// either m_iRangMin or m_iRangMin + 1 (3–4 when assets are already loaded, 2–3 otherwise).
    /// </summary>
    private int m_iRangMin = 3;

    void Awake()
    {
        GameScene.s_iCurSceneID = 2;

        // Adds both panel components here so they exist before Start calls their static instances.
        AddUICommponent();
    }

    void Start()
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        if (AssetsLoadCtr.AssetLoaded)
        {
            //显示加载进度
            m_iRangMin = 3;
            Debug.Log(TAG + "资源已经加载过了");
        }
        else
        {
            Debug.Log(TAG + "资源未加载过");
            // Uses smaller steps so the bar moves more slowly while real asset loading is still in
            // progress.
            m_iRangMin = 2;
            AssetsLoadCtr.instance.StartLoadAssets();
        }

        // Target ID 3 shows the plaza panel. Any other ID shows the game panel and starts the
        // loading music.
        if (GameScene.s_iLoadingTargetSceneID == 3)//加载到plaza
        {
            UILoadPanelPlazaLoad.instance.Show();
            UILoadPanelPlazaLoad.instance.StartLoad();
        }
        else
        {//进入游戏页面
            UILoadPanelGameLoad.instance.Show();
            UILoadPanelGameLoad.instance.StartLoad();

            AudioCtr.instance.PlayLoadingBgm();
        }
    }

    /// <summary>
    /// 给本脚本对象添加加载时的所有UI脚本
    /// </summary>
    private void AddUICommponent()
    {
        Util.AddAnyComponent<UILoadPanelGameLoad>(gameObject);
        Util.AddAnyComponent<UILoadPanelPlazaLoad>(gameObject);
    }

    void Update()
    {
        if (m_bResLoading)
        {
            // The first 25 points rise without condition. After that, the bar only advances while
            // it is at or below 25 + fraction × 56. For example, with half the assets loaded the
            // cap is 25 + 0.5 × 56 = 53, so the bar stalls just past 53 until more assets finish.
            if (m_iNowProgress < 25)
            {
                m_iNowProgress += UnityEngine.Random.Range(m_iRangMin, m_iRangMin + 2);
            }
            else if (m_iNowProgress <= (GetLoadProgress() * (m_iResLoadInt - 25)) + 25)
            {
                m_iNowProgress += UnityEngine.Random.Range(m_iRangMin, m_iRangMin + 2);
            }
            SetLoadingPercentage(m_iNowProgress);
        }

        //资源加载完毕，开始加载场景
        if (!m_bStartLoad && m_iNowProgress >= m_iResLoadInt && GetLoadProgress() >= 1)
        {
            // m_bStartLoad makes this hand-off happen only once. Setting AssetLoaded lets a later
            // visit take the faster branch in Start.
            m_bResLoading = false;
            m_bStartLoad = true;
            AssetsLoadCtr.AssetLoaded = true;
            StartCoroutine(StartLoading());
        }
    }

    /// <summary>
    /// 获取加载资源的进度
    /// </summary>
    /// <returns></returns>
    private float GetLoadProgress()
    {
        float fRealProgress = 0;
        // A total of zero counts as fully loaded, which also avoids dividing by zero.
        if(AssetsLoadCtr.instance.m_iResCount == 0)
        {
            fRealProgress = 1;
        }
        else
        {
            fRealProgress = AssetsLoadCtr.instance.m_iResLoadedCount * 1f / AssetsLoadCtr.instance.m_iResCount;
        }

        // Clamps the result in case the loaded count exceeds the total.
        if (fRealProgress > 1)
        {
            fRealProgress = 1;
        }

        return fRealProgress;
    }

    /// <summary>
    /// 开始加载场景
    /// </summary>
    /// <returns></returns>
    IEnumerator StartLoading()
    {
        if (!AssetsLoadCtr.AssetLoaded)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }

        // The scene phase continues from the point where the asset phase stopped.
        int displayProgress = m_iResLoadInt;
        
        //开始异步读取当前场景
        AsyncOperation op = SceneManager.LoadSceneAsync(GameScene.s_iLoadingTargetSceneID);
        //读取完毕后不自动进入场景
        op.allowSceneActivation = false;

        int toProgress = 0; //目标的百分比%
        // Because activation is held, Unity reports progress only up to 0.9, so this loop covers
        // everything before the final jump.
        while (op.progress < 0.9f)
        {
            // Maps scene progress onto the range 81–100. For example, a progress of 0.5 gives
            // (int)(50 × 19 / 100) + 81 = 90, and 0.9 gives 98.
            toProgress = (int)(op.progress * 100 * (100 - m_iResLoadInt) / 100) + m_iResLoadInt;

            // Moves 2 points per frame, so the bar can overshoot the target by 1.
            // SetLoadingPercentage clamps anything above 100.
            while (displayProgress < toProgress)
            {
                displayProgress += 2;
                SetLoadingPercentage(displayProgress);
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            yield return null;
        }

        //加载完成
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            displayProgress += 2;
            SetLoadingPercentage(displayProgress);
            yield return new UnityEngine.WaitForEndOfFrame();
        }

        // The new scene replaces this one only now, after the bar has shown 100.
        op.allowSceneActivation = true;
    }

    private void SetLoadingPercentage(int displayProgress)
    {
        if (displayProgress > 100)
        {
            displayProgress = 100;
        }

        // Writes the value back so that Update's checks also see the values the coroutine sets.
        m_iNowProgress = displayProgress;
        //进度条控制
        if (GameScene.s_iLoadingTargetSceneID == 4)
        {
            // Only ID 4 goes to the game panel; every other ID goes to the plaza panel.
            UILoadPanelGameLoad.instance.SetProgress(displayProgress * 0.01f);
        }
        else
        {
            UILoadPanelPlazaLoad.instance.SetProgress(displayProgress * 0.01f);
        }
    }

    /// <summary>
    /// Chooses a window that is 80% of the screen height at an aspect ratio of about 1.734, and
    /// narrows it to 90% of the screen width if it is too wide. For example, a height of 1080 gives
    /// 864 × 1498; on a 1600-wide screen, 1498 &gt; 1440, so the size becomes 1440 × 830.
    /// </summary>
    private void AutoResolution()
    {
        float basefactor = 1.7344173f; //屏幕宽高比例 旧的宽高为1280*720，宽高比=1.7777778,新的宽高为 1200*692.1439 =1.7344173 
        int RatioHorizontal = 1200; 
        int bestResheight = (int)(Screen.currentResolution.height * 0.8f);
        int bestReswidth = (int)(bestResheight * basefactor);
        if (bestReswidth > Screen.currentResolution.width*0.9f)
        {
            bestReswidth = (int)(Screen.currentResolution.width * 0.9f);
            bestResheight = (int)(bestReswidth / basefactor);
        }
        AssetsLoadCtr.instance.SetResolution(bestReswidth, bestResheight);
    }
}
