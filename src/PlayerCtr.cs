/*
 * Runs one seat at a fish-shooting table. It holds that seat's gold, diamonds, cannon type, cannon
 * model and VIP plus level, and it drives the seat's weapon, bullets and info panel. For the local
 * chair, Update aims the weapon at the cursor or at a locked fish, enforces the fire interval and
 * calls OpenFire, which spawns a bullet with a negative local ID and reports its angle and target
 * to GameLogic. Bullets reported back by the server enter through OpenFire(Bullet), which deducts
 * the cost and either hands over the local bullet or spawns a clone for another seat.
 * UpdateUIInfo, UpdatePlayerInfo and UpdateRoleInfo fill or clear the seat and rely on the child
 * panels that Awake locates. Lock fire, power bullets, speed-up and buffs are timed and switched
 * off by coroutines or Invoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using static KEYS;

/// <summary>
/// 玩家类
/// </summary>
public class PlayerCtr : MonoBehaviour
{
    private const string TAG = "PlayerCtr-> ";

    /// <summary> /// 玩家的椅子的编号
    /// 
    /// </summary>
    public ChairID ChairId;

    /// <summary> /// 是否在下（0）或在上（1）
    /// 
    /// </summary>
    public int m_iUpOrDown;

    /// <summary> /// 大炮父节点 
    /// 
    /// </summary>
    private Transform m_trWeaponFather; 

    /// <summary> /// 当前大炮
    /// 
    /// </summary>
    private GameObject m_goCurWapon;
    private RectTransform m_rtWepon;
    private Transform trPanelWepon;
    /// <summary>
    /// Set by SetCannonModel; until then Update does not aim the weapon at the cursor.
    /// </summary>
    private bool m_bstart;

    /// <summary> /// 月卡父节点
    /// 
    /// </summary>
    private Transform m_trYuekaFather;

    /// <summary> /// 月卡图标
    /// 
    /// </summary>
    private GameObject m_goYueka;

    /// <summary> /// 鱼clone摄像机
    /// 
    /// </summary>
    public Camera m_cameraFishClone;

    /// <summary> /// 大炮子弹们
    /// 
    /// </summary>
    public GameObject[] goBullet;

    /// <summary> /// 超级大炮使用的子弹
    /// 
    /// </summary>
    public GameObject m_goPowerBullet;

    /// <summary> /// 当前使用的子弹
    /// 
    /// </summary>
    private GameObject currentGoBullet;

    private Transform m_trPanelPlayerInfoSelf;
    private Transform m_trPanelPlayerInfoOther;
    private UIGamePanelPlayerInfoSelf m_UIPlayerInfoSelf;
    private UIGamePanelPlayerInfoOther m_UIPlayerInfoOther;
    private UIGamePanelPlayerInfoBase m_UIPlayerInfoBase;

    /// <summary> /// 能量炮对象
    /// 
    /// </summary>
    public GameObject energyobj;
    /// <summary>
    /// Single reused instance of energyobj, created on the first BoomEnergyObj and hidden by
    /// HideEnergyObj rather than destroyed.
    /// </summary>
    private GameObject currentenergyobj;

    /// <summary> /// 接收能量炮的坐标点
    /// 
    /// </summary>
    private Transform propsTarPos;

    /// <summary>
    /// Returned by GetOtherPropPos, which falls back to Vector3.zero when this child was not found.
    /// </summary>
    private Transform m_trOtherpropIDTarPos;

    /// <summary> /// 当前大炮
    /// 
    /// </summary>
    private GameObject m_goNowCannonModel;

    /// <summary> /// 可以开炮
    /// 
    /// </summary>
    private bool m_bFireSwitch;

    /// <summary> /// 射击间隔
    /// 
    /// </summary>
    private float m_fFireInterval = 0.3f;

    /// <summary> /// 上次射击时间
    /// 
    /// </summary>
    private float m_fLastFireTime;
    
    /// <summary> /// 上次射击时间
    /// 
    /// </summary>
    private float m_fLastFireTimeAutoProp;

    /// <summary> /// 开启/关闭 连续射击
    /// 
    /// </summary>
    [HideInInspector]
    public bool m_bAutoFire;

    /// <summary> /// 子弹父节点
    /// 
    /// </summary>
    public Transform bulletParent;

    /// <summary> /// 子弹ID
    /// 
    /// </summary>
    [HideInInspector]
    public int m_iBullutID;

    /// <summary> /// 子弹
    /// 
    /// </summary>
    private Transform trBullet;
    
    /// <summary> /// 该玩家的界面
    /// 
    /// </summary>
    private Transform playerUiTransform;
    
    private int flashWait;

    /// <summary> /// 射击目标鱼
    /// 
    /// </summary>
    private Transform m_trTargetFish;

    /// <summary> /// 射击目标鱼
    /// 
    /// </summary>
    private int m_nTargrtFishId = -1; 


    /// <summary> /// 金币数量
    /// 
    /// </summary>
    [HideInInspector]
    public long goldTotal;

    /// <summary> /// 钻石数量
    /// 
    /// </summary>
    [HideInInspector]
    public long m_lDiamond;

    /// <summary> /// 炮弹类型
    /// 
    /// </summary>
    private ushort m_nCannonModelLevel = 0;

    /// <summary> /// 附加炮弹消耗倍率（首冲、VIP）
    /// 
    /// </summary>
    private ushort m_iVipPlusLv;

    /// <summary> /// 大炮类型
    /// 
    /// </summary>
    private ushort m_nCannonType;

    /// <summary> /// 玩家信息
    /// 
    /// </summary>
    public GlobalDef.TagUserData userData;

    /// <summary> /// 玩家信息
    /// 
    /// </summary>
    public CMD_GameScene.Role_Net_Object role;

    /// <summary>
    /// 当前已解锁最大炮台等级值
    /// </summary>
    public int m_nNowUnlockCannonType;

    /// <summary> /// 鼠标
    /// 
    /// </summary>
    private Vector3 mouse;

    // 禁用开炮按钮时间
    private float m_fNoFireTimePix = 55;
    private float m_fNoFireTimePix2 = 115;
    /// <summary>
    /// Seconds without firing before automatic skills are cancelled: ResetAutoPropTime reloads the
    /// countdown with this value and Update subtracts deltaTime from it.
    /// </summary>
    private float m_fNoFireTimePropAutoPix = 15;

    //右上角罚时、停火
    private Button m_btnUp;
    private Button m_btnDown;

    // 动画
    private CannonCtr m_AniCannonctr;

    /// <summary>
    /// Recomputed every frame that lock fire is off; state 2 keeps a held mouse button from firing.
    /// </summary>
    private int mouseState = 0;  //0：射击；1：鼠标移动到界面上；2：鼠标移动到炮台按钮上
    /// <summary>
    /// Reused every frame for EventSystem.RaycastAll so the UI hit test does not allocate a new
    /// list or event data; the list is cleared before each cast.
    /// </summary>
    private List<RaycastResult> m_liRaycastResult = new List<RaycastResult>();
    private PointerEventData m_pedEventDataCurPos = new PointerEventData(EventSystem.current);

    private GameObject m_goRestTip;
    /// <summary>
    /// Tracks whether the rest tip is visible, so repeated ShowRestTip calls only refresh the
    /// timestamp.
    /// </summary>
    private bool m_bRestTipShowed = false;

    //本机开始运行所经过的秒数
    private float m_fRestTipShowTime = 0;
    /// <summary>
    /// Sampled once per frame in Update, for the local chair only; OpenFire and ShowRestTip read
    /// the value from the latest Update.
    /// </summary>
    private float m_fCurTimeSinceStartUp = 0;
    private float restTipAutoHideTime = 2;

    private GameObject m_goColorRing;
    private RectTransform m_rtransColorRingNum;
    private SpriteList m_SLColorRingNum;

    /// <summary>
    /// While true, Update targets fish instead of the cursor and fires continuously; set by
    /// Subs_OpenLockFire and cleared by its timer or by CloseLockFire.
    /// </summary>
    private bool m_bLockFire;
    /// <summary>
    /// While true, currentGoBullet is the power bullet, OpenFire skips SetNetID and spinning, and
    /// UpdateCannonLevel keeps the power bullet after a model swap.
    /// </summary>
    private bool m_bPowerBullet;

    /// <summary>
    /// Scratch values for LookMouse, OpenFire and OpenFire(Bullet), kept as fields so the per-shot
    /// math reuses them.
    /// </summary>
    private Vector3 m_v3LookPos = Vector3.zero;

    private Vector3 m_v3WeponEuler;
    private Vector3 m_v3WeponPos;
    private float m_fAngleRad;
    private float m_fAngleDeg;

    /// <summary> /// 子弹计算
    /// 
    /// </summary>
    private float m_fRealAngle;
    private float m_fFinalAngle;

    private Vector3 m_v3bulletPos = Vector3.zero;
    private float m_fRot;
    private Vector3 m_v3EulerAngle;

    private string m_sKey;

    // 等级间切换锁定
    private int m_iMaxCannontype;
    /// <summary>
    /// Room bounds for cannon type, stored as lock level minus one by SetMaxCannontype and
    /// SetMinCannontype; the two Change methods wrap between them, and OpenFire falls back to them
    /// when gold runs short.
    /// </summary>
    private int m_iMinCannontype;
    /// <summary>
    /// Recomputed in OpenFire, OpenFire(Bullet) and UpdateCannonTypeUI, each with its own formula,
    /// so the value depends on which of them ran last.
    /// </summary>
    private int m_iCost;
    private int m_iVipPlusRate = 1;

    private ChildList m_CLBulletPriceNum;

    private Button m_btnWeapon;

    /// <summary>
    /// Toggled as a pair by ShowHasPlayer: one shows a filled seat, the other an empty one.
    /// </summary>
    private Transform m_trPanelHasPlayer;
    private Transform m_trPanelNoPlayer;

    private GameObject m_goPanelPoChan;
    private Transform m_trColorRingPos;
    private Transform m_trChatEmoticonPos;
    private Transform m_trChatPhrasePos;

    /// <summary>
    /// While true, Update returns at once and ChangeCanonAdd and ChangeCanonLow do nothing; only
    /// ShowPoChan sets or clears it.
    /// </summary>
    private bool m_bPoChan;

    private Transform m_trShineEffectParent;

    private GameObject m_goCurBuff;
    private Transform m_trPropBuffParent;

    /// <summary>
    /// Rebuilt as a new list on every FindWorthiestFish call.
    /// </summary>
    private List<GameObject> m_liFishs;

    /// <summary>
    /// Each position property returns Vector3.zero when its anchor was not found in Awake, so
    /// callers cannot tell a missing anchor from the world origin.
    /// </summary>
    public Vector3 PosPropsTar { get { if (propsTarPos != null) return propsTarPos.position; else return Vector3.zero; } }
    public Vector3 PosColorRing { get { if (m_trColorRingPos != null) return m_trColorRingPos.position; else return Vector3.zero; } }
    public Vector3 PosChatEmoticon { get { if (m_trChatEmoticonPos != null) return m_trChatEmoticonPos.position; else return Vector3.zero; } }
    public Vector3 PosChatPhrase { get { if (m_trChatPhrasePos != null) return m_trChatPhrasePos.position; else return Vector3.zero; } }
    public Vector3 PosCoinTar { get { if (m_UIPlayerInfoBase != null) return m_UIPlayerInfoBase.GetCoinsTargetPos(); else return Vector3.zero; } }
    public Vector3 PosDiamondTar
    {
        get
        {
            Vector3 v3 = Vector3.zero;
            if (m_UIPlayerInfoBase != null)
                v3 = m_UIPlayerInfoBase.GetDiamondTargetPos();

            // A zero diamond target counts as missing and falls back to PosPropsTar, which can
            // itself be zero.
            if (v3 == Vector3.zero)
                v3 = PosPropsTar;

            return v3;
        }
    }



    /// <summary>
    /// Resolves children by fixed paths under PanelHasPlayer. PanelNoPlayer, PanelColorRing with
    /// GoldNum, PanelPoChan, PanelLevel/PanelCost and ButtonWeapon are used without checks, so the
    /// prefab must contain them. The up and down buttons, the two info panels and RestTip are
    /// optional.
    /// </summary>
    void Awake()
    {
        m_trPanelHasPlayer = transform.FindChild("PanelHasPlayer");
        m_trPanelNoPlayer = transform.FindChild("PanelNoPlayer");

        m_trWeaponFather = m_trPanelHasPlayer.FindChild("PanelWeponFather");
        m_trYuekaFather = m_trPanelHasPlayer.FindChild("PanelYueKaFather");

        m_goColorRing = m_trPanelHasPlayer.FindChild("PanelColorRing").gameObject;

        m_trPropBuffParent = m_trPanelHasPlayer.FindChild("WeponBase/PropBuffParent");

        m_goPanelPoChan = m_trPanelHasPlayer.FindChild("PanelPoChan").gameObject;

        m_trPanelPlayerInfoSelf = m_trPanelHasPlayer.FindChild("PanelPlayerInfoSelf");
        m_trPanelPlayerInfoOther = m_trPanelHasPlayer.FindChild("PanelPlayerInfoOther");
        // Both info components are attached here; UpdateUIInfo later picks one as
        // m_UIPlayerInfoBase, which stays null until then, so gold and diamond updates skip the UI
        // before the seat is filled.
        if (m_trPanelPlayerInfoSelf) m_UIPlayerInfoSelf = m_trPanelPlayerInfoSelf.AddAnyComponent<UIGamePanelPlayerInfoSelf>();
        if (m_trPanelPlayerInfoOther) m_UIPlayerInfoOther = m_trPanelPlayerInfoOther.AddAnyComponent<UIGamePanelPlayerInfoOther>();

        Transform panelLevel = m_trPanelHasPlayer.FindChild("PanelLevel");

        m_CLBulletPriceNum = panelLevel.FindChild("PanelCost").gameObject.AddChildListComponent();

        Transform btn = panelLevel.FindChild("ButtonUp");
        if (btn)
        {
            m_btnUp = btn.GetComponent<Button>();
            // Both level buttons feed the GameObject overload of OnClick, which tells them apart
            // by comparing against m_btnUp and m_btnDown.
            CustomEventTrigger.Get(m_btnUp.gameObject, 0.3f).onClick += OnClick;
        }
        btn = panelLevel.FindChild("ButtonDown");
        if (btn)
        {
            m_btnDown = btn.GetComponent<Button>();
            CustomEventTrigger.Get(m_btnDown.gameObject, 0.3f).onClick += OnClick;
        }

        m_bFireSwitch = true;
        propsTarPos = m_trPanelHasPlayer.FindChild("PropsTarPos");

        m_trOtherpropIDTarPos = m_trPanelHasPlayer.FindChild("OtherpropIDTarPos");

        m_trColorRingPos = m_trPanelHasPlayer.FindChild("ColorRingPos");

        m_trChatEmoticonPos = m_trPanelHasPlayer.FindChild("PosChatEmoticon");
        m_trChatPhrasePos = m_trPanelHasPlayer.FindChild("PosChatPhrase");

        Transform tfmRestTip = m_trPanelHasPlayer.FindChild("RestTip");
        if (tfmRestTip)
        {
            m_goRestTip = tfmRestTip.gameObject;
            m_goRestTip.SetActive(false);
        }

        m_nCannonType = 0;
        m_iCost = 1;
        // goBullet needs at least one element here, and SetCannonModel later indexes it by model
        // number, so it needs an entry for every model that can be set.
        currentGoBullet = goBullet[0];

        m_rtransColorRingNum = m_goColorRing.transform.FindChild("GoldNum").GetComponent<RectTransform>();
        m_SLColorRingNum = m_rtransColorRingNum.GetComponent<SpriteList>();
        m_goColorRing.SetActive(false);

        m_bAutoFire = false;

        m_btnWeapon = m_trPanelHasPlayer.FindChild("ButtonWeapon").GetComponent<Button>();
        // The lambda routes to the Button overload, which opens the cannon picker only for the
        // local chair.
        m_btnWeapon.onClick.AddListener(() => OnClick(m_btnWeapon));

        // Seats start empty until UpdateUIInfo or UpdatePlayerInfo shows them.
        ShowHasPlayer(false);
    }

    void Start()
    {
        // Fire timing uses realtimeSinceStartup, so Time.timeScale does not affect the interval
        // check in Update; the auto-skill countdown subtracts deltaTime, so timeScale does affect
        // it.
        m_fLastFireTime = Time.realtimeSinceStartup;
        m_fLastFireTimeAutoProp = Time.realtimeSinceStartup;
    }

    /// <summary> /// 处理加炮、减炮按钮点击
    /// 
    /// </summary>
    private void OnClick(GameObject goBtn)
    {
        if (goBtn == m_btnUp.gameObject)
        {
            ChangeCanonAdd();
            DataeyeStatistic.Record("游戏-主界面-加炮");
        }
        else if (goBtn == m_btnDown.gameObject)
        {
            ChangeCanonLow();
            DataeyeStatistic.Record("游戏-主界面-减炮");
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnWeapon && GameLogic.s_iSelfChairID == (int)ChairId)
        {
            UIGamePanelCannonModel.instance.Show();
            DataeyeStatistic.Record("游戏-主界面-切炮");
        }
    }

    public void ShowHasPlayer(bool bShow)
    {
        // Both panels are always set together, so exactly one of the pair is active.
        m_trPanelHasPlayer.gameObject.SetActive(bShow);
        m_trPanelNoPlayer.gameObject.SetActive(!bShow);
    }

    public void ResetAutoPropTime()
    {
        m_fLastFireTimeAutoProp = m_fNoFireTimePropAutoPix;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPoChan) return;

        // All input, aiming and firing below runs only for the local player's chair; other seats
        // change only through OpenFire(Bullet) and the update calls.
        if (ChairId == (ChairID)GameLogic.s_iSelfChairID)
        {
            m_fCurTimeSinceStartUp = Time.realtimeSinceStartup;

            //道具使用间隔
            m_fLastFireTimeAutoProp -= Time.deltaTime;
            // Example: after ResetAutoPropTime sets 15, about 15 seconds of frames without
            // OpenFire drive the countdown negative; any automatic skills are then cancelled with
            // a notice, and the countdown restarts at 15.
            if (m_fLastFireTimeAutoProp < 0)
            {
                if (UIGamePanelProp.instance.CheckIfHasAutoPlay())
                {
                    UIGamePanelProp.instance.CancelAutoPlayAll();
                    UIPublicSmallTip.instance.AddMsg("由于您较长时间未开炮，已取消自动使用技能");
                }
                ResetAutoPropTime();
            }

            //可开炮判断 
            if (m_fCurTimeSinceStartUp >= m_fLastFireTime + m_fFireInterval)
            {
                m_bFireSwitch = true;
            }

            #region 找目标lockFish赋值    A： m_bLockFire == false  B： m_bLockFire == true
            if (!m_bLockFire)
            {
                mouseState = 0; //0：未选中组件；1：鼠标移动到界面上；2：鼠标移动到炮台按钮上
                m_pedEventDataCurPos.position = Input.mousePosition;
                m_liRaycastResult.Clear();
                EventSystem.current.RaycastAll(m_pedEventDataCurPos, m_liRaycastResult);
                if (m_liRaycastResult.Count > 0)
                {
                    // Only the topmost hit counts: layer 5 is Unity's built-in UI layer, and
                    // layers 12 and 13 are treated the same way.
                    int nLayer = m_liRaycastResult[0].gameObject.layer;
                    if (nLayer == 5 || nLayer == 12 || nLayer == 13)
                    {
                        // With auto fire off, a pointer over these layers becomes state 2, which
                        // blocks click firing below. With auto fire on it becomes state 1, which
                        // only shows the system cursor, because auto fire does not depend on the
                        // click.
                        if (!m_bAutoFire)
                        {
                            mouseState = 2;
                        }
                        else
                        {
                            mouseState = 1;
                        }
                    }
                }


                if (mouseState == 0)
                {
                    // In state 0 the system cursor is hidden and the custom cursor follows the
                    // mouse; UpdateWeponLookAt reads the position back through GetCursorPos.
                    MouseStyle.instance.MouseVisible(false);
                    MouseStyle.instance.UpdateCursorPos(Input.mousePosition);
                }
                else if (mouseState == 1)
                {
                    MouseStyle.instance.MouseVisible(true);
                }
                else if (mouseState == 2)
                {
                    MouseStyle.instance.MouseVisible(true);
                }

                if (m_bstart) 
                {
                    UpdateWeponLookAt();
                }
            }
            else if (m_bLockFire)  //A： m_bLockFire == false  B： m_bLockFire == true
            {
                if (Input.GetMouseButton(0))
                {
                    //如果射击事件在UICamera上，则屏蔽射击
                    m_pedEventDataCurPos.position = Input.mousePosition;
                    m_liRaycastResult.Clear();
                    EventSystem.current.RaycastAll(m_pedEventDataCurPos, m_liRaycastResult);
                    if (m_liRaycastResult.Count > 0)
                    {
                        int nLayer = m_liRaycastResult[0].gameObject.layer;
                        if (nLayer == 5 || nLayer == 12 || nLayer == 13)
                        {
                            // This return leaves Update entirely, so while the button is held over
                            // the UI the frame also skips the firing step below.
                            return;
                        }
                    }


                    // A click picks the fish under the cursor through m_cameraFishClone; a click
                    // on empty water keeps the previous target.
                    Transform currFish = FindSelectFish();
                    if (currFish != null)
                    {
                        m_nTargrtFishId = FindSelectFishID(currFish);
                        if (currFish)
                        {
                            //锁定选中的鱼
                            m_trTargetFish = currFish;
                            LockMouseCtr.instance.OpenFollow(currFish);
                        }
                    }
                }

                // A target stays locked only while it is on screen and its ID is still a key of
                // s_dtyFishClones. Otherwise the highest-priced fish on screen is picked
                // automatically; if there is none, the follow marker stops and the target ID
                // becomes -1.
                if (m_trTargetFish != null && Util.IsInScene(m_trTargetFish.position) && GameLogic.s_dtyFishClones.ContainsKey(m_nTargrtFishId))
                {//GameLogic.s_dtyFishClones.ContainsKey(m_nTargrtFishId) = 鉴定是否是死鱼
                    UpdateWeponLookAt(m_trTargetFish);
                    m_nTargrtFishId = FindSelectFishID(m_trTargetFish);//这个才是目标炮台的方向
                }
                else
                {
                    m_trTargetFish = FindWorthiestFish();
                    m_nTargrtFishId = FindSelectFishID(m_trTargetFish);
                    if (m_trTargetFish != null)
                    {
                        UpdateWeponLookAt(m_trTargetFish);
                        LockMouseCtr.instance.OpenFollow(m_trTargetFish);
                    }
                    else
                    {
                        LockMouseCtr.instance.StopFollow();
                        m_nTargrtFishId = -1;
                    }
                }
            }
            #endregion

            //只有可开炮，才能继续后面的开炮代码
            if (m_bFireSwitch)
            {
                // Lock fire and auto fire shoot as soon as the interval allows; manual fire needs
                // the left button held and the pointer not in state 2. m_bFireSwitch is cleared
                // before OpenFire, and OpenFire stamps the time even when it returns early, so
                // every attempt waits a full interval.
                if (m_bLockFire || m_bAutoFire)    // 开启连发
                {
                    m_bFireSwitch = false;
                    OpenFire();
                }
                else if (Input.GetMouseButton(0))    // 等待玩家点击鼠标~
                {
                    if (mouseState == 2)
                    {
                        return;
                    }

                    m_bFireSwitch = false;
                    OpenFire();
                }
            }
        }
    }

    // 大炮旋转，向着确定目标转动
    private void UpdateWeponLookAt(Transform trPos)
    {
        // Fish world x and y are scaled by 10 to match LookMouse, which also scales the weapon
        // position by 10 before comparing.
        Vector3 v3Pos = trPos.position;
        v3Pos.x *= 10;
        v3Pos.y *= 10;
        LookMouse(v3Pos);
    }

    private void UpdateWeponLookAt()
    {
        // The custom cursor position is scaled by the Constant real-rate factors before it is
        // compared with the weapon position.
        m_v3LookPos = MouseStyle.instance.GetCursorPos();
        m_v3LookPos.x *= Constant.Exe_Width_RealRate;
        m_v3LookPos.y *= Constant.Exe_Height_RealRate;
        LookMouse(m_v3LookPos);
    }

    public void CloseAutoFire()
    {
        m_bAutoFire = false;
        CheckAutoFireCallBack();
    }

    public void SetAutoFire()
    {
        // Flips auto fire and mirrors the new state on the local player's panel;
        // CheckAutoFireCallBack does nothing for other seats or before m_UIPlayerInfoBase is set.
        m_bAutoFire = !m_bAutoFire;
        CheckAutoFireCallBack();
    }

    //查看玩家界面按钮相应，本机玩家是否开启自动攻击
    private void CheckAutoFireCallBack()
    {
        if (GameLogic.s_iSelfChairID == (int)ChairId && m_UIPlayerInfoBase)
        {
            m_UIPlayerInfoBase.SetAutoFireState(m_bAutoFire);
        }
    }

    /// <summary>
    /// isReset replaces the count; otherwise lDiamond is a delta and the result is floored at 0.
    /// For example, 30 with a delta of -50 becomes 0.
    /// </summary>
    public void UpdatePlayerDiamond(long lDiamond, bool isReset)
    {
        if (isReset)
        {
            m_lDiamond = lDiamond;
        }
        else
        {
            m_lDiamond += lDiamond;
            if (m_lDiamond < 0)
            {
                m_lDiamond = 0;
            }
        }

        //更新玩家钻石数量
        if (playerUiTransform && m_UIPlayerInfoBase)
        {
            m_UIPlayerInfoBase.UpdateDiamond(m_lDiamond);
        }

        //钻石变化的情况下
        if ((int)ChairId == GameLogic.s_iSelfChairID)
        {
            // isAdd is true only for a positive delta, so resets and spends pass false to
            // CheckUnlock.
            bool isAdd = lDiamond > 0 && !isReset;// 钻石涨了，是首次发放钻石时，为false
            CheckUnlock(isAdd);
        }
    }

    public void UpdatePlayerYueka(int nVipMonth)
    {
        // Only a positive month count acts: the badge is created once from GameLogic's prefab and
        // then reused. Zero or less leaves any existing badge as it is; UpdateUIInfo hides it when
        // the seat is left.
        if (nVipMonth > 0)
        {
            if (m_goYueka == null)
            {
                m_goYueka = Instantiate(GameLogic.instance.m_goImageYueKa, m_trYuekaFather.position, m_trYuekaFather.localRotation) as GameObject;
            }
            m_goYueka.transform.SetParent(m_trYuekaFather);
            m_goYueka.transform.localScale = Vector3.one;
            m_goYueka.SetActive(true);
        }
    }

    // 钱币数量变化，更新ui
    public void UpdatePlayerGold(long gold, bool isReset)
    {
        // Same reset-or-delta rule as diamonds, floored at 0; the panel is refreshed only after
        // UpdateUIInfo has set both playerUiTransform and m_UIPlayerInfoBase.
        if (isReset)
        {
            goldTotal = gold;
        }
        else
        {
            goldTotal += gold;
            if (goldTotal < 0)
            {
                goldTotal = 0;
            }
        }

        // 更新玩家钱币数量
        if (playerUiTransform && m_UIPlayerInfoBase)
        {
            m_UIPlayerInfoBase.UpdateGold(goldTotal);
        }

        // Any positive balance clears the bankrupt state. ShowPoChan(false) does not call back
        // here, and ShowPoChan(true) calls here only with 0, which skips this branch, so the two
        // never recurse.
        if (goldTotal > 0)
        {
            //解决pochan效果残留问题
            ShowPoChan(false);

            if (ChairId == (ChairID)GameLogic.s_iSelfChairID)
            {
                UIGamePanelReliefGold.instance.Hide();
            }
        }
    }


    public long GetGoldTotal()
    {
        return goldTotal;
    }

    public ushort GetCannonType()
    {
        return m_nCannonType;
    }

    public int GetCannonLevel()
    {
        // Returns the VIP plus level; GetCannonModel returns the model level.
        return m_iVipPlusLv;
    }

    public int GetCannonModel()
    {
        return m_nCannonModelLevel;
    }

    // 开火动画播放
    private void ShowFireAni()
    {
        // m_AniCannonctr is attached in SetCannonModel; before a model exists this logs an error
        // instead of animating.
        if (m_AniCannonctr)
        {
            m_AniCannonctr.PlayFire();
        }
        else
        {
            Debug.LogError("m_AniCannonctr没找到");
        }
    }

    // 子弹结点自己生成
    public void OpenFire()
    {
        // 开火间隔
        m_fLastFireTime = m_fCurTimeSinceStartUp;
        // The fire time is stamped before any check, so the early returns below still count as a
        // shot for the interval, and the auto-skill countdown restarts on every attempt.
        ResetAutoPropTime();

        #region checkcost
        // LockInfoDty is keyed by cannon type plus one; if either room bound or the current type
        // has no entry, nothing is fired.
        if (!FishGameCfg.LockInfoDty.ContainsKey(m_iMaxCannontype + 1) || !FishGameCfg.LockInfoDty.ContainsKey(m_iMinCannontype + 1) || !FishGameCfg.LockInfoDty.ContainsKey(m_nCannonType + 1)
            )
        {
            return;
        }

        // Cost is the current type's gun value times the VIP plus rate; a gun value of 100 with
        // rate 2 gives 200. The lookup expects m_iVipPlusLv to be a key of VIPDescribeInfoDty.
        m_iVipPlusRate = (int)DataStorage.VIPDescribeInfoDty[m_iVipPlusLv].nVipPlus;
        m_iCost = FishGameCfg.GetLockInfo_GunValue(m_nCannonType) * m_iVipPlusRate;
        // Above 40 live bullets the shot is refused and the rest tip shown; s_iCurBulletCount is
        // incremented below for each local bullet.
        if (GameLogic.s_iCurBulletCount > 40)// 屏幕子弹上限
        {
            ShowRestTip();
            return;
        }
        #endregion
        #region notoast
        // A balance of exactly 1 with the power bullet active returns without firing and without
        // turning auto fire off.
        if (goldTotal == 1 && m_bPowerBullet)// 超级大炮没钱，不可使用
        {
            return;
        }
        #endregion

        #region toast

        // The threshold is the gun value of lock level 1; below it, the else branch turns auto
        // fire off instead of firing.
        if (goldTotal >= FishGameCfg.LockInfoDty[1].lGunValue)
        {
            if (UICtr.instance.nofireTipbool)
            {
                UICtr.instance.HideNoFireTip();
            }

            // When the balance cannot cover m_iCost, the VIP plus level drops to 0 and the type
            // falls back to the room maximum, then the minimum, then 0, whichever the balance
            // covers first. Example: balance 500, maximum costing 1000, minimum costing 100
            // selects the minimum. The shot still goes out; this method never deducts gold,
            // OpenFire(Bullet) does.
            if (goldTotal < m_iCost)
            {
                if (m_iVipPlusLv > 0)
                {
                    // 若不够开炮消耗（加倍，开炮倍数要减小），取消加倍处理
                    m_iVipPlusLv = 0;
                    GameLogic.instance.ClientChangeVipPlusLevel(m_iVipPlusLv);
                }

                // 钱币不够，大减仓
                if (goldTotal >= FishGameCfg.LockInfoDty[m_iMaxCannontype + 1].lGunValue)
                {
                    m_nCannonType = (ushort)m_iMaxCannontype;
                    GameLogic.instance.ClientChangeCannonType();
                }
                else if (goldTotal >= FishGameCfg.LockInfoDty[m_iMinCannontype + 1].lGunValue)
                {
                    m_nCannonType = (ushort)m_iMinCannontype;
                    GameLogic.instance.ClientChangeCannonType();
                }
                else if (m_nCannonType != 0)
                {
                    m_nCannonType = 0;
                    GameLogic.instance.ClientChangeCannonType();
                }
            }

            AudioCtr.instance.PlayGunShot();

            //播放开火动画
            ShowFireAni();



            #endregion
            #region  打弹逻辑
            // trBullet is assigned only here, from the current weapon, so SetCannonModel must have
            // run before the first shot.
            if (m_goCurWapon != null)
            {
                trBullet = m_goCurWapon.transform.FindChild("Firepoint");  //在什么地方实例化子弹，可以在枪口调试上下左右前后位置
            }

            // 炮弹生成
            GameObject objCloneBullet = Instantiate(currentGoBullet, trBullet.position, trBullet.rotation) as GameObject;

            // 计算子弹角度,调整子弹图片的方向
            m_fRealAngle = objCloneBullet.transform.eulerAngles.z;

            //逆时针转过来, 子弹去掉了俯仰方向为负
            m_fRealAngle = -m_fRealAngle + 360;

            //转换为弧度 Deg2Rad
            m_fFinalAngle = (m_fRealAngle * Mathf.PI) / 180;

            //服务器子弹目标方向
            if (Constant.s_bReverseView)
            {
                // Example: a bullet at z 30° gives 330° and about 5.76 rad. In reversed view,
                // adding π gives about 8.90, which exceeds 2π and wraps to about 2.62 rad (150°).
                m_fFinalAngle += Mathf.PI;
                if (m_fFinalAngle > 2 * Mathf.PI)
                {
                    m_fFinalAngle -= 2 * Mathf.PI;
                }
            }

            // SetParent with worldPositionStays true keeps the muzzle position while moving the
            // bullet under bulletParent; the scale is then reset to 1.
            objCloneBullet.transform.SetParent(bulletParent, true);
            objCloneBullet.transform.localScale = Vector3.one;

            // Local bullet IDs count down from the starting value: -1, -2, … -10000, and the next
            // shot wraps back to -1. Server bullets use bullet.Id instead.
            m_iBullutID--;
            if (m_iBullutID < -10000)
            {
                m_iBullutID = -1;
            }

            GameLogic.s_iCurBulletCount++;

            UIBullet elem = objCloneBullet.GetComponent<UIBullet>();
            // SetNetID runs before the null check on elem, so the normal bullet prefabs must carry
            // UIBullet.
            if (!m_bPowerBullet)
            {
                elem.SetNetID(m_nCannonModelLevel);
            }
            if (elem)
            {
                elem.m_iBulletID = m_iBullutID;
                elem.m_iChairId = (int)ChairId;

                // Locked shots home on the current target; bullets of model levels above 2 spin
                // unless the power bullet is active.
                if (m_bLockFire)
                {
                    elem.SetTarget(m_trTargetFish);
                }
                if (m_nCannonModelLevel > 2 && !m_bPowerBullet)
                {
                    elem.SetRotate(true);
                }
                else
                {
                    elem.SetRotate(false);
                }

            }


            //增加子弹数组

            GameLogic.OperateDtyBulletsAdd(0, m_iBullutID, objCloneBullet);

            objCloneBullet.SetActive(true);

            //隐藏罚时界面
            HideRestTip();

            // The server receives the wrapped radian angle and the target fish ID, which is -1
            // when nothing is locked.
            GameLogic.instance.ClientOpenFire(m_fFinalAngle, m_nTargrtFishId);
        }
        else
        {
            // Falling below the cheapest gun value turns auto fire off; Update then stops
            // continuous shooting unless lock fire is on.
            CloseAutoFire();
        }
        #endregion
    }

    /// <summary>
    /// Handles a bullet reported by the server. Its position is scaled by 0.1 with y flipped around
    /// 738, and in reversed view both axes are mirrored. Example: (640, 100) becomes (64, 63.8), or
    /// (64, 10) when reversed.
    /// </summary>
    public void OpenFire(Bullet bullet)
    {
        m_v3bulletPos.x = bullet.Postion.x * 0.1f;
        m_v3bulletPos.y = (738f - bullet.Postion.y) * 0.1f;  //统一从下往上，frame第二个坐标，应该是从上往下
        if (Constant.s_bReverseView)
        {
            // 服务器子弹目标方向-又要根据csv反了
            //新服务器子弹目标方向
            bullet.Rotation -= Mathf.PI;
            m_v3bulletPos.x = 12.8f * 10 - m_v3bulletPos.x;
            m_v3bulletPos.y = 7.38f * 10 - m_v3bulletPos.y;
        }

        // 弧度转角度
        m_fRot = bullet.Rotation * 180 / Mathf.PI;
        //去掉负角度
        m_fRot = 360 - m_fRot;

        // Example: rotation π/2 gives 90° and z 270°. In reversed view it first becomes -π/2,
        // giving -90° and z 450°, which is the same as 90°.
        m_v3EulerAngle = trPanelWepon.eulerAngles;
        m_v3EulerAngle.z = m_fRot;

        // 根据开火玩家不同，增加不同处理逻辑（自己：减少金币、子弹同步；别人：）
        if (bullet.Scened == 0)
        {
            // Cost is bullet.CannonType times the rate for m_iVipPlusLv times m_uPowerTime, and it
            // comes off this seat's gold whoever fired. If either ContainsKey check fails, no gold
            // moves and the weapon is not turned.
            if (FishGameCfg.LockInfoDty.ContainsKey(m_nCannonType + 1) && DataStorage.VIPDescribeInfoDty.ContainsKey(bullet.VipPlus))
            {
                m_iVipPlusRate = (int)DataStorage.VIPDescribeInfoDty[m_iVipPlusLv].nVipPlus;
                m_iCost = bullet.CannonType * m_iVipPlusRate * (int)bullet.m_uPowerTime;    //不影响服务器后台计算规则纯属手游客户端问题。
                UpdatePlayerGold(-m_iCost, false);

                // For the local chair the bullet already exists from OpenFire, so it is only
                // passed by server ID to OperateDtyBulletsChange and no clone is made; other seats
                // get their weapon turned and the fire animation here.
                if ((int)ChairId == GameLogic.s_iSelfChairID)
                {
                    GameLogic.OperateDtyBulletsChange((int)bullet.Id);
                    return;
                }
                trPanelWepon.eulerAngles = m_v3EulerAngle;

                ShowFireAni();
            }
        }

        //敌人的炮弹Clone体
        GameObject newBullet = Instantiate(currentGoBullet, m_v3bulletPos, Quaternion.Euler(m_v3EulerAngle)) as GameObject;
        // Reached for other seats, and also for any bullet whose Scened is nonzero or whose checks
        // failed, including the local chair's.
        newBullet.transform.SetParent(bulletParent, true);
        newBullet.transform.localScale = Vector3.one;
        newBullet.SetActive(true);

        GameLogic.OperateDtyBulletsAdd(1, (int)bullet.Id, newBullet);

        // The milliseconds elapsed since the server stamp are turned into seconds for SpeedUp, so
        // the clone can make up the delay.
        uint m_iElapseTime = Timers.GetInstance().GetTimeDifference(bullet.Time);

        UIBullet elem = newBullet.GetComponent<UIBullet>();
        elem.m_iBulletID = (int)bullet.Id;
        // Homing is set only when the lock ID is not -1 and that fish still exists.
        if (bullet.m_uLockID != -1 && GameLogic.s_dtyFishClones.ContainsKey(bullet.m_uLockID))
        {
            Transform trTarget = GameLogic.s_dtyFishClones[bullet.m_uLockID].transform;
            elem.SetTarget(trTarget);
        }
        elem.SpeedUp((float)m_iElapseTime / 1000);


    }
    /// <summary>
    /// Recomputes the weapon's z rotation only when the target position changed since the last
    /// call. Both positions are in the same ×10 space, and 57.29578 converts radians to degrees.
    /// </summary>
    private void LookMouse(Vector3 cursorPos)
    {
        if (cursorPos != mouse &&
            m_goCurWapon)
        {
            mouse = cursorPos;
            m_v3WeponEuler = m_goCurWapon.transform.localEulerAngles;
            m_v3WeponPos = m_goCurWapon.transform.position * 10;

            // GetPlayerAngle
            m_fAngleRad = Mathf.Atan2(m_v3WeponPos.y - cursorPos.y, m_v3WeponPos.x - cursorPos.x);

            // fix
            m_fAngleDeg = 270 - 57.29578f * m_fAngleRad;
            // Examples with the weapon at the origin: a cursor straight right gives
            // atan2(0,-10)=π, so 270-180=90 and z=-90; straight left gives z=-270; straight up
            // gives z=-360, which is the same as 0.
            m_v3WeponEuler.z = -m_fAngleDeg;

            // 限制炮台旋转角度
            if (m_v3WeponEuler.z < -95 && m_v3WeponEuler.z >= -180)
            {
                // The clamp keeps the barrel out of the lower half. Straight down gives z=-180 and
                // snaps to -95; a point just below and left gives about -264 and snaps to -265.
                m_v3WeponEuler.z = -95;
            }
            else if (m_v3WeponEuler.z <= -180 && m_v3WeponEuler.z > -265)
            {
                m_v3WeponEuler.z = -265;
            }

            m_goCurWapon.transform.localEulerAngles = m_v3WeponEuler;
        }
    }

    // 炮弹切换加
    public void ChangeCanonAdd()
    {
        // Example with min 0, max 5 and unlocked 3: types step 0→1→2→3, then wrap to 0 at the
        // unlocked cap; with unlocked 5 or more they wrap at 5. Each step changes only the local
        // type and notifies GameLogic.
        if (m_bPoChan) 
            return;

        if (m_nCannonType == m_iMaxCannontype)
        {
            m_nCannonType = (ushort)m_iMinCannontype;
            GameLogic.instance.ClientChangeCannonType();
        }
        else if (m_nCannonType == m_nNowUnlockCannonType)
        {
            m_nCannonType = (ushort)m_iMinCannontype;
            GameLogic.instance.ClientChangeCannonType();
        }
        else
        {
            m_nCannonType++;
            GameLogic.instance.ClientChangeCannonType();
        }
    }

    // 炮弹切换减
    public void ChangeCanonLow()
    {
        if (m_bPoChan)
            return;

        // Stepping down from the minimum wraps to the lower of the room maximum and the unlocked
        // type; with min 0, max 5 and unlocked 3, type 0 goes to 3.
        if (m_nCannonType <= m_iMinCannontype)
        {
            if (m_nNowUnlockCannonType >= m_iMaxCannontype)
            {
                m_nCannonType = (ushort)m_iMaxCannontype;
                GameLogic.instance.ClientChangeCannonType();
            }
            else
            {
                m_nCannonType = (ushort)m_nNowUnlockCannonType;
                GameLogic.instance.ClientChangeCannonType();
            }
        }
        else
        {
            m_nCannonType--;
            GameLogic.instance.ClientChangeCannonType();
        }
    }

    //本函数，只能本机使用，清缓存，更新动画，附带一个bool值的处理
    public void UpdateCannonTypeUI(ushort NewCannon, bool bFromServer = false)
    {
        // When a server value differs for the local chair, a warning shows if the locally chosen
        // type is above the unlocked level, and the server value is then adopted.
        if (bFromServer && m_nCannonType != NewCannon && (int)ChairId == GameLogic.s_iSelfChairID)
        {
            if (m_nCannonType > m_nNowUnlockCannonType)
            {
                UIPublicSmallTip.instance.AddMsg("升级失败，请先解锁炮");
            }
            m_nCannonType = NewCannon;
        }

        AudioCtr.instance.PlayEffectAudio("updownpao");

        if (m_nCannonType != NewCannon)
        {
            m_nCannonType = NewCannon;
        }

        // 更新玩家炮弹费用ui
        if (playerUiTransform)
        {
            // Runs only once UpdateUIInfo has set playerUiTransform. The price shown is the gun
            // value alone, without the VIP plus rate that OpenFire multiplies in.
            m_iCost = FishGameCfg.GetLockInfo_GunValue(m_nCannonType);
            m_CLBulletPriceNum.SetList(m_iCost.ToString(), AssetsLoadCtr.s_dtyCannonNumSp);
            ShowLiziEffect();
            CannonModelShow();
        }
    }

    // 炮弹切换，动画展示
    private void CannonModelShow()
    {
        // Pulses the cannon down to a tenth of its size and back, 0.2 s in all; the sequence kills
        // itself when done.
        if (m_goNowCannonModel != null)
        {
            Sequence seq = DOTween.Sequence();
            Tween t1 = m_goNowCannonModel.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f);
            Tween t2 = m_goNowCannonModel.transform.DOScale(Vector3.one, 0.1f);

            seq.Append(t1);
            seq.Append(t2);

            seq.SetAutoKill();
            seq.Play();
        }
    }

    /// <summary>
    /// Spawns the GameChangeCannon prefab under the current weapon's ShineEffectParent and destroys
    /// it after 0.25 s; nothing happens when the prefab is not found.
    /// </summary>
    private void ShowLiziEffect()
    {
        GameObject fb = AssetsLoadCtr.GetPrefab("GameChangeCannon");
        if (fb)
        {
            GameObject go = Instantiate(fb);
            go.transform.SetParent(m_trShineEffectParent);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            go.SetActive(true);
            Destroy(go, 0.25f);
        }
    }

    /// <summary>
    /// Gold is credited at once. The coin animation then calls CoinMoveDone with the default 0,
    /// which only plays the arrival effect, so the amount is not added twice; m_UIPlayerInfoBase
    /// must already be set.
    /// </summary>
    public void BoomFishCoin(int iValue, Vector3 v3CoinPos, float fRate,int nCatchFishCount)
    {
        UpdatePlayerGold(iValue, false);
        BoomCoinCtr.instance.BoomCoin((int)ChairId == GameLogic.s_iSelfChairID, v3CoinPos, fRate, m_UIPlayerInfoBase.GetCoinsTarget(), m_iUpOrDown, nCatchFishCount,() => {CoinMoveDone();});
    }

	public void BoomJumpCoin(int iValue, Vector3 v3CoinPos)
	{
		UpdatePlayerGold(iValue, false);
		BoomCoinCtr.instance.BoomJumpCoin((int)ChairId == GameLogic.s_iSelfChairID, v3CoinPos, m_UIPlayerInfoBase.GetCoinsTarget(),1, () => { CoinMoveDone(); });
		
	}

	/// <summary>
	/// A positive count credits gold on arrival; the default 0 only plays the effect.
	/// </summary>
	public void CoinMoveDone(long lGoldCount = 0)
    {
        if(m_UIPlayerInfoBase)
            m_UIPlayerInfoBase.ShowGoldMoveDoneEffect();

        if(lGoldCount>0)
            UpdatePlayerGold(lGoldCount, false);
    }

    /// <summary>
    /// Unlike coins, diamonds are credited only here, when the animation arrives.
    /// </summary>
    public void DiamondMoveDone(long lDiamondCount)
    {
        if(m_UIPlayerInfoBase)
            m_UIPlayerInfoBase.ShowDiamondMoveDoneEffect();

        UpdatePlayerDiamond(lDiamondCount, false);
    }

    /// <summary>
    /// Takes a pooled effect, shows it at PosPropsTar and returns it to the pool 0.5 s later;
    /// nothing happens when the pool gives none.
    /// </summary>
    public void PropMoveDone()
    {
        GameObject sanwan = GameObjPoolCtr.instance.GetPropSanKai();
        if (sanwan)
        {
            sanwan.transform.position = PosPropsTar;
            sanwan.transform.localScale = Vector3.one;
            sanwan.SetActive(true);

            StartCoroutine(FreePropSanKai(sanwan));
        }
    }

    IEnumerator FreePropSanKai(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);

        GameObjPoolCtr.instance.FreePropSanKai(obj);
    }

    public void CreateWeapon()
    {

    }

    /// <summary>
    /// Replaces the weapon with prefab Game/UIWepon{nModel}, so model 2 loads Game/UIWepon2. The
    /// prefab needs Cannon and Firepoint children, and ShineEffectParent for the effect. Rotation
    /// is reset to zero, m_bstart is set, and goBullet[nModel] replaces any power bullet;
    /// UpdateCannonLevel restores the power bullet afterwards.
    /// </summary>
    public void SetCannonModel(int nModel)
    {
        DestroyWeapon();
        string strModelName = "UIWepon" + nModel;
        GameObject pfbWeapon = AssetsLoadCtr.GetUIPrefab("Game/" + strModelName);
        m_goCurWapon = Instantiate(pfbWeapon);
        m_goCurWapon.name = pfbWeapon.name;
        Transform tmpT = m_goCurWapon.transform;

        tmpT.SetParent(m_trWeaponFather);
        tmpT.localPosition = Vector3.zero;
        tmpT.localScale = Vector3.one;
        tmpT.localEulerAngles = Vector3.zero;
        m_goCurWapon.SetActive(true);

        // The instance is renamed after the model, overwriting the prefab name set above.
        m_goCurWapon.name = strModelName;

        m_rtWepon = m_goCurWapon.GetComponent<RectTransform>();
        trPanelWepon = m_goCurWapon.transform;
        m_trShineEffectParent = m_goCurWapon.transform.FindChild("ShineEffectParent");

        // 配置炮台动画脚本
        m_goNowCannonModel = m_goCurWapon.transform.FindChild("Cannon").gameObject;
        m_AniCannonctr = m_goNowCannonModel.AddAnyComponent<CannonCtr>();

        ShowLiziEffect();

        m_nCannonModelLevel = (ushort)nModel;
        m_bstart = true;
        currentGoBullet = goBullet[m_nCannonModelLevel];
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so removing children while iterating
    /// m_trWeaponFather does not disturb the loop.
    /// </summary>
    private void DestroyWeapon()
    {
        foreach (Transform child in m_trWeaponFather)
        {
            if (child && child.gameObject)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// isEnter true fills the seat and false clears it. The info component is chosen first, because
    /// SetPlayerInfo and the later gold and diamond updates go through m_UIPlayerInfoBase.
    /// </summary>
    public void UpdateUIInfo(bool isEnter, Transform playerUI, string name = null)
    {
        bool bOwneself = (int)ChairId == GameLogic.s_iSelfChairID;

        //设置某玩家的UI界面
        if (bOwneself)
        {
            m_UIPlayerInfoBase = m_UIPlayerInfoSelf;
        }
        else
        {
            m_UIPlayerInfoBase = m_UIPlayerInfoOther;
        }

        m_UIPlayerInfoBase.SetPlayerInfo(userData);

        // The empty/filled panels change here only for the local chair or on leaving; another
        // player's seat is shown by UpdatePlayerInfo.
        if ((int)ChairId == GameLogic.s_iSelfChairID || !isEnter)
        {
            ShowHasPlayer(isEnter);
        }

        if (isEnter)
        {
            // 玩家进入，玩家ui显示
            playerUiTransform = playerUI;

            if (m_trPanelPlayerInfoSelf)
                m_trPanelPlayerInfoSelf.gameObject.SetActive(bOwneself);
            if (m_trPanelPlayerInfoOther)
                m_trPanelPlayerInfoOther.gameObject.SetActive(!bOwneself);

            // Entering zeroes gold and diamonds; the real values are set afterwards, for example
            // by UpdatePlayerInfo.
            UpdatePlayerGold(0L, true);
            UpdatePlayerDiamond(0L, true);
            UpdatePlayerYueka(userData.nVipMonth);

            if (m_UIPlayerInfoBase)
            {
                m_UIPlayerInfoBase.HideGoldAndDiamondMoveDoneEffect();
                m_UIPlayerInfoBase.ShowPersonInfoBox();
            }
        }
        else
        {
            // Leaving removes the weapon, zeroes both balances, clears the bankrupt panel and, for
            // the local chair, the relief popup, then hides the energy object and the month-card
            // badge.
            DestroyWeapon();

            UpdatePlayerGold(0L, true);

            ShowPoChan(false);

            if(ChairId == (ChairID)GameLogic.s_iSelfChairID)
                UIGamePanelReliefGold.instance.Hide();

            UpdatePlayerDiamond(0L, true);

            HideEnergyObj();

            if (m_UIPlayerInfoBase)
                m_UIPlayerInfoBase.HideGoldAndDiamondMoveDoneEffect();

            if (m_goYueka)
                m_goYueka.SetActive(false);
        }
    }

    /// <summary>
    /// The level is always stored; an unknown level logs an error and keeps the previous rate,
    /// which the panel then shows.
    /// </summary>
    public void UpdateVipPlus(ushort ivippluslevel)
    {
        if (m_iVipPlusLv != ivippluslevel)
        {
            m_iVipPlusLv = ivippluslevel;
        }

        if (DataStorage.VIPDescribeInfoDty.ContainsKey(ivippluslevel))
        {
            m_iVipPlusRate = (int)DataStorage.VIPDescribeInfoDty[ivippluslevel].nVipPlus;
        }
        else
        {
            Debug.LogError("vipplus out of range:" + ivippluslevel);
        }


        if( m_UIPlayerInfoBase ) 
            m_UIPlayerInfoBase.SetVipPlus(m_iVipPlusRate);
    }

    public void UpdateCannonLevel(ushort newLevel)
    {
        // The change sound plays even when the level is unchanged, and the method then returns at
        // the equality check.
        AudioCtr.instance.PlayEffectAudio("changegun");

        int currentLevel = m_nCannonModelLevel;
        if (m_nCannonModelLevel != newLevel)
        {
            m_nCannonModelLevel = newLevel;
        }
        else
        {
            return;
        }

        //--------换为动态生成炮台模型
        if (m_goNowCannonModel != null)
        {
            // SetCannonModel below also destroys the whole weapon before building the new one.
            Destroy(m_goNowCannonModel);
        }

        SetCannonModel(newLevel);

        // 炮塔处理，替换的时候有个动画
        m_goNowCannonModel.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        // The new cannon starts at a tenth of its size and grows to full size over 0.2 s.
        m_goNowCannonModel.SetActive(true);
        m_goNowCannonModel.transform.DOScale(Vector3.one, 0.2f);

        // 超级子弹状态判定
        if (m_bPowerBullet)
        {
            // Re-applies the power bullet that SetCannonModel just replaced with the model's
            // normal bullet.
            currentGoBullet = m_goPowerBullet;
        }
        else
        {
            currentGoBullet = goBullet[m_nCannonModelLevel];
        }
    }

    // 能量炮：本机不显示
    public void UpdateEnergyCannon(byte isEnergy)
    {
        // A positive flag does nothing here; zero hides the energy object.
        if (isEnergy > 0)
        {
        }
        else
        {
            HideEnergyObj();
        }
    }

    private void HideEnergyObj()
    {
        if(currentenergyobj)
            currentenergyobj.SetActive(false);
    }
    /// <summary>
    /// Maps a server position the same way as OpenFire(Bullet) and keeps propsTarPos's z. The
    /// single energy object grows from 0.01 to full scale over 0.5 s, then from 0.5 s flies to
    /// propsTarPos over 0.5 s, one second in all; it stays visible until HideEnergyObj.
    /// </summary>
    public void BoomEnergyObj(Vector3 boomPos)
    {
        boomPos.x *= 0.1f;
        boomPos.y = (738f - boomPos.y) * 0.1f;  //从下往上
        boomPos.z = propsTarPos.position.z;
        if (Constant.s_bReverseView)
        {
            boomPos.x = 12.8f * 10 - boomPos.x;
            boomPos.y = 7.38f * 10 - boomPos.y;
        }

        if (currentenergyobj == null)
        {
            currentenergyobj = Instantiate(energyobj) as GameObject;
        }
        currentenergyobj.transform.SetParent(propsTarPos.parent,true);

        currentenergyobj.transform.position = boomPos;
        currentenergyobj.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
        currentenergyobj.GetComponent<RectTransform>().localScale = new Vector3(0.01f, 0.01f, 0.01f);
        currentenergyobj.SetActive(true);

        Sequence s = DOTween.Sequence();
        s.Append(currentenergyobj.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.5f));
        s.Insert(0.5f, currentenergyobj.transform.DOMove(propsTarPos.position, 0.5f, false));
        s.SetAutoKill();
        s.Play();
    }

    public void UpdateRoleInfo(CMD_GameScene.Role_Net_Object roleInfo)
    {
        // Data for another chair is ignored. SetCannonModel runs before UpdateCannonLevel and
        // already stores the level, so UpdateCannonLevel only plays its sound and returns. Gold
        // and diamonds are added as deltas, not reset.
        if (roleInfo.chair_id_ == (int)ChairId)
        {
            role = roleInfo;
            SetCannonModel(roleInfo.cannon_level_);
            UpdatePlayerGold((long)role.catch_gold_, false);
            UpdateCannonTypeUI(roleInfo.cannon_type_);
            UpdateEnergyCannon(roleInfo.energy_connon_);
            ResetFireInterval();
            UpdateVipPlus((ushort)roleInfo.vip_plus_);
            UpdateCannonLevel(roleInfo.cannon_level_);
            UpdatePlayerDiamond((int)roleInfo.diamond_, false);
            // A positive elapse time switches the power bullet on for that many seconds.
            OpenPowerbullet(roleInfo.energy_elapse_);
        }
        else
        {
            Debug.LogWarning("Sorry ,Role Info Error::" + roleInfo.chair_id_);
        }
    }

    /// <summary>
    /// Unlike UpdateRoleInfo, the balances are reset to the sit-down values. UpdateCannonTypeUI
    /// runs without bFromServer, so it simply adopts the type.
    /// </summary>
    public void UpdatePlayerInfo(CMD_GameScene.CMD_S_Sit_Down SiteDownInfo)
    {
        // 玩家显示
        ShowHasPlayer(true);

        // 显示炮弹
        SetCannonModel(SiteDownInfo.cannon_level_);

        // 炮弹类型
        UpdatePlayerGold(SiteDownInfo.user_gold_, true);
        UpdateCannonTypeUI(SiteDownInfo.cannon_type_);

        ResetFireInterval();

        UpdateVipPlus((ushort)SiteDownInfo.vip_plus_);

        UpdatePlayerDiamond((int)SiteDownInfo.diamond_, true);
    }

    public void ShowButton(bool show)
    {
        // Hides or shows the cannon level buttons, skipping any that Awake did not find.
        if (m_btnUp)
            m_btnUp.gameObject.SetActive(show);
        if (m_btnDown)
            m_btnDown.gameObject.SetActive(show);
    }

    public void ShowPoChan(bool bPoChan)
    {
        // true sets the bankrupt flag, which freezes Update and cannon changes, and zeroes gold;
        // only a positive gold update or an explicit false clears it.
        m_goPanelPoChan.SetActive(bPoChan);
        m_bPoChan = bPoChan;
        if (bPoChan)
        {
            goldTotal = 0L;
            UpdatePlayerGold(goldTotal, true);
            
            if ((int)ChairId == GameLogic.s_iSelfChairID)
            {
                // Relief is available while the claimed count is below the maximum; only when it
                // is used up is the local player asked to recharge. Declining offers the share
                // panel if dwShared is below 2 and s_nQudaoVersion is not 1.
                bool bHasRelief = FishGameCfg.RoomLogonSuccess.lGetReliefGoldTimes < FishGameCfg.RoomLogonSuccess.lMaxGetReliefGoldTimes;
                if (!bHasRelief)
                {
                    UIPublicPanelTip.instance.ShowWithBts("您没有足够的鱼币来上分，是否充值？",
                    (bool bFlag) =>
                    {
                        if (bFlag)
                        {
                            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold);
                        }
                        else
                        {
                            if (GlobalUnits.s_gUserData.dwShared < 2)
                            {
                                if (Constant.s_nQudaoVersion == 1)
                                {
                                    return;
                                }

                                UIGamePanelShareGame.instance.Show();
                            }
                        }
                    });
                }
            }
        }
    }

    public void ShowRestTip()
    {
        // The first call shows the tip; repeated calls only refresh m_fRestTipShowTime. The next
        // successful OpenFire hides it.
        if (m_goRestTip)
        {
            if (!m_bRestTipShowed)
            {
                m_bRestTipShowed = true;
                m_goRestTip.SetActive(true);
                m_fRestTipShowTime = m_fCurTimeSinceStartUp;
            }
            else
            {
                m_fRestTipShowTime = m_fCurTimeSinceStartUp;
            }
        }
    }

    private void HideRestTip()
    {
        if (m_goRestTip)
        {
            m_bRestTipShowed = false;
            m_goRestTip.SetActive(false);
        }
    }

    public void ShowColorRing(int goldNum)
    {
        // Sets the digits, starts the number animation with a callback that hides the ring, then
        // shows the ring.
        m_SLColorRingNum.SetNum(goldNum, AssetsLoadCtr.s_dtyColorRingNum);
        m_SLColorRingNum.ShowAni2(() => HideColorRing());
        m_goColorRing.SetActive(true);
    }

    private void HideColorRing()
    {
        m_goColorRing.SetActive(false);
    }

    public void Subs_OpenLockFire(float fLockLasttime)
    {
        // Each call starts its own timer, so when calls overlap, the first timer to expire turns
        // lock fire off.
        m_bLockFire = true;
        StartCoroutine(CloseLockFire(fLockLasttime));
    }

    public void OpenPowerbullet(float fPowerLasttime)
    {
        // Zero or negative durations are ignored; otherwise power bullets last fPowerLasttime
        // seconds, with the same overlapping-timer rule as lock fire.
        if (fPowerLasttime > 0)
        {
            m_bPowerBullet = true;

            currentGoBullet = m_goPowerBullet;
            StartCoroutine(ClosePowerFire(fPowerLasttime));
        }
    }

    IEnumerator CloseLockFire(float fLasttime)
    {
        yield return new WaitForSeconds(fLasttime);

        m_bLockFire = false;

        ClearLockTarget();
    }

    public void CloseLockFire()
    {
        // Turns lock fire off now; a pending CloseLockFire coroutine still runs and clears the
        // flag and target again when it expires.
        m_bLockFire = false;
        ClearLockTarget();
    }

    IEnumerator ClosePowerFire(float fLasttime)
    {
        yield return new WaitForSeconds(fLasttime);
        m_bPowerBullet = false;
        // Returns to the bullet of the current model level.
        currentGoBullet = goBullet[m_nCannonModelLevel];
    }

    public void ClearLockTarget()
    {
        m_trTargetFish = null;
        LockMouseCtr.instance.StopFollow();
    }

    public void SubsOpenSpeedUp(float fSpeedupLasttime)
    {
        // Config intervals are in milliseconds: a FastFireInterval of 150 gives 0.15 s between
        // shots until the timer restores FireInterval.
        m_fFireInterval = FishGameCfg.FastFireInterval * 0.001f;
        StartCoroutine(CloseSpeedUp(fSpeedupLasttime));
    }

    IEnumerator CloseSpeedUp(float fLasttime)
    {
        yield return new WaitForSeconds(fLasttime);
        ResetFireInterval();
    }

    public void ResetFireInterval()
    {
        // Converts milliseconds to seconds; a FireInterval of 300 gives 0.3 s.
        m_fFireInterval = FishGameCfg.FireInterval * 0.001f;
    }

    // 查找大鱼 
    private Transform FindWorthiestFish()
    {
        // Only live fish directly under m_trFatherFishClone and on screen are candidates. The
        // highest m_iFishPrice wins, ties keep the first found, and fish priced 0 or less are
        // never chosen, so null comes back when none qualifies. Every candidate must carry
        // OriFish.
        m_liFishs = new List<GameObject>();
        foreach (GameObject goFish in GameLogic.s_dtyFishClones.Values)
        {
            if (goFish && goFish.transform.parent == GameLogic.instance.m_trFatherFishClone && Util.IsInScene(goFish.transform.position))
            {
                m_liFishs.Add(goFish);
            }
        }

        int max = 0;
        Transform trTarget = null;
        for (int i = 0; i < m_liFishs.Count; i++)
        {
            OriFish of = m_liFishs[i].GetComponent<OriFish>();
            int fishPrice = of.m_iFishPrice;
            if (fishPrice > max)
            {
                max = fishPrice;
                trTarget = m_liFishs[i].transform;
            }
        }

        return trTarget;
    }

    private Transform FindSelectFish()
    {
        // Casts from m_cameraFishClone through the mouse and returns the first collider tagged
        // FishClone; any other first hit, or no hit, gives null.
        Ray ray = m_cameraFishClone.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))//true:射线集中到碰撞体上；false:到空白区域
        {
            if (hit.collider.CompareTag("FishClone"))
            {
                GameObject objFish = hit.collider.gameObject;
                return objFish.transform;
            }
        }
        return null;
    }

    private int FindSelectFishID()
    {
        // The same pick made through Camera.main, returning the OriFish ID or -1 and logging the
        // reason.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.CompareTag("FishClone"))
            {
                GameObject objFish = hit.collider.gameObject;
                OriFish fish = objFish.GetComponent<OriFish>();
                if (fish)
                    return fish.m_iFishID;
                else
                {
                    Debug.Log(TAG + "这条鱼没有orifish脚本");
                    return -1;
                }
            }
            else
            {
                Debug.Log(TAG + "未选中");
            }
        }
        return -1;
    }

    private int FindSelectFishID(Transform transform)
    {
        // Returns -1 for null or for a fish without OriFish; Update treats -1 as having no target.
        if (transform != null)
        {
            GameObject objFish = transform.gameObject;
            OriFish fish = objFish.GetComponent<OriFish>();
            if (fish)
                return fish.m_iFishID;
            else
            {
                Debug.LogError(TAG + "这条鱼没有orifish脚本");
                return -1;
            }
        }
        return -1;
    }

    // 房间初始设置
    public void SetMaxCannontype(int RoomMaxPrice)
    {
        // The room price maps to a lock level, which is stored minus one to match cannon types, so
        // level 4 gives type 3. A level of 0 or less leaves the previous bound in place.
        int i = FishGameCfg.GetLockInfo_LockLevel(RoomMaxPrice);
        if (i > 0)
        {
            m_iMaxCannontype = i - 1;
        }
        else
        {
            Debug.Log("房间最大cannontype设置有误");
        }
    }

    // 房间初始设置
    public void SetMinCannontype(int RoomMinPrice)
    {
        // Same mapping for the minimum; the log text is the same as for the maximum.
        int i = FishGameCfg.GetLockInfo_LockLevel(RoomMinPrice);
        if (i > 0)
        {
            m_iMinCannontype = i - 1;
        }
        else
        {
            Debug.Log("房间最大cannontype设置有误");
        }
    }

    public int GetCannontype(int nPrice)
    {
        int a = 0;
        // Returns the lock level itself, without the minus one the setters apply, or 0 when no
        // level matches.
        a = FishGameCfg.GetLockInfo_LockLevel(nPrice);
        if (a > 0)
        {
            return a;
        }
        Debug.Log("此子弹消耗有误，找不到对应的炮塔等级");
        return 0;
    }

    // 解锁炮塔确认操作
    public void UpdateUnlockCannontype(int Subs_UnlockCannontype)
    {
        // Upper bound for ChangeCanonAdd and ChangeCanonLow, and the level whose diamond cost
        // Checkdiamond reads.
        m_nNowUnlockCannonType = Subs_UnlockCannontype;
    }

    // 检查炮台解锁
    public void CheckUnlock(bool isAdd)
    {
        // 服务器不支持解锁功能
        if (FishGameCfg.RoomMaxCannontype_ <= 0)
        {
            // A room maximum of 0 or less turns unlocking off and leaves the unlock panel alone.
            return;
        }

        // 当前炮台等级已到最高值时
        if (GameLogic.s_nSelfCannontype >= FishGameCfg.RoomMaxCannontype_)
        {
            // At or above the room maximum the panel is hidden; otherwise it shows the current
            // level, the diamond balance and whether diamonds just rose.
            UIGamePanelUnlockGun.instance.Show(false);
        }
        else
        {
            UIGamePanelUnlockGun.instance.Show(true);
            UIGamePanelUnlockGun.instance.UpdateNowCannonType(GameLogic.s_nSelfCannontype, m_lDiamond, isAdd);
        }
    }

    /// <summary> /// 判断钻石是否可服下一炮的钻石费用，相当于解锁
    /// </summary>
    /// <returns></returns>
    public bool Checkdiamond()
    {
        // True when the balance covers the diamond cost looked up for m_nNowUnlockCannonType; for
        // example, 120 diamonds against a cost of 100.
        int needdiamond = FishGameCfg.GetLockInfo_DiamondCost(m_nNowUnlockCannonType);

        if (m_lDiamond >= needdiamond)
            return true;
        else
            return false;
    }

    public bool IsPowerBullet() 
    {
        return m_bPowerBullet;
    }

    public void SetBuff(int nPropID, float fLastTime)
    {
        // Any previous buff icon and any pending CancelBuff are removed first, so only one buff
        // shows. IDs 3 to 6 map to prefabs Game/PropID0 to Game/PropID3 (5 loads PropID2), and
        // other IDs show nothing. The icon is destroyed after fLastTime seconds.
        if (m_goCurBuff)
            Destroy(m_goCurBuff);

        CancelInvoke("CancelBuff");

        // 玩家身上只显示3 4 5 6
        if (nPropID < 3 || nPropID > 6)
        {
            Debug.Log("nPropID::" + nPropID);
            return;
        }

        nPropID -= 3;
        GameObject go = AssetsLoadCtr.GetPrefab("Game/PropID" + nPropID);
        if (go)
        {
            m_goCurBuff = Instantiate(go);

            m_goCurBuff.transform.SetParent(m_trPropBuffParent);
            m_goCurBuff.transform.localPosition = Vector3.zero;
            m_goCurBuff.transform.localScale = Vector3.one;
            m_goCurBuff.SetActive(true);

            Invoke("CancelBuff", fLastTime);
        }
    }

    public void CancelBuff()
    {
        // Called by name through Invoke, so renaming it breaks the timer that SetBuff sets.
        if (m_goCurBuff)
            Destroy(m_goCurBuff);
    }

    public Vector3 GetOtherPropPos()
    {
        if (m_trOtherpropIDTarPos)
            return m_trOtherpropIDTarPos.position;

        return Vector3.zero;
    }
}
