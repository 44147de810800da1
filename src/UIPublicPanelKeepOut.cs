/*
 * Shows a full-screen blocking panel with a message, a loading image and a fish image. The first
 * instance to wake becomes the singleton; any later copy returns early and stays uninitialised.
 * Every Show overload restarts a once-per-second check that hides the panel 10 s after the last
 * Show. It also cancels any pending timed hide, which only the overload with a positive existence
 * time schedules again. The images and text are switched off on show and revealed by a coroutine
 * after a zero-length wait.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPublicPanelKeepOut : UIPanelBase {
    public static UIPublicPanelKeepOut instance;
	Transform m_trSelfPanel;
    Text m_txTip;
    float m_fMaxHoldTime = 10;
    float m_fExistTime;
    GameObject m_goImageLoad;
    GameObject m_goImageFish;
    RectTransform m_rtrImg;

    void Awake()
    {
        if (instance != null) return;
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelKeepOut");
        SetSelfAndContent(m_trSelfPanel, null, UIPanelBase.EmShowType.Shadow, Ease.Linear);

        base.Hide(false);
        m_txTip = m_trSelfPanel.FindChild("Text").GetComponent<Text>();
        m_rtrImg = m_trSelfPanel.FindChild("Image").GetComponent<RectTransform>();
        m_goImageLoad = m_rtrImg.gameObject;
        m_goImageFish = m_trSelfPanel.FindChild("ImageFish").gameObject;
    }

    float m_fShowTime;
    public void Show(string sText, float fExistTime, bool bEnableTiming = true)
    {
        // In the hall scene the activity panel is hidden first so it does not sit above this
        // panel.
        if (GameScene.CheckScene(GameScene.c_iSceneHallID)) UIPanelActivity.instance.Hide(false);
        EnableTiming(bEnableTiming);
        if (!ShowState)
        {
            ShowImage(false);
            base.Show();
            StartCoroutine("DelayShowImg");
        }

        m_txTip.text = sText;
        // Coroutines started by name can be stopped by name, so stopping here leaves at most one
        // timed hide pending. An existence time of zero or less means no timed hide.
        StopCoroutine("DelayHide");
        if (fExistTime > 0)
        {
            m_fExistTime = fExistTime;
            StartCoroutine("DelayHide");
        }
    }

    public void Show(string sText, bool bEnableTiming = true)
    {
        EnableTiming(bEnableTiming);
        if (!ShowState)
        {
            ShowImage(false);
            base.Show();
            StartCoroutine("DelayShowImg");
        }

        m_txTip.text = sText;
        // This overload cancels any pending timed hide and does not schedule a new one.
        StopCoroutine("DelayHide");
    }

    void ShowImage(bool bShow)
    {
        m_goImageLoad.SetActive(bShow);
        m_txTip.gameObject.SetActive(bShow);
        m_goImageFish.SetActive(bShow);
    }

    void EnableTiming(bool bEnable)
    {
        // Resetting the start time on every call means each Show pushes the deadline back.
        m_fShowTime = Time.time;
        CancelInvoke("CheckTime");
        if (bEnable) InvokeRepeating("CheckTime", 1, 1);
    }

    public override void Show()
    {
        EnableTiming(true);
        if (!ShowState)
        {
            ShowImage(false);
            base.Show();
            StartCoroutine("DelayShowImg");
        }

        m_txTip.text = string.Empty;
        StopCoroutine("DelayHide");
    }

    System.Collections.IEnumerator DelayShowImg()
    {
        yield return new WaitForSeconds(0);

        ShowImage(true);
    }

    System.Collections.IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(m_fExistTime);


        base.Hide(true);
    }

    public override void Hide(bool bHasAni = true)
    {
        CancelInvoke("CheckTime");
        ShowImage(false);
        base.Hide(bHasAni);
        StopCoroutine("DelayShowImg");
    }

    void CheckTime()
    {
        // For example, when the panel is shown at t = 5, the check at t = 16 finds 11 s elapsed,
        // which is more than 10, and hides it.
        if (Time.time - m_fShowTime > m_fMaxHoldTime)
        {
            CancelInvoke("CheckTime");
            Hide(true);
        }
    }

    void ClickTipErrorSure()
    {
        Debug.Log("UIPublicPanelKeepOut-> ClickTipErrorSure 关闭大厅socket");
        GlobalUnits.Instance().CloseRoomLoginSocket();
        GlobalUnits.Instance().CloseUserLoginSocket();
       
         UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameScene.c_iSceneLoginID);
    }

    Vector3 m_v3EulerAngles;
    /// <summary>
    /// Each call turns the image by about 32.7 degrees, so eleven calls make one full turn.
    /// </summary>
    float m_fRotateZPer = 360 / 11f;
    void StartImgAni()
    {
        m_v3EulerAngles = m_rtrImg.localEulerAngles;
        m_v3EulerAngles.z += m_fRotateZPer;
        m_rtrImg.localEulerAngles = m_v3EulerAngles;
    }
}
