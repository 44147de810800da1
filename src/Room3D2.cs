/*
 * Drives a selectable island whose choose state also brings up m_goZhengZhu. OnChoose fires the
 * island click trigger, raises the island by 13, puts m_goZhengZhu at the down marker, turns on
 * the click and choose effects, then starts ShowZhenZhu. That coroutine tweens m_goZhengZhu to the
 * up marker over 0.3 s and then plays its open clip. OnNormal stops the coroutine and both tweens,
 * hides m_goZhengZhu and slides the island back. Init runs once from Awake and ends in OnNormal.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
public class Room3D2 : Room3DBase
{
    public GameObject m_goIsland;
    public GameObject m_goZhengZhu;
    public Transform m_trZhengZhuUpPos;
    public Transform m_trZhengZhuDownPos;

    private Animator m_aniIsland;
    private Animation m_aniZhengZhu;
    private Tweener m_twIslandMove = null;
    private Tweener m_twZhengZhuMove = null;

    private string m_sAniIsLandClick = "click";
    private string m_sAniZhengZhuOpen = "open";
    private string m_sAniZhengZhuClose = "close";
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
        m_aniZhengZhu = m_goZhengZhu.GetComponent<Animation>();
        m_goIsland.SetActive(true);
        m_goZhengZhu.SetActive(false);

        m_v3OriPos = m_aniIsland.transform.localPosition;
        m_v3UpPos = m_v3OriPos;
        m_v3UpPos.y += m_fUpPos;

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
        // Stopping by name matches the string used in StartCoroutine; it ends a pending
        // ShowZhenZhu so it does not resume after deselection.
        StopCoroutine("ShowZhenZhu");

        KillMoveTween();
        KillZhengZhuMoveTween();
        m_goZhengZhu.SetActive(false);
        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3OriPos, 0.2f).SetEase(Ease.Linear);

        
        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
    }

    override public void OnChoose()
    {
        base.OnChoose();
        KillMoveTween();
        KillZhengZhuMoveTween();
        m_goZhengZhu.SetActive(false);

        m_aniIsland.SetTrigger(m_sAniIsLandClick);

        m_twIslandMove = m_goIsland.transform.DOLocalMove(m_v3UpPos, 0.2f).SetEase(Ease.Linear);

        // Each choose restarts the rise from the down marker, whatever position an earlier rise
        // left it at.
        m_goZhengZhu.transform.localPosition = m_trZhengZhuDownPos.localPosition;
        m_goZhengZhu.SetActive(true);

        m_goClickEX.SetActive(false);
        m_goClickEXDi.SetActive(false); 
        m_goChooseEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goClickEX.SetActive(true);
        m_goClickEXDi.SetActive(true);
        m_goChooseEXDi.SetActive(true);
        m_goChooseEX.SetActive(true);

        StartCoroutine("ShowZhenZhu");
    }

    IEnumerator ShowZhenZhu()
    {
        m_twZhengZhuMove = m_goZhengZhu.transform.DOLocalMove(m_trZhengZhuUpPos.localPosition, 0.3f);
        // The wait matches the 0.3 s tween, so the open clip starts once m_goZhengZhu reaches the
        // up marker.
        yield return new WaitForSeconds(0.3f);

        // The clip is looked up first because the indexer gives null when no clip of that name
        // exists.
        if (m_aniZhengZhu && m_aniZhengZhu[m_sAniZhengZhuOpen])
        {
            m_aniZhengZhu.Play(m_sAniZhengZhuOpen);
        }
    }

    /// <summary>
    /// Called before any new rise and on deselect, so an earlier rise tween stops moving
    /// m_goZhengZhu.
    /// </summary>
    private void KillZhengZhuMoveTween()
    {
        if (m_twZhengZhuMove != null)
        {
            m_twZhengZhuMove.Kill();
            m_twZhengZhuMove = null;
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
