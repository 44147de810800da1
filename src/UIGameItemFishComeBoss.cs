using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The boss picture of the "boss is coming" tip (UIGamePanelTipFishCome): it grows in, stays while
/// the tip shows and then shrinks away and removes itself. The callbacks, when given, run when it
/// has grown in and when it is gone.
/// </summary>
public class UIGameItemFishComeBoss : MonoBehaviour
{
    Action AcShowDone;
    Action AcHideDone;

    private float m_fScaleTime = 0.4f;
    private float m_fStayTime = 3.2f;

    public void SetCallBack(Action AcShowDone, Action AcHideDone)
    {
        this.AcShowDone = AcShowDone;
        this.AcHideDone = AcHideDone;
    }

    void Start()
    {
        Sequence seq = DOTween.Sequence();
        transform.localScale = Vector3.zero;
        seq.Append(transform.DOScale(Vector3.one, m_fScaleTime).SetEase(Ease.OutBack));
        seq.AppendCallback(() => { if (AcShowDone != null) AcShowDone(); });
        seq.AppendInterval(m_fStayTime);
        seq.Append(transform.DOScale(Vector3.zero, m_fScaleTime).SetEase(Ease.InBack));
        seq.OnComplete(() =>
        {
            if (AcHideDone != null)
            {
                AcHideDone();
            }
            Destroy(gameObject);
        });
    }

    void OnDestroy()
    {
        transform.DOKill();
    }
}
