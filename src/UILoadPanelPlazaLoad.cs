/*
 * Plaza loading panel that shows a numeric percentage and a row of dots lit one at a time. Awake
 * collects the Image of each child under PanelLoadingpic, registers the static instance, and hides
 * the panel. StartLoad darkens every dot and then calls ChangeSprite every 0.3 seconds; each tick
 * lights the next dot and returns the previous one to normal.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 大厅加载页面
/// </summary>
public class UILoadPanelPlazaLoad : UIPanelBase {

    public static UILoadPanelPlazaLoad instance = null;

    /// <summary>
    /// 自己Panel
    /// </summary>
    private Transform m_trSelfPanel;

    /// <summary>
    /// 进度文本
    /// </summary>
    private Text m_txProgress;

    /// <summary>
    /// 提示文本
    /// </summary>
    private Text m_txTip;

    /// <summary>
    /// 当前sp编号
    /// </summary>
    private int m_nCurSpId = 0;

    /// <summary>
    /// 上次播放的sp编号
    /// </summary>
    private int m_nLastSpId = 0;

    /// <summary>
    /// List GameObject
    /// </summary>
    private List<Image> m_liSpDot = new List<Image>();

    /// <summary>
    /// 鱼的动态图片计时
    /// </summary>
    private float m_fChangeTipTimeDelta = 3f;

    /// <summary>
    /// These strings are keys into s_dtyResLoadDotSp for the dark dot sprite and the lit one.
    /// </summary>
    private string m_sSpDotNormal = "0";
    private string m_sSpDotLight = "1";

    void Awake()
    {
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelPlazaLoad");
        SetSelfAndContent(m_trSelfPanel, null, UIPanelBase.EmShowType.None, Ease.Linear);

        m_txProgress = m_trSelfPanel.FindChild("PanelLoadingText").FindChild("TextProgress").GetComponent<Text>();

        Transform trSpDot = m_trSelfPanel.FindChild("PanelLoadingpic");
        m_liSpDot.Clear();
        // The dots are lit in the order their children appear in the hierarchy.
        foreach(Transform tr in trSpDot)
        {
            m_liSpDot.Add(tr.GetComponent<Image>());
        }

        base.Hide(true);
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    public void StartLoad()
    {
        SetProgress(0);
        ResetSprite();
        InvokeRepeating("ChangeSprite", 0, 0.3f);
    }

    /// <summary>
    /// 设置进度显示
    /// </summary>
    /// <param name="fProgress">0-1</param>
    public void SetProgress(float fProgress)
    {
        // Shows only the truncated number, without a percent sign.
        m_txProgress.text = ((int)(fProgress * 100)).ToString();
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        CancelInvoke("ChangeSprite");
    }

    private void ChangeTip()
    {
        if (AssetsLoadCtr.s_liLoadTipText.Count > 0)
        {
            int nTipId = Random.Range(0, AssetsLoadCtr.s_liLoadTipText.Count);
            m_txTip.text = AssetsLoadCtr.s_liLoadTipText[nTipId];
        }
    }

    private void OnDestroy()
    {
        CancelInvoke("ChangeSprite");
    }

    /// <summary>
    /// 重置为黑色Sp
    /// </summary>
    private void ResetSprite()
    {
        for (int i = 0; i < m_liSpDot.Count; i++)
        {
            Util.MatchingSpriteFromDty(m_liSpDot[i], m_sSpDotNormal, AssetsLoadCtr.s_dtyResLoadDotSp, false);
        }
    }

    /// <summary>
    /// 改变Sprite，让他成为动态图
    /// </summary>
    private void ChangeSprite()
    {
        // Wraps the index so the dots light in a loop. With 5 dots the order is 0, 1, 2, 3, 4, 0,
        // and so on.
        if (m_nCurSpId >= m_liSpDot.Count)
        {
            m_nCurSpId = 0;
        }
        if (m_nCurSpId >= 0 && m_nCurSpId < m_liSpDot.Count)
        {
            // On the first tick, the previous and current index are both 0, so nothing is reset.
            // With a single dot, that dot stays lit.
            if(m_nLastSpId >= 0 && m_nLastSpId != m_nCurSpId && m_nLastSpId < m_liSpDot.Count)
            {
                Util.MatchingSpriteFromDty(m_liSpDot[m_nLastSpId], m_sSpDotNormal, AssetsLoadCtr.s_dtyResLoadDotSp, false);
            }
            m_nLastSpId = m_nCurSpId;
            Util.MatchingSpriteFromDty(m_liSpDot[m_nCurSpId], m_sSpDotLight, AssetsLoadCtr.s_dtyResLoadDotSp, false);
        }
        // Advances after lighting, so the next tick moves on to the following dot.
        m_nCurSpId++;
    }
}
