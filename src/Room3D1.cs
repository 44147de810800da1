/*
 * Drives a selectable island with an Animator, a companion object m_goPangXie with legacy
 * Animation clips, and a set of effect objects. OnNormal hides m_goPangXie, tweens the island back
 * to its start local position over 0.2 s and shows only the normal effect. OnChoose fires the
 * island click trigger, raises the island, shows m_goPangXie playing its click then choose clips,
 * and swaps in the click and choose effects. Init runs from Awake and ends in OnNormal, so the
 * item starts in its normal state.
 */
using UnityEngine;
using DG.Tweening;

public class Room3D1 : Room3DBase
{
    public GameObject m_goIsland;
    public GameObject m_goPangXie;

    private Animator m_aniIsland;
    private Animation m_aniPangXie;

    private string m_sAniIsLandClick = "click";
    private string m_sAniPangXieClick = "dianji";
    private string m_sAniPangXieChoose= "xuanzhong";
    private bool m_bInited = false;
    private Tweener m_twIslandMove = null;

    private Vector3 m_v3OriPos = Vector3.zero;
    private Vector3 m_v3UpPos = Vector3.zero;
    /// <summary>
    /// Upward offset added to the island's start y; a start y of 2 gives a raised y of 15.
    /// </summary>
    private float m_fUpPos = 13;

    public GameObject m_goNormalEX;
    public GameObject m_goClickEX;
    public GameObject m_goChooseEX;
    public GameObject m_goClickEXDi;
    public GameObject m_goChooseEXDi;
	
	private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // Guard so the start position is cached once, before any tween has moved the island.
        if (m_bInited)
            return;

        m_bInited = true;
        m_aniIsland = m_goIsland.GetComponent<Animator>();
        m_aniPangXie = m_goPangXie.GetComponent<Animation>();
        m_goIsland.SetActive(true);
        m_goPangXie.SetActive(false);

        m_v3OriPos = m_aniIsland.transform.localPosition;
        m_v3UpPos = m_v3OriPos;
        m_v3UpPos.y += m_fUpPos;

        m_goNormalEX.SetActive(true);
        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        OnNormal();
    }

    private void Start()
    {

    }

    override public void OnNormal()
    {
        base.OnNormal();
        m_goPangXie.SetActive(false);

        KillMoveTween();
        // The earlier tween is killed first so two tweens never drive the same localPosition at
        // once.
        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3OriPos, 0.2f).SetEase(Ease.Linear);

        m_goNormalEX.SetActive(true);
        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEXDi.SetActive(false);
    }

    override public void OnChoose()
    {
        base.OnChoose();
        KillMoveTween();
        m_aniIsland.SetTrigger(m_sAniIsLandClick);
        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3UpPos, 0.2f).SetEase(Ease.Linear);
        m_goPangXie.SetActive(false);
        // Switching off then on reruns the object's enable step even when it was already showing.
        m_goPangXie.SetActive(true);
        // The indexer yields null for a missing clip, so both clips are checked first; PlayNow
        // starts the click clip at once and CompleteOthers starts the choose clip after it ends.
        if (m_aniPangXie && m_aniPangXie[m_sAniPangXieClick] && m_aniPangXie[m_sAniPangXieChoose])
        {
            m_aniPangXie.CrossFadeQueued(m_sAniPangXieClick, 0, QueueMode.PlayNow);
            m_aniPangXie.CrossFadeQueued(m_sAniPangXieChoose, 0, QueueMode.CompleteOthers);
        }


        m_goNormalEX.SetActive(false);
        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false); 
        m_goChooseEX.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        m_goClickEX.SetActive(true);
        m_goClickEXDi.SetActive(true);
        m_goChooseEX.SetActive(true);
        m_goChooseEXDi.SetActive(true);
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
