/*
 * Plays a single wave image sweeping across the screen. StarMove places the wave at x -900, shows
 * it and restarts one reusable linear tween to x 900 over five seconds, which deactivates the
 * image on completion. The tween is created once with auto-kill off so it can be restarted, and
 * OnDestroy kills it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelWave : MonoBehaviour
{
    private const string TAG = "UIGamePanelWave-> ";
    public static UIGamePanelWave instance;
    private Transform m_trSelfPanel;
    private GameObject m_goWave;
    private Tweener m_twWaveMove;
    private float m_fStartLocalPosX = -900;
    private float m_fEndLocalPosX = 900;
    private float m_fMoveTime = 5f;
    
    private void Awake()
    {
        // Only the first instance initialises; a later copy returns early and leaves its fields
        // unset.
        if (instance != null) return;
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelWave");
        m_trSelfPanel.gameObject.SetActive(true);
        m_goWave = m_trSelfPanel.FindChild("ImageWave").gameObject;
        m_goWave.SetActive(false);
    }

    private void CreateWaveMoveTween()
    {
        if (m_twWaveMove == null)
        {
            m_twWaveMove = m_goWave.transform.DOLocalMoveX(m_fEndLocalPosX, m_fMoveTime).SetEase(Ease.Linear)
                .OnComplete(OnMoveDone);
            m_twWaveMove.SetAutoKill(false);
            // Rewinding right away keeps the newly created tween from moving the wave until
            // Restart is called.
            m_twWaveMove.Rewind(true);
        }
    }

    private void OnMoveDone()
    {
        m_goWave.SetActive(false);
    }

    public void StarMove()
    {
        var p = m_goWave.transform.localPosition;
        p.x = m_fStartLocalPosX;
        m_goWave.transform.localPosition = p;
        m_goWave.SetActive(true);
        CreateWaveMoveTween();
        m_twWaveMove.Restart(true);
    }

    private void OnDestroy()
    {
        if (m_twWaveMove != null)
        {
            m_twWaveMove.Kill();
            m_twWaveMove = null;
        }
    }
}
