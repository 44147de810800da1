/*
 * Fish-themed loading panel. Awake finds its child UI by name, registers itself in the static
 * instance, and starts hidden. StartLoad resets the bar, shows a random tip, and begins swapping
 * the fish sprite every 0.1 seconds. The loader then calls SetProgress with values from 0 to 1.
 * Hide and OnDestroy stop the sprite swapping.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 鱼的加载页面
/// </summary>
public class UILoadPanelGameLoad : UIPanelBase
{
    /// <summary>
    /// Assigned in Awake, so callers can use it only after this component has awoken.
    /// </summary>
    public static UILoadPanelGameLoad instance = null;

    /// <summary>
    /// 自己Panel
    /// </summary>
    private Transform m_trSelfPanel;

    /// <summary>
    /// 图片鱼
    /// </summary>
    private Image m_imgFish;

    /// <summary>
    /// 进度条图片
    /// </summary>
    private Image m_imgProgress;

    /// <summary>
    /// 进度文本
    /// </summary>
    private Text m_txPropgress;

    /// <summary>
    /// 提示文本
    /// </summary>
    private Text m_txTip;

    /// <summary>
    /// 进度文本位置，用于让文本跟随进度条变化
    /// </summary>
    private RectTransform m_rtrTextProgressPos;

    /// <summary>
    /// 进度条图片x的宽度
    /// </summary>
    private float m_fImgProgressWidth;

    /// <summary>
    /// 进度文本位置
    /// </summary>
    private Vector2 m_v2TextProgressPos = Vector2.zero;

    /// <summary>
    /// 提示文本背景
    /// </summary>
    private GameObject m_goTipBg;

    /// <summary>
    /// 鱼的动态图片计时
    /// </summary>
    private float m_fChangeTipTimeDelta = 3f;

    /// <summary>
    /// 当前Sprite的ID
    /// </summary>
    private int m_nCurSpId = 1;

    void Awake()
    {
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelGameLoad");
        SetSelfAndContent(m_trSelfPanel, null, UIPanelBase.EmShowType.None, Ease.Linear);

        m_imgFish = m_trSelfPanel.FindChild("ImageFish").GetComponent<Image>();
        m_imgProgress = m_trSelfPanel.FindChild("ImageProgress").GetComponent<Image>();
        m_txPropgress = m_trSelfPanel.FindChild("TextProgress").GetComponent<Text>();
        m_txTip = m_trSelfPanel.FindChild("TextTip").GetComponent<Text>();

        m_rtrTextProgressPos = m_txPropgress.GetComponent<RectTransform>();
        m_v2TextProgressPos = m_rtrTextProgressPos.anchoredPosition;
        // The bar width is read only once, so text placement assumes the width never changes.
        m_fImgProgressWidth = m_imgProgress.GetComponent<RectTransform>().sizeDelta.x;
        m_goTipBg = m_trSelfPanel.FindChild("ImageTipBg").gameObject;

        base.Hide(true);
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    public void StartLoad()
    {
        SetProgress(0);
        ChangeTip();
        // InvokeRepeating looks up the method by its string name, so renaming ChangeSprite would
        // silently stop the animation.
        InvokeRepeating("ChangeSprite", 0, 0.1f);
    }

    /// <summary>
    /// 设置进度显示
    /// </summary>
    /// <param name="fProgress">0-1</param>
    public void SetProgress(float fProgress)
    {
        m_imgProgress.fillAmount = fProgress;
        // The integer cast truncates, so a progress of 0.999 displays "99%".
        m_txPropgress.text = ((int)(fProgress * 100)) + "%";

        // Moves the text from -width/2 at progress 0 to +width/2 at progress 1, keeping its
        // original y. For example, with a width of 600 at 0.25, x = -300 + 150 = -150.
        m_v2TextProgressPos.x = -m_fImgProgressWidth * 0.5f + fProgress * m_fImgProgressWidth;
        m_rtrTextProgressPos.anchoredPosition = m_v2TextProgressPos;
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        // Stops the sprite cycling so a hidden panel does not keep swapping images.
        CancelInvoke("ChangeSprite");
    }

    private void ChangeTip()
    {
        if (AssetsLoadCtr.s_liLoadTipText.Count > 0)
        {
            // The integer Random.Range excludes its maximum, so any index it returns is valid.
            int nTipId = UnityEngine.Random.Range(0, AssetsLoadCtr.s_liLoadTipText.Count);
            m_txTip.text = AssetsLoadCtr.s_liLoadTipText[nTipId];
        }
    }

    private void OnDestroy()
    {
        CancelInvoke("ChangeSprite");
    }

    /// <summary>
    /// 改变Sprite，让他成为动态图
    /// </summary>
    private void ChangeSprite()
    {
        // Sprite keys run from "1" to Count. After the last key, the cycle wraps back to 1.
        if (m_nCurSpId > AssetsLoadCtr.s_dtyResLoadFishSp.Count)
        {
            m_nCurSpId = 1;
        }

        Util.MatchingSpriteFromDty(m_imgFish, m_nCurSpId.ToString(), AssetsLoadCtr.s_dtyResLoadFishSp, false);
        m_nCurSpId++;
    }
}
