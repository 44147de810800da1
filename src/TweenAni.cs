/*
 * Gives the object a pop-in effect each time it is enabled. One scale tween, from 0.3 to 1 over
 * 0.3 s with an overshooting ease, is built once, replayed by OnEnable, paused by OnDisable and
 * killed on destroy.
 */
using DG.Tweening;
using UnityEngine;

public class TweenAni : MonoBehaviour
{
    bool m_bInited = false;
    Tweener m_twShow1;

    void Awake()
    {
        Init();
    }

    private void OnEnable()
    {
        Init();
        if (m_twShow1 != null) m_twShow1.Restart();
    }

    private void OnDisable()
    {
        if (m_twShow1 != null) m_twShow1.Pause();
    }

    void Init()
    {
        // Awake and OnEnable both call Init, so this flag stops a second tween from being built.
        if (m_bInited) return;
        m_bInited = true;
        CreateTween1();
    }

    public void CreateTween1()
    {
        var v3Begin = new Vector3(0.3f, 0.3f, 0.3f);
        var v3End = new Vector3(1f, 1f, 1f);
        transform.localScale = v3Begin;
        float fDuring = 0.3f;
        m_twShow1 = transform.DOScale(v3End, fDuring).SetEase(Ease.OutBack);
        // With auto-kill off the tween survives completion, so OnEnable can restart it.
        m_twShow1.SetAutoKill(false);
    }

    void OnDestroy()
    {
        if (m_twShow1 != null)
        {
            m_twShow1.Kill(false);
            m_twShow1 = null;
        }
    }
}
