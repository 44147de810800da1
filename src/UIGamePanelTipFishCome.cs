/*
 * Shows a timed "fish incoming" banner: a caller sets the tip kind and fish number with Set, then
 * calls Show. Show fades the content background in. For a boss tip it clones a model looked up by
 * fish number under m_trPanelBigFish; for a group tip it fades the group-fish image in and out. In
 * both cases DelayHideContent runs four seconds later and fades the background out. The background
 * fade is held in one field, so each new fade kills the previous one first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelTipFishCome : MonoBehaviour
{
    public enum EmTipType
    {
        BossFish,
        GroupFish
    }

    public static UIGamePanelTipFishCome instance;

    private Transform m_trSelfPanel;
    private GameObject m_goPanelGroupFish;
    public Transform m_trPanelBigFish;

    private Image m_imgGroupFish;

    private EmTipType m_emTipType;
    private int m_nFishType;

    private Transform m_trContent;
    private Image m_imgBg;
    private Tweener m_twContentBg;
    /// <summary>
    /// Fully transparent black; ShowContent resets the background to this before fading alpha to 1,
    /// so every show starts from invisible.
    /// </summary>
    private readonly Color m_colorShow = new Color(0, 0, 0, 0);
    private Transform m_trBigFishModel;


    private void Awake()
    {
        // Only the first instance becomes the shared singleton; Set returns that instance rather
        // than this.
        if (instance == null) instance = this;
        m_trSelfPanel = transform.FindChild("PanelTipFishCome");
        m_trContent = m_trSelfPanel.FindChild("PanelContent");
        m_imgBg = m_trContent.GetComponent<Image>();

        var transformPanelGroupFish = m_trContent.FindChild("PanelGroupFish");
        m_goPanelGroupFish = transformPanelGroupFish.gameObject;
        m_imgGroupFish = transformPanelGroupFish.FindChild("ImageGroupFish").GetComponent<Image>();
        m_trSelfPanel.gameObject.SetActive(true);
        m_trContent.gameObject.SetActive(true);

        // The background starts disabled, and ShowContent(false) still runs a one-second fade to
        // alpha 0 that disables it again on completion.
        m_imgBg.enabled = false;
        ShowContent(false);
    }


    private void ShowContent(bool bShow)
    {
        // Killing the running fade stops a pending fade-out's OnComplete from disabling the image
        // after a new fade-in has started.
        if (m_twContentBg != null)
        {
            m_twContentBg.Kill();
            m_twContentBg = null;
        }

        if (bShow)
        {
            m_imgBg.color = m_colorShow;
            m_imgBg.enabled = bShow;
            m_twContentBg = m_imgBg.DOFade(1, 1);
        }
        else
        {
            m_twContentBg = m_imgBg.DOFade(0, 1).OnComplete(() => { m_imgBg.enabled = false; });
        }
    }

    private void DelayHideContent()
    {
        ShowContent(false);
    }


    public UIGamePanelTipFishCome Set(EmTipType emTipType, int nFishType)
    {
        m_emTipType = emTipType;
        m_nFishType = nFishType;
        // Returning the static instance allows chained calls such as instance.Set(type,
        // fish).Show().
        return instance;
    }

    public void Show()
    {
        switch (m_emTipType)
        {
            case EmTipType.BossFish:
                // Cancelling the pending hide first means a tip arriving within four seconds of
                // another restarts the four-second window instead of being cut short by the
                // earlier timer.
                CancelInvoke(nameof(DelayHideContent));
                ShowContent(true);
                // Boss models are children of m_trPanelBigFish named by fish number, e.g. fish
                // type 25 looks up a child named "25".
                m_trBigFishModel = m_trPanelBigFish.FindChild(m_nFishType.ToString());
                if (m_trBigFishModel == null)
                {
                    Debug.LogError("BOSS鱼提示，鱼种未找到：" + m_nFishType);
                    // With no model found, the faded-in background is still hidden after the usual
                    // four seconds.
                    Invoke(nameof(DelayHideContent), 4);
                    return;
                }

                // The clone is parented to the content panel and reset to unit scale and the
                // origin, so it sits centred whatever the template's own transform was.
                var ins = Instantiate(m_trBigFishModel.gameObject);
                var mBigFishTip = ins.GetComponent<UIGameItemFishComeBoss>();
                mBigFishTip.SetCallBack(null, null);

                ins.transform.SetParent(m_trContent);
                ins.transform.localScale = Vector3.one;
                ins.transform.localPosition = Vector3.zero;
                ins.SetActive(true);

                AudioCtr.instance.PlayEffectAudio("warning");

                Invoke(nameof(DelayHideContent), 4);
                break;
            case EmTipType.GroupFish:
                CancelInvoke(nameof(DelayHideContent));
                ShowContent(true);
                m_goPanelGroupFish.gameObject.SetActive(true);
                CreateImageTween(m_imgGroupFish);

                Invoke(nameof(DelayHideContent), 4);
                break;
        }
    }

    /// <summary>
    /// Builds a six-second sequence: the image snaps to alpha 0, fades to alpha 1 over 2 s, holds
    /// for 2 s, then fades back to 0 over 2 s, keeping the image's own RGB throughout. The optional
    /// callback runs only after the whole sequence ends.
    /// </summary>
    private void CreateImageTween(Image image, System.Action AcComplete = null)
    {
        var normalColor = image.color;
        var zeroColor = image.color;
        zeroColor.a = 0;
        var oneColor = image.color;
        oneColor.a = 1;
        var sequence = DOTween.Sequence();
        image.color = zeroColor;
        var twOne = image.DOColor(oneColor, 2);
        sequence.Append(twOne);
        sequence.AppendInterval(2);
        var twZero = image.DOColor(zeroColor, 2);
        sequence.Append(twZero);
        if (AcComplete != null)
        {
            sequence.OnComplete(() => { AcComplete(); });
        }
    }
}
