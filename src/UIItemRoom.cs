/*
 * Drives one room card in a horizontally scrolled list. It shows the room's minimum cannon rate in
 * a locked or an unlocked panel, shrinks the card as it moves away from a fixed middle x position,
 * and hides the card past a limit. On click it plays a press animation and reports its item ID.
 * Set fills the card and schedules the first scale pass, after which Update reruns that pass every
 * third frame. A running click tween suspends scaling so that the two never write the scale at the
 * same time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIItemRoom : MonoBehaviour
{
    private const string TAG = "UIItemRoom-> ";
    private Transform m_trPanelItem;    // UIItemRoom 内容父节点

    private Image m_imgName;            // 捕猎场名称

    private GameObject m_goPanelLock;   // 加锁
    private ChildList m_CLLockRateNum;
    private GameObject m_goPanelUnLock; // 解锁
    private ChildList m_CLUnLockRateNum;

    private GameObject m_goClickItem;   // Item的点击组件
    private Transform m_trModelPos;     // 模型放置位置				

    private DG.Tweening.Sequence m_seqClick;    // 点击缩放效果
    private bool m_bClickTweening = false;
    private Transform m_trFishObj;              // 鱼对象Transform

    private bool m_bInited = false;
    private Action<int> AcClickCallBack;

    #region 位置缩放

    private int m_iItemId = -1;
    /// <summary>
    /// Starts far away so that the first UpdateScale call never takes the small-move early exit.
    /// </summary>
    private float m_fLastPosX = -10000;

    // 根据x軸位置來縮放
    private float m_fMiddlePosX = 64;       // 中間的位置
    private float m_fMaxPix = 62;           // 最大偏差
    private float m_fHidePix = 50;          // 隱藏LockItem節點的偏差
    private Vector3 m_v3Scale = Vector3.one; 
    private float m_fScaleRateK = -0.0075f;  // 縮放系數=偏差*該系數+1

    private bool m_bShowState = true;       // true for panel show, false for hide
    #endregion

    /// <summary>
    /// Minimum number of seconds between accepted clicks. The starting last-click time of -1 lets
    /// the first click through.
    /// </summary>
    private float m_fClickCD = .5f;
    private float m_fLastClickTime = -1f;

    private Vector3 m_v3OriFishScale = new Vector3(6.24f, 6.24f, 6.24f);    // 3.9*1.6

    private float m_fNowPosX;
    private float m_fPix;
    private float m_fScaleRate;
    private int m_nMinCannonRate;

    private int m_nCurClipIndex = 0;
    /// <summary>
    /// UpdateScale runs on every third Update, and m_nCurClipIndex counts frames toward that.
    /// </summary>
    private int m_nScaleUpdateUnit = 3;
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_trPanelItem = transform.FindChild("PanelItem");
        m_imgName = m_trPanelItem.FindChild("ImageName").GetComponent<Image>();

        m_goPanelLock = m_trPanelItem.FindChild("PanelLock").gameObject;
        m_CLLockRateNum = Util.AddChildListComponent(m_goPanelLock.transform.FindChild("PanelRateNum").gameObject);
        m_goPanelUnLock = m_trPanelItem.FindChild("PanelUnLock").gameObject;
        m_CLUnLockRateNum = Util.AddChildListComponent(m_goPanelUnLock.transform.FindChild("PanelRateNum").gameObject);

        m_trModelPos = m_trPanelItem.FindChild("ModelPos");

        m_goClickItem = m_trPanelItem.FindChild("ClickItem").gameObject;
        // The click child gets a fixed tag here and its item ID as its name in Set, so it can be
        // identified from the object alone.
        m_goClickItem.tag = "PlazaUIRoomItem";

        // The card starts hidden with the flag matching that state, so the first in-range scale
        // pass really activates it.
        m_bShowState = false;
        m_trPanelItem.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        if (m_seqClick != null)
        {
            // Kill(false) stops the tween without jumping to its end, so OnComplete does not fire.
            m_seqClick.Kill(false);
        }
    }

    public void OnClick()
    {
        // The key sound plays even for clicks that the cooldown below rejects.
        AudioCtr.instance.PlayKeySound();
        if (Time.time - m_fLastClickTime < m_fClickCD)
        {
            return;
        }
        m_fLastClickTime = Time.time;

        // The scale is captured now so the tween returns to the current distance-based scale; a
        // scale of 0.7 dips to 0.5 and then comes back to 0.7.
        Vector3 v3OriScale = m_trPanelItem.localScale;
        m_seqClick = DOTween.Sequence();
        m_seqClick.Append(m_trPanelItem.DOScale(v3OriScale - new Vector3(0.2f, 0.2f, 0.2f), 0.1f).SetEase(Ease.InSine));
        m_seqClick.Append(m_trPanelItem.DOScale(v3OriScale, 0.1f).SetEase(Ease.InSine));
        m_seqClick.SetAutoKill(true);
        m_seqClick.OnComplete(()=>{
            m_bClickTweening = false;
        });
        // Blocks UpdateScale until OnComplete clears this flag.
        m_bClickTweening = true;

        // No callback is raised until Set has assigned a non-negative ID.
        if (AcClickCallBack != null && m_iItemId >= 0)
        {
            AcClickCallBack(m_iItemId);
        }
    }

    public void Set(int iItemID, GameObject goFishModel, string sRoomName, int nMinCannonRate, Action<int> AcClickCallBack)
    {
        CheckInit();
        m_iItemId = iItemID;
        m_goClickItem.name = m_iItemId.ToString();
        m_nMinCannonRate = nMinCannonRate;

        string sName = (iItemID + 1).ToString();

        // 设置炮值
        m_CLLockRateNum.SetList(nMinCannonRate.ToString(), AssetsLoadCtr.s_dtyRoomCannonRateNumSp);
        m_CLUnLockRateNum.SetList(nMinCannonRate.ToString(), AssetsLoadCtr.s_dtyRoomCannonRateNumSp);
        UpdateLockState();

        this.AcClickCallBack = AcClickCallBack;

        // 设置缩放
        Invoke("UpdateScale", .2f);
    }

    private void CreateFishModel(GameObject goModel)
    {
        GameObject goFishObj = Instantiate(goModel) as GameObject;
        m_trFishObj = goFishObj.transform;
        m_trFishObj.SetParent(m_trModelPos);
        m_trFishObj.localPosition = Vector3.zero;
        m_trFishObj.localScale = m_v3OriFishScale;
        goFishObj.SetActive(true);
    }

    public void UpdateLockState()
    {
        // The room counts as unlocked once the player's bullet value reaches the minimum, and
        // equal values count, so 100 against a minimum of 100 shows the unlock panel.
        int nMyCannonRate = DataStorage.FishParamResult.nBulletValue;
        if (nMyCannonRate >= m_nMinCannonRate)
        {
            m_goPanelLock.SetActive(false);
            m_goPanelUnLock.SetActive(true);
        }
        else
        {
            m_goPanelLock.SetActive(true);
            m_goPanelUnLock.SetActive(false);
        }

    }

    public void UpdateScale()
    {
        if (m_bClickTweening)
        {
            return;
        }

        m_fNowPosX = transform.position.x;
        // Skips the pass when the card moved less than 0.1 since the last applied position.
        if (Mathf.Abs(m_fNowPosX - m_fLastPosX) < 0.1f)
        {
            return;
        }
        m_fLastPosX = m_fNowPosX;

        m_fPix = Mathf.Abs(m_fNowPosX - m_fMiddlePosX);
        // Beyond 50 units from the middle the card is hidden instead of scaled.
        if (m_fPix > m_fHidePix)
        {
            HidePanelItem();
            return;
        }
        ShowPanelItem();
        // The card shrinks linearly with distance: 40 units away gives 1 - 0.0075 * 40 = 0.7, and
        // the 50-unit limit gives 0.625.
        m_fScaleRate = 1 + m_fScaleRateK * m_fPix;
        m_trPanelItem.localScale = m_v3Scale * m_fScaleRate;
    }

    void Update()
    {
        // Once the counter reaches a multiple of 3 it is reset to 0, so it stays small.
        if (++m_nCurClipIndex % m_nScaleUpdateUnit == 0)
        {
            m_nCurClipIndex = 0;
            UpdateScale();
        }
    }

    private void ShowPanelItem()
    {
        // Comparing against m_bShowState means SetActive is called only on a real change of
        // visibility.
        if (!m_bShowState)
        {
            m_bShowState = true;
            m_trPanelItem.gameObject.SetActive(true);
        }
    }

    private void HidePanelItem()
    {
        if (m_bShowState)
        {
            m_bShowState = false;
            m_trPanelItem.gameObject.SetActive(false);
        }
    }
}
