/*
 * Drives a selectable island that carries m_goHaiDaoChuan, which stays active in both states. Init
 * caches start positions for both objects and raised positions 13 units higher in y, then calls
 * OnNormal. OnNormal tweens both back, plays the idle clip and hides the effects. OnChoose fires
 * the island click trigger, tweens both up together over 0.2 s, shows the effects and plays the
 * choose clip before returning to idle. Each object has its own tween field, killed before a new
 * tween starts.
 */
using UnityEngine;
using DG.Tweening;
public class Room3D4 : Room3DBase
{
    public GameObject m_goIsland;
    public GameObject m_goHaiDaoChuan;

    private Animator m_aniIsland;
    private Animation m_aniChuan;
    private Tweener m_twIslandMove = null;
    private Tweener m_twChuanMove = null;
    /// <summary>
    /// Start and raised local positions of m_goHaiDaoChuan, set in Init; both objects share the
    /// 13-unit offset, so the pair keeps the same vertical gap once both tweens finish.
    /// </summary>
    private Vector3 m_v3ChuanOriPos ;
    private Vector3 m_v3ChuanUpPos ;

    private string m_sAniIsLandClick = "click";
    private string m_sAniChuanNormal = "daiji";
    private string m_sAniChuanChoose = "dianji";
    private bool m_bInited = false;

    private Vector3 m_v3OriPos = Vector3.zero;
    private Vector3 m_v3UpPos = Vector3.zero;
    private float m_fUpPos = 13;

    public GameObject m_goClickEX;
    public GameObject m_goChooseEX;
    public GameObject m_goClickEXDi;
    public GameObject m_goChooseEXDi;
	// Use this for initialization
	void Awake () {
        Init();
	}

    void Init()
    {
        if (m_bInited)
            return;

        m_bInited = true;
        m_aniIsland = m_goIsland.GetComponent<Animator>();
        m_aniChuan = m_goHaiDaoChuan.GetComponent<Animation>();
        m_goIsland.SetActive(true);
        m_goHaiDaoChuan.SetActive(true);

        m_v3OriPos = m_aniIsland.transform.localPosition;
        m_v3UpPos = m_v3OriPos;
        m_v3UpPos.y += m_fUpPos;

        // Cached here, before OnNormal's first tween, so the start position is the one the scene
        // began with.
        m_v3ChuanOriPos = m_goHaiDaoChuan.transform.localPosition;
        m_v3ChuanUpPos = m_v3ChuanOriPos;
        m_v3ChuanUpPos.y += m_fUpPos;

        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        OnNormal();
    }

    void Start ()
    {
        
    }

    override public void OnNormal()
    {
        base.OnNormal();

        KillMoveTween();
        KillChuanMoveTween();
        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3OriPos, 0.2f).SetEase(Ease.Linear);
        m_twChuanMove = m_goHaiDaoChuan.transform.DOLocalMove(m_v3ChuanOriPos, 0.2f).SetEase(Ease.Linear);


        // The idle clip plays only if it exists; the indexer returns null for unknown names.
        if (m_aniChuan && m_aniChuan[m_sAniChuanNormal])
        {
            m_aniChuan.Play(m_sAniChuanNormal);
        }
        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEXDi.SetActive(false); 
        m_goChooseEX.SetActive(false);
    }

    override public void OnChoose()
    {
        base.OnChoose();
        KillMoveTween();
        KillChuanMoveTween();
        m_aniIsland.SetTrigger(m_sAniIsLandClick);

        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3UpPos, 0.2f).SetEase(Ease.Linear);
        m_twChuanMove = m_goHaiDaoChuan.transform.DOLocalMove(m_v3ChuanUpPos, 0.2f).SetEase(Ease.Linear);

        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false); 
        m_goChooseEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goClickEX.SetActive(true);
        m_goClickEXDi.SetActive(true);
        m_goChooseEXDi.SetActive(true);
        m_goChooseEX.SetActive(true);

        // CompleteOthers queues the idle clip behind the choose clip, so m_goHaiDaoChuan returns
        // to idle once the choose clip ends, with both clips checked first.
        if (m_aniChuan && m_aniChuan[m_sAniChuanChoose] && m_aniChuan[m_sAniChuanNormal])
        {
            m_aniChuan.CrossFadeQueued(m_sAniChuanChoose, 0, QueueMode.PlayNow);
            m_aniChuan.CrossFadeQueued(m_sAniChuanNormal, 0, QueueMode.CompleteOthers);
        }
    }
    private void KillChuanMoveTween()
    {
        if (m_twChuanMove != null)
        {
            m_twChuanMove.Kill();
            m_twChuanMove = null;
        }
    }

    private void KillMoveTween()
    {
        if (m_twIslandMove != null)
        {
            m_twIslandMove.Kill();
            m_twIslandMove = null;
        }
    }
}
