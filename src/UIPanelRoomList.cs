/*
 * Drives the lobby's room list, where the room slots are pre-placed children of a scroll view
 * named by server ID. UpdateRoomList turns the slots whose IDs match game servers from the server
 * list into UIItemRoom entries. Update does its own click detection with UI raycasts instead of
 * buttons: a press and release over a room, within a few pixels and outside a short cooldown,
 * count as a click. A click, or QuickLogon's pick, runs the RoomIn coroutine, which checks cannon
 * value and gold against the room's limits before handing the server to RoomConnectCtr. m_dtyRoom
 * and m_dtyItemRoom share server-ID keys and are rebuilt together.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using RENLADOR;

public class UIPanelRoomList : MonoBehaviour
{
    private const string TAG = "UIPanelRoomList-> ";

    public static UIPanelRoomList instance;
    /// <summary>有左右箭头的一个scrollrect</summary>
    private ScrollRect m_ScrollRect;
    /// <summary>房间的预制</summary>
    private GameObject m_goRoomItemModel;

    /// <summary>
    /// Slot objects from the scroll content, keyed by the number in each child's name; filled once
    /// in Awake.
    /// </summary>
    private Dictionary<ushort, GameObject> m_dtyRoomItems = new Dictionary<ushort, GameObject>();
    private Transform m_trSelfPanel;

    private RectTransform rtrSRContent;
    private FocusScrollViewHelp m_FSVH;

    private int m_iItemID;

    private bool m_bActiveButton = true;     //游戏中暂时启用右边的房间选择面板

    /// <summary>
    /// Room scripts keyed by server ID; after a rebuild they have the same keys as m_dtyRoom.
    /// </summary>
    private ArrangeDictionary<int, UIItemRoom> m_dtyItemRoom = new ArrangeDictionary<int, UIItemRoom>();

    //记录点击的位置，和抬起的位置，如果在一定范围内才算点击
    private List<RaycastResult> m_liRaycastResult = new List<RaycastResult>();     //射线检测结果缓存
    private PointerEventData m_pedEventDataCurPos = new PointerEventData(EventSystem.current);        //检测位置
    private Vector3 m_fInitMouseDownPos = new Vector3(-100.0f, -100.0f, 0.0f);
    private Vector3 m_fInitMouseUpPos = new Vector3(-100.0f, -200.0f, 0.0f);
    private Vector3 m_fMouseDownPoint = Vector3.zero;
    private Vector3 m_fMouseUpPoint = Vector3.zero;
    /// <summary>
    /// Press and release must differ by at most this many pixels on each axis to count as a click.
    /// </summary>
    private float m_fAllowPix = 5.0f;             //允许的偏差
    private float m_fLastClickTime = 0.0f;
    /// <summary>
    /// Minimum seconds between two accepted room clicks.
    /// </summary>
    private float m_fClickCDTime = 0.5f;
    /// <summary>
    /// Server data for each shown room, keyed by server ID; RoomIn and QuickLogon read the entry
    /// limits from it.
    /// </summary>
    private ArrangeDictionary<int, GlobalDef.TagGameServer> m_dtyRoom = new ArrangeDictionary<int, GlobalDef.TagGameServer>();
    /// <summary>房间列表用来有这个种鱼类型来显示</summary>
    private ArrangeDictionary<int, GameObject> m_dtyFishModel = new ArrangeDictionary<int, GameObject>();

    /// <summary>
    /// Server ID left out of the room list in both passes of UpdateRoomList.
    /// </summary>
    private ushort m_sAppStoreVersionRoom = 8901;

    void Awake()
    {
        // Only the first instance initialises; a later one returns at once and leaves the static
        // reference alone.
        if (instance != null) { return; }
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelRoomList");
        m_trSelfPanel.gameObject.SetActive(false);

        m_ScrollRect = m_trSelfPanel.FindChild("ScrollView").GetComponent<ScrollRect>();
        foreach (Transform child in m_ScrollRect.content)
        {
            // A child whose name is not a number fails ushort.Parse and is skipped; a repeated
            // name throws from Add and is skipped too, so the first slot with that ID is kept.
            try
            {
                m_dtyRoomItems.Add(ushort.Parse(child.name), child.gameObject);
                child.gameObject.SetActive(false);
            }
            catch (Exception) { }
        }
        rtrSRContent = m_ScrollRect.content;
        m_FSVH = m_ScrollRect.GetComponent<FocusScrollViewHelp>();

        m_dtyFishModel = new ArrangeDictionary<int, GameObject>();
    }
    void Start()
    {
    }

    void Update()
    {
        //鼠标
        if (Input.GetMouseButtonDown(0))
        {
            int nMouseHitServerID = MouseHitRoom();
            if (nMouseHitServerID >= 0)
            {
                // Only a press that lands on a room records its position; any other press resets
                // the stored points.
                m_fMouseDownPoint = Input.mousePosition;
            }
            else
            {
                ResetMouseDownAnUpPos();
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release within m_fClickCDTime of the last accepted click is ignored entirely.
            if (Time.time - m_fLastClickTime < m_fClickCDTime) { return; }

            m_fMouseUpPoint = Input.mousePosition;
            // Example with the 5 pixel allowance: a press at (100, 200) and a release at (103,
            // 196) counts, but a release at (106, 200) does not. The room is looked up again under
            // the release point, and that room is the one clicked.
            if (InRange(m_fMouseUpPoint.x, m_fMouseDownPoint.x, m_fAllowPix) && InRange(m_fMouseUpPoint.y, m_fMouseDownPoint.y, m_fAllowPix))
            {
                int nMouseHitServerID = MouseHitRoom();
                if (nMouseHitServerID >= 0)
                {
                    m_fLastClickTime = Time.time;
                    RoomItemClick(nMouseHitServerID);
                }
                else
                {
                    ResetMouseDownAnUpPos();
                }
            }
        }
    }

    /// <summary>
    /// 按钮的点击回调
    /// </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (!m_bActiveButton) { return; }
    }

    /// <summary>
    /// 检测左右箭头是否显示
    /// </summary>
    void CheckLeftRightButtonShow()
    {
        int nCount = 0;
        for (int i = 0; i < rtrSRContent.childCount; i++)
        {
            if (rtrSRContent.GetChild(i).gameObject.activeSelf)
            {
                nCount++;
            }
        }
        if (nCount > 1)
        {
            ShowLeftRightButton(false);
        }
        else
        {
            ShowLeftRightButton(false);
        }
    }

    /// <summary>
    /// 显示左右按钮
    /// </summary>
    /// <param name="bShow"></param>
    void ShowLeftRightButton(bool bShow)
    {
    }

    /// <summary>
    /// 创建一个房间，用房间预制创建一个房间，并返回
    /// </summary>
    private GameObject CreateRoomItemModel()
    {
        // The clone sits beside the template at unit scale, with its local z set to 0.
        GameObject goItem = GameObject.Instantiate(m_goRoomItemModel);
        goItem.transform.SetParent(m_goRoomItemModel.transform.parent);
        goItem.transform.localScale = Vector3.one;
        Vector3 localPosition = goItem.transform.localPosition;
        localPosition.z = 0.0f;
        goItem.transform.localPosition = localPosition;
        goItem.SetActive(true);

        return goItem;
    }

    /// <summary>
    /// 查找房间预制中对应的房间
    /// </summary>
    private GameObject GetRoomItem(ushort uRoomID)
    {
        // Activates the slot as a side effect, so a caller that gets a slot has it shown; an
        // unknown ID returns null.
        if (m_dtyRoomItems.ContainsKey(uRoomID))
        {
            m_dtyRoomItems[uRoomID].SetActive(true);
            return m_dtyRoomItems[uRoomID];
        }
        return null;
    }

    /// <summary>
    /// 点击某个房间的回调
    /// </summary>
    private void RoomItemClick(int nServerID)
    {
        // Lets the room item react to the click first; entry starts even with no item, and RoomIn
        // does nothing for an ID not in m_dtyRoom.
        if (m_dtyItemRoom.ContainsKey(nServerID))
        {
            m_dtyItemRoom[nServerID].OnClick();
        }
        StartCoroutine(RoomIn(nServerID));
    }

    /// <summary>
    /// 检测在房间区域的鼠标，如果鼠标再房间上，则返回房间的ID
    /// </summary>
    private int MouseHitRoom()
    {
        //鼠标当前坐标
        m_pedEventDataCurPos.position = Input.mousePosition;
        //重新计算射线检测结果
        m_liRaycastResult.Clear();
        // Only the topmost raycast hit is examined, so a room covered by another UI element is not
        // hit. The room ID comes from the object's name, which must be numeric; a bad name is
        // logged and -1 is returned.
        EventSystem.current.RaycastAll(m_pedEventDataCurPos, m_liRaycastResult);
        if (m_liRaycastResult.Count > 0)
        {
            GameObject go = m_liRaycastResult[0].gameObject;
            if (go.CompareTag("PlazaUIRoomItem"))
            {
                try
                {
                    return int.Parse(go.name);
                }
                catch (Exception err)
                {
                    Debug.LogError(TAG + "CheckMouseInput：" + go.name + ",,," + err);
                }

            }
        }

        return -1;
    }

    /// <summary>
    /// 看一个数在不在这个范围内
    /// </summary>
    private bool InRange(float fX1, float fX2, float fRange)
    {
        // Inclusive: a difference equal to the range still counts as inside.
        if (Mathf.Abs(fX1 - fX2) > fRange)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 进入某个房间
    /// </summary>
    IEnumerator RoomIn(int nRoomID)
    {
        if (m_dtyRoom.ContainsKey(nRoomID))
        {
            // A blocking overlay covers the 0.2 second wait; it is hidden on every refusal but
            // left up when connecting.
            UIPublicPanelKeepOut.instance.Show();

            yield return new WaitForSeconds(0.2f);

            // Entry rules: a cannon value below lMatchDraw opens the unlock panel with the
            // required value, the current value and the server ID. A room whose lMatchDraw is 1
            // turns away players at or above lMatchDraw2 who also hold more than lMatchDraw3 gold;
            // any other room requires at least lLessScore gold.
            GlobalDef.TagGameServer info = m_dtyRoom[nRoomID];
            long lGold2 = GlobalUnits.s_gUserData.lGameGold;

            //新的进入room的条件 如果是 1级room炮倍数处理
            if (DataStorage.FishParamResult.nBulletValue < info.lMatchDraw)
            {
                UIPublicPanelKeepOut.instance.Hide(true);
                UIPanelQuickUnlock.instance.Set(info.lMatchDraw, DataStorage.FishParamResult.nBulletValue, info.wServerID).Show();
            }
            else
            {
                if (info.lMatchDraw == 1)
                {
                    // Example: with lMatchDraw2 at 100 and lMatchDraw3 at 5000, cannon 150 with
                    // 6000 gold is refused, while cannon 150 with 4000 gold may enter.
                    if (DataStorage.FishParamResult.nBulletValue >= info.lMatchDraw2 && lGold2 > info.lMatchDraw3)
                    {
                        UIPublicPanelKeepOut.instance.Hide(true);
                        UIPlaza.instance.ShowTip("您的炮台等级大于XXX，试试其他房间吧！".Replace("XXX", info.lMatchDraw2.ToString()));
                        yield break;
                    }
                }
                else//不是新手之家里的处理
                {
                    if (lGold2 < info.lLessScore)
                    {
                        UIPublicPanelKeepOut.instance.Hide(true);
                        UIPlaza.instance.ShowTip("亲爱的用户，进入本房间至少需要XXX鱼币，您的鱼币不够，不能进入游戏！".Replace("XXX", info.lLessScore.ToString()));
                        yield break;
                    }
                }

                // Reached only when every check above passed.
                RoomConnectCtr.instance.Connect(info);
            }

        }
    }

    /// <summary>
    /// 重新初始化点击位置
    /// </summary>
    private void ResetMouseDownAnUpPos()
    {
        m_fMouseDownPoint = Vector3.zero;
        m_fMouseUpPoint = m_fInitMouseUpPos;
    }

    public void QuickLogon()
    {
        List<GlobalDef.TagGameServer> liRank = new List<GlobalDef.TagGameServer>();

        int nBulletValue = DataStorage.FishParamResult.nBulletValue;
        long lGameGold = GlobalUnits.s_gUserData.lGameGold;

        // Walks the rooms from the last stored to the first and enters the first one that passes
        // the same rules as RoomIn; RoomIn repeats the checks after its wait.
        for (int i = (m_dtyRoom.Values.Count - 1); i >= 0; i--)
        {
            GlobalDef.TagGameServer info = m_dtyRoom.Values[i];
            if (nBulletValue < info.lMatchDraw) { continue; }
            if (info.lMatchDraw == 1)
            {
                if (DataStorage.FishParamResult.nBulletValue >= info.lMatchDraw2 && lGameGold > info.lMatchDraw3) { continue; }
            }
            else
            {
                if (lGameGold < info.lLessScore) { continue; }
            }

            StartCoroutine(RoomIn(m_dtyRoom.Values[i].wServerID));
            return;
        }

        // Shown when no room qualified, including when no rooms are stored.
        UIPublicSmallTip.instance.AddMsg("没有找到合适的房间，请稍后再试！", 0);
    }

    public void UpdateLockState()
    {
        // Goes by position through the key list and skips null entries.
        for (int i = 0; i < m_dtyItemRoom.Count; i++)
        {
            UIItemRoom item = m_dtyItemRoom[m_dtyItemRoom.Keys[i]];
            if (item != null)
            {
                item.UpdateLockState();
            }
        }
    }

    /// <summary>
    /// 更新房间信息
    /// </summary>
    /// <param name="bForceRefresh"></param>
    public void UpdateRoomList(bool bForceRefresh)
    {
        Debug.Log("UpdateRoomList:" + bForceRefresh);
        ArrangeDictionary<ushort, ListServer> serverList = GlobalUnits.Instance().GetSeverListManager().GetGameServer();
        bool bRefreshList = false;
        // First pass: only servers of kind 688, other than m_sAppStoreVersionRoom, are considered.
        // A new server that already has a UIItemRoom is only re-labelled, while one without it
        // forces a full rebuild and stops the scan. bForceRefresh is only logged. Example: on the
        // first call both dictionaries are empty, so the first qualifying server triggers the
        // rebuild; a later call with the same servers finds them all in m_dtyRoom and changes
        // nothing.
        foreach (ushort key in serverList.Keys)
        {
            if (serverList[key].m_GameServer.wKindID == 688 && serverList[key].m_GameServer.wServerID != m_sAppStoreVersionRoom)
            {
                GlobalDef.TagGameServer server = serverList[key].m_GameServer;
                if (!m_dtyRoom.ContainsKey(server.wServerID))
                {
                    Debug.Log("UIPanelRoomList-> 需要更新房间列表，新增：" + server.wServerID);
                    if (!m_dtyItemRoom.ContainsKey(server.wServerID)) { bRefreshList = true; break; }
                    m_dtyItemRoom[server.wServerID].Set(server.wServerID, null, DataConvert.ByteToString(server.szServerName, true), (int)server.lMatchDraw, null);
                }
            }
        }

        if (bRefreshList)
        {
            // Destroys only the UIItemRoom component and hides its object; the slot object itself
            // stays in m_dtyRoomItems, so GetRoomItem can show and reuse it.
            foreach (UIItemRoom item in m_dtyItemRoom.Values)
            {
                if (item != null && item.gameObject)
                {
                    Debug.Log("更新房间列表");
                    item.gameObject.SetActive(false);
                    GameObject.Destroy(item);
                }
            }
            m_dtyItemRoom.Clear();
            m_dtyRoom.Clear();
            foreach (ushort key in serverList.Keys)
            {
                if (serverList[key].m_GameServer.wKindID == 688 && serverList[key].m_GameServer.wServerID != m_sAppStoreVersionRoom)
                {
                    GlobalDef.TagGameServer server = serverList[key].m_GameServer;
                    if (!m_dtyRoom.ContainsKey(server.wServerID))
                    {
                        // A server without a matching named slot in the scroll content is left out
                        // of both dictionaries.
                        GameObject goRoom = GetRoomItem(server.wServerID);
                        if (goRoom == null) { continue; }
                        m_dtyRoom.Add(server.wServerID, server);

                        // The slot gets a room script filled with the server ID, the name
                        // converted from its byte field by DataConvert, and lMatchDraw as an int.
                        UIItemRoom script = goRoom.AddAnyComponent<UIItemRoom>();
                        script.Set(server.wServerID, null, DataConvert.ByteToString(server.szServerName, true), (int)server.lMatchDraw, null);

                        m_dtyItemRoom.Add(server.wServerID, script);
                    }
                }
            }

            // With three or more rooms, the focus helper is asked to move to the next item.
            if (m_dtyRoom.Count >= 3)
            {
                m_FSVH.MoveToNext(true);
            }
        }
    }
}
