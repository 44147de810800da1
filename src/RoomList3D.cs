/*
 * Shows the pooled 3D islands as a room list and turns mouse clicks on them into room selection
 * and entry. Start places the shared island root, then Init activates islands 1 to 4 after a short
 * wait and registers their Room3DBase under keys where key + 1 is the island ID. Update filters
 * clicks through a cooldown and a UI raycast, then a physics raycast picks an island. The first
 * click selects the island and shows its info; a second click on a selected island calls RoomIn.
 * RoomIn picks a server for the island's tier, checks load, bullet level and gold, and then
 * connects behind a blocking panel. QuickLogon runs the same checks silently, from the highest
 * tier down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class RoomList3D : MonoBehaviour
{
    /// <summary>
    /// Awake sets this with no duplicate check, so the instance that woke most recently is the one
    /// reachable here.
    /// </summary>
    public static RoomList3D instance;


    /// <summary>
    /// Only this transform's position is used: Start moves the shared island root there.
    /// </summary>
    public Transform m_trRoomFather;
    string m_sNameEffect = "PlazaIslandEffect";
    string m_sNameOceaAddObj = "PlazaIslandOceaAddObj";
    /// <summary>
    /// Keys are list indexes, so key 0 holds island 1. ClickRoom and PlayRoomAni match an island by
    /// comparing key + 1 with its ID.
    /// </summary>
    Dictionary<int, Room3DBase> m_liRoomBase = new Dictionary<int, Room3DBase>();

    /// <summary>
    /// A click that comes less than this many seconds after the last accepted click is ignored.
    /// </summary>
    float m_fClickCD = 0.2f;
    float m_fLastClickTime = 0;
    float m_fAutoHideTime = 5f;

    List<int> m_liRooms = new List<int>();


    /// <summary>
    /// Both are reused on every click; the list is cleared before RaycastAll fills it again.
    /// </summary>
    List<RaycastResult> m_liRaycastResult = new List<RaycastResult>();
    //当前点击坐标的事件数据
    PointerEventData m_pedEventDataCurPos = new PointerEventData(EventSystem.current);
    Transform m_trRealRoomFather;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The island IDs added here are the ones Init fetches from the pool, in order.
        m_trRealRoomFather = TempPool3DIsland.instance.GetRoomListFather();
        TempPool3DIsland.instance.ShowTemp3DIsland(m_trRoomFather.position);
        m_liRooms.Add(1);
        m_liRooms.Add(2);
        m_liRooms.Add(3);
        m_liRooms.Add(4);
        StartCoroutine(Init());
    }
    IEnumerator Init()
    {
        // Islands are registered only after this 0.1 s delay. Until then m_liRoomBase is empty, so
        // clicks match nothing.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < m_liRooms.Count; i++)
        {
            GameObject objRoom = TempPool3DIsland.instance.Get3DIsland(m_liRooms[i]);
            if (objRoom)
            {
                objRoom.SetActive(true);
                // Only islands that exist are added, so a missing island leaves a gap in the
                // keys; callers walk the keys rather than 0..Count-1.
                m_liRoomBase.Add(i, objRoom.GetComponent<Room3DBase>());
            }
        }
        // No key + 1 can equal -999, so this call puts every island in its normal state.
        PlayRoomAni(-999);
        // Both objects are looked up by prefab name and placed at this object's origin. CreateObj
        // skips a missing prefab and returns null.
        CreateObj(m_sNameEffect, transform);
        CreateObj(m_sNameOceaAddObj, transform);
    }

    GameObject CreateObj(string sName, Transform trParent)
    {
        GameObject objPrefab = AssetsLoadCtr.GetPrefab(sName);
        if (objPrefab)
        {
            GameObject obj = Instantiate(objPrefab);
            obj.name = sName;
            obj.transform.SetParent(trParent);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            return obj;
        }
        return null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Example: a click at 1.00 s is accepted and one at 1.15 s is ignored (0.15 < 0.2). A
            // click at 1.25 s is accepted. Only accepted clicks move m_fLastClickTime.
            if (Time.time - m_fLastClickTime < m_fClickCD)
            {
                //视为无效点击
                return;
            }
            m_fLastClickTime = Time.time;
            m_pedEventDataCurPos.position = Input.mousePosition;
            m_liRaycastResult.Clear();
            EventSystem.current.RaycastAll(m_pedEventDataCurPos, m_liRaycastResult);
            // The scene is raycast only when no UI element lies under the pointer. A click that
            // lands on any UI element deselects the islands instead.
            if (m_liRaycastResult.Count == 0)
            {
                //没有点到UI
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // The Room3DItemID must sit on the same object as the collider that was hit;
                    // parents are not searched.
                    Room3DItemID RoomItemID = hit.transform.gameObject.GetComponent<Room3DItemID>();
                    if (RoomItemID)
                    {
                        ClickRoom(RoomItemID.m_nID);
                    }
                }
            }
            else {
                RecoverToNormal();
            }
        }
    }

    /// <summary>
    /// Clicking an unselected island selects it and shows its info. Clicking it again while
    /// ChooseState is true tries to enter the room. Every other registered island is reset to
    /// normal on the same pass.
    /// </summary>
    void ClickRoom(int nRoomID)
    {
        foreach (int i in m_liRoomBase.Keys)
        {
            if (i + 1 == nRoomID)
            {
                if (m_liRoomBase[i].ChooseState)
                {
                    DataeyeStatistic.Record("大厅-房间-进入-" + nRoomID);
                    m_liRoomBase[i].OnChoose();
                    RoomIn(nRoomID, true);
                }
                else {
                    DataeyeStatistic.Record("大厅-房间-选中-" + nRoomID);
                    m_liRoomBase[i].OnChoose();
                    ShowRoomMsg(nRoomID);
                }
            }
            else {
                m_liRoomBase[i].OnNormal();
            }
        }
    }

    /// <summary>
    /// HideMsg runs once for each island that was selected, so nothing is hidden when no island is
    /// selected.
    /// </summary>
    void RecoverToNormal()
    {
        foreach (int i in m_liRoomBase.Keys)
        {
            if (m_liRoomBase[i].ChooseState)
            {
                m_liRoomBase[i].OnNormal();
                UIPanelRoomMsg.instance.HideMsg();
            }
        }
    }
    /// <summary>
    /// IDs outside 1 to 4 fall back to Pao_1. For example, ID 0 or 5 searches the lowest tier.
    /// </summary>
    RoomSearch.EnMinPao IslandIDToPaoRate(int nId)
    {
        RoomSearch.EnMinPao enMinPao = RoomSearch.EnMinPao.Pao_1;
        switch (nId)
        {
            case 1:
                enMinPao = RoomSearch.EnMinPao.Pao_1;
                break;
            case 2:
                enMinPao = RoomSearch.EnMinPao.Pao_30;
                break;
            case 3:
                enMinPao = RoomSearch.EnMinPao.Pao_200;
                break;
            case 4:
                enMinPao = RoomSearch.EnMinPao.Pao_500;
                break;
            default: break;
        }
        return enMinPao;
    }
    /// <summary>
    /// This is the inverse of IslandIDToPaoRate; any tier not listed maps to 0.
    /// </summary>
    int PaoRateToIslandID(RoomSearch.EnMinPao enMinPao)
    {
        switch (enMinPao)
        {
            case RoomSearch.EnMinPao.Pao_1:
                return 1;
            case RoomSearch.EnMinPao.Pao_30:
                return 2;
            case RoomSearch.EnMinPao.Pao_200:
                return 3;
            case RoomSearch.EnMinPao.Pao_500:
                return 4;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Returns true only when a connection coroutine has started. bShowTip false, as QuickLogon
    /// passes, makes every rejection silent. The island ID is stored before any check, so it is
    /// stored even when entry fails.
    /// </summary>
    bool RoomIn(int nId, bool bShowTip)
    {
        DataStorage.RoomInIslandID = nId;
        List<GlobalDef.TagGameServer> listRooms = RoomSearch.GetRoom(IslandIDToPaoRate(nId));
        if (listRooms.Count == 0)
        {
            if (bShowTip)
            {
                UIPlaza.instance.ShowTip("本房间正在维护中，请稍后再试！");
            }
            return false; ;
        }
        List<GlobalDef.TagGameServer> listRoomCanInto = new List<GlobalDef.TagGameServer>();
        // First pass: take the first server at or under 70% of its maximum connections. With a
        // maximum of 100, 70 online qualifies and 71 does not. The break keeps at most one
        // candidate.
        for (int i = 0; i < listRooms.Count; i++)
        {
            if (listRooms[i].dwOnLineCount <= listRooms[i].wMaxConnect * 0.7f)
            {
                listRoomCanInto.Add(listRooms[i]);
                break;
            }
        }
        if (listRoomCanInto.Count == 0)
        {
            // Fallback: take the first server that is not over its full capacity.
            for (int i = 0; i < listRooms.Count; i++)
            {
                if (listRooms[i].dwOnLineCount <= listRooms[i].wMaxConnect)
                {
                    listRoomCanInto.Add(listRooms[i]);
                    break;
                }
            }
        }
        if (listRoomCanInto.Count == 0)
        {
            if (bShowTip)
            {
                UIPlaza.instance.ShowTip("本房间人数已满，请换个房间或稍后再试！");
            }
            return false;
        }
        // The list holds exactly one server at this point, so Random.Range(0, 1) returns index 0.
        GlobalDef.TagGameServer RoomServer = listRoomCanInto[Random.Range(0, listRoomCanInto.Count)];
        long lGold = GlobalUnits.s_gUserData.lGameGold;
        // A bullet value below the server's lMatchDraw opens the unlock panel, with the required
        // value, the current value and the server ID.
        if (DataStorage.FishParamResult.nBulletValue < RoomServer.lMatchDraw)
        {
            if (bShowTip)
            {
                UIPanelQuickUnlock.instance.Set(RoomServer.lMatchDraw, DataStorage.FishParamResult.nBulletValue,
                    RoomServer.wServerID).Show();
            }
            return false;
        }
        // A server whose lMatchDraw is 1 turns away players whose bullet value is at least
        // lMatchDraw2 and whose gold exceeds lMatchDraw3. Such servers skip the lLessScore gold
        // minimum that every other server applies.
        if (RoomServer.lMatchDraw == 1)
        {
            if (DataStorage.FishParamResult.nBulletValue >= RoomServer.lMatchDraw2 &&
                lGold > RoomServer.lMatchDraw3)
            {
                if (bShowTip)
                {
                    UIPlaza.instance.ShowTip("您的炮台等级大于XXX，试试其他房间吧！".Replace("XXX", RoomServer.lMatchDraw2.ToString()));
                }
                return false;
            }
        }
        else if (lGold < RoomServer.lLessScore)
        {
            if (bShowTip)
            {
                long lMinGold = RoomServer.lLessScore;
                string sMinGold = lMinGold.ToString();
                // Integer division rounds down: 50000 shows as "5万" and 15000 as "1万". 10000
                // itself stays "10000".
                if (lMinGold > 10000) sMinGold = lMinGold / 10000 + "万";
                UIPublicPanelTipMore.instance.ShowWithBts("进入此房间至少需要XXX鱼币，您的鱼币不足，是否立即获得？"
                    .Replace("XXX", sMinGold), UIPublicPanelTipMore.EnBtnType.HuoDe
                , UIPublicPanelTipMore.EnBtnType.BuL, (bFlag) => {
                    // The shop opens on its gold-buying tab only when the dialog's callback
                    // reports true.
                    if (bFlag)
                    {
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, true);
                    }
                }, true);
            }
            return false;
        }
        StartCoroutine(StartConnectRoom(RoomServer));
        return true;
    }

    /// <summary>
    /// The blocking panel is shown first, and the connection starts 0.2 s later.
    /// </summary>
    IEnumerator StartConnectRoom(GlobalDef.TagGameServer RoomServer)
    {
        UIPublicPanelKeepOut.instance.Show();
        yield return new WaitForSeconds(0.2f);
        RoomConnectCtr.instance.Connect(RoomServer);
    }

    public void ShowRoomMsg(int nId)
    {
        // The limits shown come from the first server returned for the island's tier.
        List<GlobalDef.TagGameServer> listRooms = RoomSearch.GetRoom(IslandIDToPaoRate(nId));
        if (listRooms.Count == 0)
        {
            UIPlaza.instance.ShowTip("本房间正在维护中，请稍后再试！");
            return;
        }
        UIPanelRoomMsg.instance.ShowMsg(nId, listRooms[0].lMatchDraw, listRooms[0].lMatchDraw2,
        listRooms[0].lLessScore,
        listRooms[0].lMaxScore);
    }

    /// <summary>
    /// Tries islands 4, 3, 2 and 1 in that order with tips suppressed. The first successful entry
    /// is highlighted; if all four fail, a small message is posted.
    /// </summary>
    public void QuickLogon()
    {
        List<int> listIslands = new List<int>();
        listIslands.Add(4);
        listIslands.Add(3);
        listIslands.Add(2);
        listIslands.Add(1);

        for (int i = 0; i < listIslands.Count; i++)
        {
            if (RoomIn(listIslands[i], false))
            {
                PlayRoomAni(listIslands[i]);
                return;
            }
        }
        UIPublicSmallTip.instance.AddMsg("没有找到合适的房间，请稍后再试！");
    }

    void PlayRoomAni(int nId)
    {
        foreach (int i in m_liRoomBase.Keys)
        {
            if (i + 1 == nId)
            {
                m_liRoomBase[i].OnChoose();
            }
            else
            {
                m_liRoomBase[i].OnNormal();
            }
        }
    }

    /// <summary>
    /// Only the registrations are dropped; the island objects stay in the pool. Unity's overloaded
    /// bool check skips hiding when the pool object has already been destroyed.
    /// </summary>
    void OnDisable()
    {
        m_liRoomBase.Clear();
        if (TempPool3DIsland.instance) TempPool3DIsland.instance.HideTemp3DIsland();
    }
}
