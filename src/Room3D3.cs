/*
 * Drives a selectable fish that moves itself rather than an island. OnNormal tweens the fish back
 * to its start local position over 0.2 s, hides all six effect objects and plays the idle clip.
 * OnChoose plays the click clip, queues the idle clip behind it, raises the fish by 10 and turns
 * all effects on. Init runs once from Awake, caches the start position and ends in OnNormal.
 */
using UnityEngine;
using DG.Tweening;

public class Room3D3 : Room3DBase
{
    public GameObject m_goFish;

    private Animation m_aniFish;

    private Tweener m_twFishMove = null;

    private string m_sAniFishNormal = "daiji";
    private string m_sAniFishClick = "dianji";
    private bool m_bInited = false;

    private Vector3 m_v3OriPos = Vector3.zero;
    private Vector3 m_v3UpPos = Vector3.zero;
    /// <summary>
    /// Raise is 10 here: a fish starting at local y 0 rises to y 10.
    /// </summary>
    private float m_fUpPos = 10;

    public GameObject m_goClickEX;
    public GameObject m_goClickEX2;
    public GameObject m_goChooseEX;
    public GameObject m_goChooseEX2;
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
        m_aniFish = m_goFish.GetComponent<Animation>();
        m_goFish.SetActive(true);

        m_v3OriPos = m_aniFish.transform.localPosition;
        m_v3UpPos = m_v3OriPos;
        m_v3UpPos.y += m_fUpPos;

        m_goClickEX.SetActive(false);
        m_goClickEX2.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEX2.SetActive(false);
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
        m_twFishMove = m_goFish.transform.DOLocalMove(m_v3OriPos, 0.2f).SetEase(Ease.Linear);

        m_goClickEX.SetActive(false);
        m_goClickEX2.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEX2.SetActive(false);
        // Idle only plays if a clip with that name exists; the indexer gives null otherwise.
        if (m_aniFish && m_aniFish[m_sAniFishNormal])
        {
            m_aniFish.Play(m_sAniFishNormal);
        }
    }

    override public void OnChoose()
    {
        base.OnChoose();
        KillMoveTween();
        if (m_aniFish && m_aniFish[m_sAniFishNormal] && m_aniFish[m_sAniFishClick])
        {
            // PlayNow cuts straight to the click clip and CompleteOthers holds the idle clip until
            // click finishes, so the fish returns to idle on its own.
            m_aniFish.CrossFadeQueued(m_sAniFishClick, 0, QueueMode.PlayNow);
            m_aniFish.CrossFadeQueued(m_sAniFishNormal, 0, QueueMode.CompleteOthers);
        }

        m_twFishMove = m_goFish.transform.DOLocalMove(m_v3UpPos, 0.2f).SetEase(Ease.Linear);
        // Turning every effect off before on reruns their enable step even when the fish was
        // already chosen.
        m_goClickEX.SetActive(false);
        m_goClickEX2.SetActive(false);
        m_goClickEXDi.SetActive(false);
        m_goChooseEXDi.SetActive(false);
        m_goChooseEX.SetActive(false);
        m_goChooseEX2.SetActive(false);
        m_goClickEX.SetActive(true);
        m_goClickEX2.SetActive(true);
        m_goClickEXDi.SetActive(true);
        m_goChooseEXDi.SetActive(true);
        m_goChooseEX.SetActive(true);
        m_goChooseEX2.SetActive(true);
    }

    private void KillMoveTween()
    {
        if (m_twFishMove != null)
        {
            m_twFishMove.Kill();
            m_twFishMove = null;
        }
    }
}
