/*
 * Builds and drives the online-reward panel. On the first Set it clones hidden template rows for
 * each configured reward: timed-duration rewards go into a scroll list, and fixed-time rewards go
 * into their own list with a dot between consecutive fixed-time items. Each reward's claim state
 * comes from bit i of the logon record's dwOnlineRewardFlag, where i is the reward's index in the
 * config list and a 0 bit means already claimed. Rows report changes through
 * OnCanGetRewardCallBack, which rescans every row and switches between the Get button and the
 * no-reward image. The Get button sends one claim-all request to the room, at most once per five
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGamePanelOnline : UIPanelBase
{
    private const string TAG = "UIGamePanelOnline-> ";

    /// <summary>
    /// Assigned in Awake by the first panel to wake; any later instance leaves it pointing at the
    /// first.
    /// </summary>
    public static UIGamePanelOnline instance;

    private Transform m_trSelfPanel;

    private Button m_btnGet;
    private Button m_btnExit;
    private Button m_btnBlack;

    private GameObject m_goImgNoGet;

    private GameObject m_goItemOnlineModel;
    private GameObject m_goItemFixedOnlineModel;
    private GameObject m_goItemDotModel;

    private List<GameObject> m_liItemOnline = new List<GameObject>();

    private List<UIGameItemOnline> m_liUIGameItemOnline = new List<UIGameItemOnline>();

    private List<UIGameItemFixedOnline> m_liUIGameItemFixedOnline = new List<UIGameItemFixedOnline>();

    /// <summary>
    /// Minimum seconds between two accepted Get clicks, compared against Time.time in OnClick.
    /// </summary>
    private float m_fClickGetCD = 5;
    /// <summary>
    /// Time.time of the last accepted Get click.
    /// </summary>
    private float m_fLastClickGetTime = -1;

    /// <summary>
    /// Becomes true once rows are built from a non-empty config, after which Set returns at once,
    /// so rows are created only once per panel.
    /// </summary>
    private bool m_bCreated = false;

    /// <summary>
    /// Finds the hierarchy by fixed child names, deactivates the three row templates so only their
    /// clones appear, wires the buttons and starts the panel hidden.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelOnlineReward");
        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");



        SetSelfAndContent(m_trSelfPanel, trPanelContent, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);

        m_btnBlack = trPanelContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit = trPanelContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnGet = trPanelContent.FindChild("ButtonGet").GetComponent<Button>();
        m_goImgNoGet = trPanelContent.FindChild("ImageNoGet").gameObject;

        ScrollRect svOnlineReward = trPanelContent.FindChild("ScrollViewOnline").GetComponent<ScrollRect>();

        // Templates stay in the hierarchy but inactive; CreateAnModel clones them under the same
        // parent and activates only the clones.
        m_goItemOnlineModel = svOnlineReward.content.FindChild("Item").gameObject;
        m_goItemOnlineModel.SetActive(false);

        m_goItemFixedOnlineModel = trPanelContent.FindChild("PanelFixedTimeList").FindChild("Item").gameObject;
        m_goItemFixedOnlineModel.SetActive(false);

        m_goItemDotModel = trPanelContent.FindChild("PanelFixedTimeDot").FindChild("Item").gameObject;
        m_goItemDotModel.SetActive(false);

        m_btnGet.onClick.AddListener(delegate { OnClick(m_btnGet); });
        m_btnExit.onClick.AddListener(delegate { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(delegate { OnClick(m_btnBlack); });


        // Calls the base Hide directly, so the override's row loop is skipped; the row lists are
        // still empty at this point.
        base.Hide(true);
    }

    // Use this for initialization
    void Start()
    {
        Set();
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        // Exit and the background button both just close the panel.
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            base.Hide(true);
        }
        else if(btn == m_btnGet)
        {
            // Example: a click at Time.time 12.0 after one accepted at 9.5 gives 2.5 < 5 and is
            // dropped without updating the timestamp, so the next accepted click must come at 14.5
            // or later.
            if (Time.time - m_fLastClickGetTime < m_fClickGetCD)
            {
                return;
            }
            m_fLastClickGetTime = Time.time;

            /************发送领取所有奖励通知**************/
            RoomView.m_RoomInstance.SendGetAllOnLineReward();
        }
    }

    /// <summary>
    /// Builds the rows if Start has not yet done so, marks every row shown, then plays the base
    /// show animation.
    /// </summary>
    public override void Show()
    {
        Set();
        foreach (var item in m_liUIGameItemOnline)
        {
            item.SetShowState(true);
        }

        foreach (var item in m_liUIGameItemFixedOnline)
        {
            item.SetShowState(true);
        }

        base.Show();
    }

    /// <summary>
    /// Hides the panel first, then tells every row it is no longer shown.
    /// </summary>
    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);

        foreach (var item in m_liUIGameItemOnline)
        {
            item.SetShowState(false);
        }

        foreach (var item in m_liUIGameItemFixedOnline)
        {
            item.SetShowState(false);
        }
    }

    /// <summary>
    /// Builds rows from FishGameCfg.OnlineRewardConfigList and the room logon record, once. With an
    /// empty config nothing is built and m_bCreated stays false, so a later call tries again.
    /// </summary>
    public void Set()
    {
        if (m_bCreated)
        {
            return;
        }

        List<GlobalDef.tagOnlineRewardInfo> liOnlineReward = FishGameCfg.OnlineRewardConfigList;
        CMD_Game.CMD_GR_LogonSuccess myLogonSuccess = FishGameCfg.RoomLogonSuccess;

        m_liUIGameItemOnline.Clear();
        m_liUIGameItemFixedOnline.Clear();
        int nItemFixedOnlineNum = 0;

        for (int i = 0; i < liOnlineReward.Count; i++)
        {
            GlobalDef.tagOnlineRewardInfo tagOnlineReward = liOnlineReward[i];
            // Entries of any other wType get no row, but i still counts them, so bit positions
            // stay aligned with the config list.
            if (tagOnlineReward.wType == (ushort)EmRewardType.TIMEDONE)
            {
                GameObject goItemOnline = CreateAnModel(m_goItemOnlineModel);
                UIGameItemOnline uiItemOnlineReward = Util.AddAnyComponent<UIGameItemOnline>(goItemOnline);

                // Example: with dwOnlineRewardFlag 5 (binary 101) and i = 1, (5 >> 1) & 1 is 0, so
                // reward 1 is passed as claimed; for i = 0 the bit is 1 and it is not.
                uiItemOnlineReward.Set(i, tagOnlineReward, (int)myLogonSuccess.dwToDayOnlineTime, ((myLogonSuccess.dwOnlineRewardFlag >> i & 1) == 0), OnCanGetRewardCallBack);
                m_liUIGameItemOnline.Add(uiItemOnlineReward);
            }
            else if (tagOnlineReward.wType == (ushort)EmRewardType.FIXEDTIME)
            {
                nItemFixedOnlineNum++;

                GameObject goItemFixedOnline = CreateAnModel(m_goItemFixedOnlineModel);
                UIGameItemFixedOnline uiItemFixedOnlineReward = Util.AddAnyComponent<UIGameItemFixedOnline>(goItemFixedOnline);
                uiItemFixedOnlineReward.Set(i, tagOnlineReward, ((myLogonSuccess.dwOnlineRewardFlag >> i & 1) == 0), OnCanGetRewardCallBack);
                m_liUIGameItemFixedOnline.Add(uiItemFixedOnlineReward);
                // A dot is cloned for every fixed-time item after the first, so three fixed items
                // create two dots.
                if (nItemFixedOnlineNum > 1)
                {
                    CreateAnModel(m_goItemDotModel);
                }
            }
        }

        if (liOnlineReward.Count > 0)
        {
            m_bCreated = true;
        }

        // Runs right after building so the claimed marks and the Get button match the current
        // flags.
        UpdateAlGet();
    }

    /// <summary>
    /// Re-reads dwOnlineRewardFlag, marks each row whose bit at its ItemID is 0 as claimed, and
    /// returns whether any row still reports CanGet. The same result also sets the Get button and
    /// the online button.
    /// </summary>
    public bool UpdateAlGet()
    {
        CMD_Game.CMD_GR_LogonSuccess myLogonSuccess = FishGameCfg.RoomLogonSuccess;
        uint uFlag = myLogonSuccess.dwOnlineRewardFlag;
        bool bHasRewardWaitGet = false;
        foreach (var item in m_liUIGameItemOnline)
        {
            int nItemID = item.ItemID;
            if (((uFlag >> nItemID) & 1) == 0)
            {
                item.SetAlreadyGot();
            }
            if(item.CanGet == true)
            {
                bHasRewardWaitGet = true;
            }
        }

        foreach (var item in m_liUIGameItemFixedOnline)
        {
            int nItemID = item.ItemID;
            if (((uFlag >> nItemID) & 1) == 0)
            {
                item.SetAlreadyGot();
            }

            if(item.CanGet == true)
            {
                bHasRewardWaitGet = true;
            }
        }

        SetHasRewardWaitGet(bHasRewardWaitGet);
        return bHasRewardWaitGet;
    }

    /// <summary>
    /// True if any row in either list reports CanGet; each break leaves only its own loop.
    /// </summary>
    private bool FindIfCanGet()
    {
        bool bCan = false;
        for (int i = 0; i < m_liUIGameItemOnline.Count; i++)
        {
            if (m_liUIGameItemOnline[i].CanGet)
            {
                bCan = true;
                break;
            }
        }

        for (int i = 0; i < m_liUIGameItemFixedOnline.Count; i++)
        {
            if (m_liUIGameItemFixedOnline[i].CanGet)
            {
                bCan = true;
                break;
            }
        }

        return bCan;
    }

    /// <summary>
    /// Clones a template under the template's own parent, resets its scale to 1 and its local z to
    /// 0, and activates the clone.
    /// </summary>
    private GameObject CreateAnModel(GameObject goModel)
    {
        GameObject goItem = GameObject.Instantiate(goModel);
        goItem.transform.SetParent(goModel.transform.parent);
        goItem.transform.localScale = Vector3.one;
        Vector3 v3Pos = goItem.transform.localPosition;
        v3Pos.z = 0;
        goItem.transform.localPosition = v3Pos;

        goItem.SetActive(true);

        return goItem;
    }

    /// <summary>
    /// Ignores its arguments and rescans all rows, because one row's change cannot tell whether
    /// other rows are still claimable.
    /// </summary>
    private void OnCanGetRewardCallBack(int nItemID, bool bCan)
    {
        SetHasRewardWaitGet(FindIfCanGet());
    }

    /// <summary>
    /// Shows either the Get button or the no-reward image, never both, and passes the same flag as
    /// the second argument to UIGamePanelBtns.ShowBtnOnline.
    /// </summary>
    private void SetHasRewardWaitGet(bool bHas)
    {
        if (bHas)
        {
            m_btnGet.gameObject.SetActive(true);
            m_goImgNoGet.SetActive(false);
            UIGamePanelBtns.instance.ShowBtnOnline(true, true);
        }
        else
        {
            m_btnGet.gameObject.SetActive(false);
            m_goImgNoGet.SetActive(true);
            UIGamePanelBtns.instance.ShowBtnOnline(true, false);
        }
    }

    /// <summary>
    /// Values compared with tagOnlineRewardInfo.wType in Set; any other value produces no row.
    /// </summary>
    private enum EmRewardType
    {
        TIMEDONE = 0,
        FIXEDTIME = 1,
    }
}
