/*
 * Drives one torpedo use shown as a UI item. UseYuLei places the icons at the user's seat. For the
 * local chair it also runs a six-second aiming countdown, and a click or the timeout then sends
 * the target through GameLogic.ClientYulei. SetYuLeiFire, called with the matching chair and
 * torpedo ID, flies the torpedo image in an arc to the target and spawns an explosion there.
 * Delayed Invoke calls to HidePanelSelf and HidePanelOther close the panels, and HidePanelOther
 * also removes this item from UIGamePanelYuLeiUse's list and destroys it. Only UseYuLei calls
 * CheckInit, so it must run before the other public methods touch the cached children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameItemYuLeiUse : MonoBehaviour
{
    private const string TAG = "UIGamePanelYuLeiUse-> ";
    private Transform m_trSelfPanel;
    private Transform m_trOtherPanel;
    private Transform m_trPanelReady;
    private GameObject m_goCircle2;
    private GameObject m_goCircle3;
    private Image m_imgTimeDown;
    private GameObject m_goFire;
    private GameObject m_goYuLeiIcon;
    private Image m_imgYuLei;
    private Image m_imgYuLeiMove;
    private Button m_btnFire;

    /// <summary>
    /// Set only while the local countdown runs. The click handler and StopTimeDown both clear it,
    /// so each countdown sends at most one ClientYulei request.
    /// </summary>
    private bool bEnableFire = false;

    int m_nYuLeiID;//鱼雷ID
    int m_nYuLeiType = 0;//鱼雷类型
    int m_nYuLeiCount = 0;//鱼雷数量
    /// <summary>
    /// Countdown length in seconds; StartTimer lowers m_nYuLeiTimeDownLeft from this value once per
    /// second.
    /// </summary>
    int m_nYuLeiTimeDownTime = 6;//鱼雷倒计时时间
    int m_nYuLeiTimeDownLeft = 6;//鱼雷倒计时剩余时间

    /// <summary>
    /// Screen-space target: UseYuLei sets it to the reticle centre by default, and a click on the
    /// fire button replaces it with the mouse position.
    /// </summary>
    Vector3 m_v3TargetPos = Vector3.zero;//鱼雷目标位置
    Vector3 m_v3MiddlePos = Vector3.zero;//鱼雷中间移动过渡位置
    Vector3 m_v3StartPos = Vector3.zero;//鱼雷开始位置

    int m_nChairID = -1;

    bool m_bInited = false;
    /// <summary>
    /// Looks up the child objects by path once. The Show calls at the end need every field above
    /// them to be assigned already. The spinning icon is added here, so it spins for both the local
    /// player's and other players' torpedoes.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_trSelfPanel = transform.FindChild("PanelSelf");
        m_trOtherPanel = transform.FindChild("PanelOther");

        m_trPanelReady = m_trSelfPanel.FindChild("PanelReady");
        m_goCircle2 = m_trPanelReady.FindChild("PanelFocus").FindChild("ImageCircle2").gameObject;
        m_goCircle3 = m_trPanelReady.FindChild("PanelFocus").FindChild("ImageCircle3").gameObject;
        m_imgTimeDown = m_trPanelReady.FindChild("ImageTimeDown").GetComponent<Image>();
        m_goFire = m_trPanelReady.FindChild("ImageFire").gameObject;

        m_goYuLeiIcon = m_trOtherPanel.FindChild("PanelYuLeiIcon").gameObject;
        m_imgYuLei = m_goYuLeiIcon.transform.FindChild("ImageYuLei").GetComponent<Image>();

        m_imgYuLeiMove = m_trOtherPanel.FindChild("ImageYuLeiMove").GetComponent<Image>();

        m_btnFire = m_trSelfPanel.FindChild("ButtonFire").GetComponent<Button>();
        m_btnFire.onClick.AddListener(delegate { OnClick(m_btnFire); });

        ShowYuLeiMove(false);
        ShowYuLeiFire(false);
        ShowPanelSelf(false);
        ShowPanelOther(false);

        SelfRotate mSelfRotate = Util.AddAnyComponent<SelfRotate>(m_goYuLeiIcon);
        mSelfRotate.m_RotateDir = SelfRotate.EmRotateDir.Forward;
        mSelfRotate.m_fRotateSpeed = 50f;
    }

    /// <summary>
    /// Kills the reticle sequences so their tweens stop driving the transforms of the destroyed
    /// item.
    /// </summary>
    void OnDestroy()
    {
        if (null != m_seqCircle2Rotate)
            m_seqCircle2Rotate.Kill(false);
        if (null != m_seqCircle3Scale)
            m_seqCircle3Scale.Kill(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnFire)
        {
            if (bEnableFire == false) return;
            bEnableFire = false;
            // A click aims at the cursor, overriding the reticle default set in UseYuLei, and then
            // fires at once through StopTimeDown.
            m_v3TargetPos = Input.mousePosition;
            StopTimeDown();
        }
    }

    //显示自己面板
    public void ShowPanelSelf(bool bShow)
    {
        m_trSelfPanel.gameObject.SetActive(bShow);
        if (false == bShow)
        {
            // Hiding cancels every pending HidePanelSelf call, including those queued by
            // StopTimeDown and YuLeiExplode.
            CancelInvoke("HidePanelSelf");
        }
    }

    //显示他人面板
    public void ShowPanelOther(bool bShow)
    {
        m_trOtherPanel.gameObject.SetActive(bShow);
        if (false == bShow)
        {
            CancelInvoke("HidePanelOther");
        }
        else
        {
            // Timeout: unless cancelled, HidePanelOther destroys this item eight seconds after it
            // is shown. Invoke does not replace earlier calls, so whichever queued HidePanelOther
            // runs first destroys the item.
            Invoke("HidePanelOther", 8);
        }
    }

    //显示准备发射面板
    public void ShowPanelReady(bool bShow)
    {
        m_trPanelReady.gameObject.SetActive(bShow);
        if (bShow)
        {
            // Each reticle sequence is built once per item and reused on later calls. One loop
            // lasts 1 second (two 0.5 s halves), so 99 loops run for about 99 seconds before
            // auto-kill.
            if (null == m_seqCircle2Rotate)
            {
                m_seqCircle2Rotate = DOTween.Sequence();

                //准心旋转
                m_seqCircle2Rotate.Append
                (
                    m_goCircle2.transform.DORotate(new Vector3(0, 0, 50), 0.5f).SetEase(Ease.InExpo)
                );
                m_seqCircle2Rotate.Append
                (
                    m_goCircle2.transform.DORotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.OutExpo)
                );

                m_seqCircle2Rotate.SetLoops(99);
                m_seqCircle2Rotate.SetAutoKill(true);
                m_seqCircle2Rotate.Play();
            }

            if (null == m_seqCircle3Scale)
            {
                m_seqCircle3Scale = DOTween.Sequence();

                //准心缩放
                m_seqCircle3Scale.Append
                (
                    m_goCircle3.transform.DOScale(new Vector3(0.6f, 0.6f, 1), 0.5f).SetEase(Ease.InExpo)
                );
                m_seqCircle3Scale.Append
                (
                    m_goCircle3.transform.DOScale(new Vector3(1f, 1f, 1), 0.5f).SetEase(Ease.OutExpo)
                );

                m_seqCircle3Scale.SetLoops(99);
                m_seqCircle3Scale.SetAutoKill(true);
                m_seqCircle3Scale.Play();
            }
        }
    }

    //显示倒计时
    public void ShowTimeDown(bool bShow)
    {
        m_imgTimeDown.gameObject.SetActive(bShow);
    }

    //显示发射鱼雷
    public void ShowYuLeiFire(bool bShow)
    {
        m_goFire.SetActive(bShow);
    }

    //显示鱼雷飞动
    public void ShowYuLeiMove(bool bShow)
    {
        m_imgYuLeiMove.gameObject.SetActive(bShow);
    }

    public void UseYuLei(int nYuLeiPropID, int nCount, int nChairId)
    {
        Debug.Log("UIGamePanelYuLeiUse-> 客户端使用鱼雷：" + nYuLeiPropID);
        CheckInit();
        m_nYuLeiType = nYuLeiPropID;
        m_nYuLeiCount = nCount;
        m_nChairID = nChairId;
        // The sprites below are keyed by this derived ID, and SetYuLeiFire compares its ID
        // argument with it rather than with the prop ID.
        m_nYuLeiID = Util.GetYuLeiSelfTypeID(nYuLeiPropID);
        if (nChairId == GameLogic.s_iSelfChairID)
        {
            ShowPanelSelf(true);
            ShowPanelReady(true);
            ShowYuLeiFire(false);
            ShowTimeDown(true);
        }
        ShowPanelOther(true);
        ShowYuLeiMove(false);
        PlayerCtr mDtyPlayer = GameLogic.s_dtyPlayers[nChairId];
        Vector3 v3StartPos = mDtyPlayer.PosPropsTar;

        // Default target is the outer reticle's position converted to screen coordinates; it is
        // used if the countdown expires without a click.
        m_v3TargetPos = m_goCircle3.transform.position;
        m_v3TargetPos = Util.SceneToScreen(m_v3TargetPos);
        m_v3StartPos = v3StartPos;

        //更换鱼雷图片
        Util.MatchingSpriteFromDty(m_imgYuLei, m_nYuLeiID.ToString(), AssetsLoadCtr.s_dtyGameYuLeiUse1Sp, false);
        Util.MatchingSpriteFromDty(m_imgYuLeiMove, m_nYuLeiID.ToString(), AssetsLoadCtr.s_dtyGameYuLeiUse2Sp, false);

        m_goYuLeiIcon.transform.position = m_v3StartPos;
        m_imgYuLeiMove.transform.position = m_v3StartPos;
        Debug.Log("UIGamePanelYuLeiUse-> 客户端使用鱼雷2：nChairId:" + nChairId + ",s_iSelfChairID:" + GameLogic.s_iSelfChairID);
        if (nChairId == GameLogic.s_iSelfChairID)
        {
            StartTimeDown();
        }
    }

    //更新鱼雷倒计时
    void UpDateTimeDown(int nTime)
    {
         Util.MatchingSpriteFromDty(m_imgTimeDown, nTime.ToString(), AssetsLoadCtr.s_dtyGameYuLeiTimeDownSp, false);
    }

    //开启鱼雷倒计时
    void StartTimeDown()
    {
        Debug.Log("开启鱼雷使用倒计时");
        ClearTimer();
        bEnableFire = true;
        m_nYuLeiTimeDownLeft = m_nYuLeiTimeDownTime;     //开启倒计时
        // The first tick runs at once, so the shown number starts at 5. With the default of 6 it
        // shows 5, 4, 3, 2, 1 and reaches 0 at about 5 s, where the fire image appears. At -1
        // (about 6 s) StopTimeDown fires automatically at the current target.
        InvokeRepeating("StartTimer", 0f, 1f);
    }

    void StartTimer()
    {
        Debug.Log("StartTimer:1111");
        m_nYuLeiTimeDownLeft = m_nYuLeiTimeDownLeft - 1;
        UpDateTimeDown(m_nYuLeiTimeDownLeft);
        if (m_nYuLeiTimeDownLeft == 0)
        {
            ShowYuLeiFire(true);
            ShowTimeDown(false);
        }
        else if (m_nYuLeiTimeDownLeft < 0)
        {
            //超出范围处理
            StopTimeDown();
        }
    }

    private void ClearTimer()
    {
        //清计时器
        CancelInvoke("StartTimer");
    }

    //停止倒计时
    void StopTimeDown()
    {
        bEnableFire = false;
        ClearTimer();

        //发射鱼雷
        Invoke("HidePanelSelf", 10f);
        Invoke("HidePanelOther", 10f);
        // Converts the screen target with Util.ScreenServerPosChange and mirrors it with
        // Util.ScreenReverse when Constant.s_bReverseView is set, then sends it with the torpedo
        // type and count.
        Vector2 v2Pos = Util.ScreenServerPosChange(m_v3TargetPos);
        if (Constant.s_bReverseView)
        {
            v2Pos = Util.ScreenReverse(v2Pos);
        }
        GameLogic.instance.ClientYulei(m_nYuLeiType, m_nYuLeiCount, v2Pos);
    }

    public void SetYuLeiFire(int nChairID, int nYuleiID, Vector3 v3TargetPos)
    {
        // Fire events may reach any item; only the one whose chair and derived torpedo ID both
        // match runs the flight.
        if (m_nChairID == nChairID && m_nYuLeiID == nYuleiID)
        {
            ShowPanelReady(false);
            m_goYuLeiIcon.SetActive(false);
            ShowYuLeiMove(true);
            float fTimeVelocity = 0.5f;
            float fTimeWait = 0f;
            float fTimeVelocity2 = 0.5f;

            // Arc apex: x lies halfway between start and target, y is the fixed 85, and z stays 0
            // because only x and y of this field are ever assigned. Example: a start x of -300 and
            // a target x of 100 give a midpoint x of -100.
            float fAddHeight = 85f;

            m_v3MiddlePos.x = (m_v3StartPos.x + v3TargetPos.x) * 0.5f;
            m_v3MiddlePos.y = fAddHeight;
            // Rises for 0.5 s with OutExpo, waits 0 s, then falls for 0.5 s with InExpo, so the
            // explosion callback runs about 1 second after the fire event.
            Sequence seqYuLeiMove = DOTween.Sequence();
            Tween t1 = m_imgYuLeiMove.transform.DOMove(m_v3MiddlePos, fTimeVelocity).SetEase(Ease.OutExpo);
            seqYuLeiMove.Append(t1);
            seqYuLeiMove.AppendInterval(fTimeWait);
            Tween t2 = m_imgYuLeiMove.transform.DOMove(v3TargetPos, fTimeVelocity2).SetEase(Ease.InExpo);
            seqYuLeiMove.Append(t2);
            seqYuLeiMove.SetAutoKill(true);
            seqYuLeiMove.Play();
            seqYuLeiMove.OnComplete(delegate() {
                YuLeiExplode(v3TargetPos, nChairID == GameLogic.s_iSelfChairID);
            });
        }
    }

    /// <summary>
    /// Hides the flying image, shows the blast, and queues 2-second hides that close both panels
    /// and destroy the item.
    /// </summary>
    void YuLeiExplode(Vector3 v3TargetPos, bool bSelf)
    {
        ShowYuLeiMove(false);
        CreateAnExplode(v3TargetPos, bSelf);
        Invoke("HidePanelSelf", 2f);
        Invoke("HidePanelOther", 2f);
    }

    /// <summary>
    /// Clones GameLogic's explosion prefab at the target with z forced to 0 and removes it after 2
    /// seconds. The camera shakes only for the local player's own torpedo, and nothing happens if
    /// the prefab reference is null.
    /// </summary>
    void CreateAnExplode(Vector3 v3Pos, bool bSelf)
    {
        GameObject goBoomExplode = GameLogic.instance.m_goBoomExplode;
        if (null != goBoomExplode)
        {
            GameObject goNewForce = GameObject.Instantiate(goBoomExplode) as GameObject;
            v3Pos.z = 0;
            goNewForce.transform.position = v3Pos;
            goNewForce.SetActive(true);
            Destroy(goNewForce, 2f);
            if (bSelf)
            {
                CameraControl.instance.ShakeCamera2();
            }
        }
    }

    #region 私有函数

    void HidePanelSelf()
    {
        ShowPanelSelf(false);
    }

    void HidePanelOther()
    {
        ShowPanelOther(false);
        // Unregisters from the owning panel's list before destroying, so the list keeps no
        // destroyed item.
        UIGamePanelYuLeiUse.instance.m_liScriptItemYuleiUse.Remove(this);
        Destroy(gameObject);
    }
    #endregion

    #region 动画
    Sequence m_seqCircle2Rotate = null;
    Sequence m_seqCircle3Scale = null;
    #endregion
}
