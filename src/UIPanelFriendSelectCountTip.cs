/*
 * Lets the player pick how many of one item to give, then passes the item ID and the chosen count
 * to a callback supplied by the caller. Set must run before Show: it stores the item, takes the
 * upper bound as the smaller of the owned count and the gift limit, fills the labels and resets
 * the count to the minimum. The minus, plus and all buttons, and the end of typing in the input
 * field, all go through UpdateSendCount. It clamps the value and writes it back, so the field and
 * m_nSendCount match after each change. Confirm hides the panel and then invokes the callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFriendSelectCountTip : UIPanelBase
{
    private const string TAG = "UIPanelFriendSelectCountTip-> ";
    /// <summary>
    /// Set by the first copy in Awake; other panels reach this one through it.
    /// </summary>
    public static UIPanelFriendSelectCountTip instance;

    private Transform m_trSelfPanel;
    private Image m_imgIcon;
    private Text m_txName;
    private Text m_txCount;
    private Text m_txLimit;
    private InputField m_inputCount;
    private Button m_btnDel;
    private Button m_btnAdd;
    private Button m_btnAll;
    private Button m_btnSure;//确认
    private Button m_btnExit;//退出

    /// <summary>
    /// Null means confirm only closes the panel.
    /// </summary>
    private Action<int, int> AcClickCallBack;//确定：回调道具ID,赠送数量

    private int m_nSendCount = 0;
    private int m_nPropID = 0;
    private int m_nHasCount = 0;
    /// <summary>
    /// Upper bound for the count, set in Set as the smaller of owned and limit; owning 5 with a
    /// limit of 3 gives 3.
    /// </summary>
    private int m_nSendMax = 0;
    private int m_nSendMin = 1;
    private string m_sLastValue = string.Empty;

    void Awake()
    {
        // A second copy returns here before wiring anything, so the first copy stays the one in
        // use.
        if (instance != null)
        {
            return;
        }
        instance = this;

        m_trSelfPanel = transform.FindChild("PanelFriend").FindChild("PanelSelectCountTip");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Shadow, Ease.Linear);

        // The panel starts hidden; Set followed by Show brings it up.
        Hide(false);

        m_imgIcon = trContent.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = trContent.FindChild("TextName").GetComponent<Text>();
        m_txCount = trContent.FindChild("TextCount").GetComponent<Text>();
        m_txLimit = trContent.FindChild("TextLimit").GetComponent<Text>();
        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();

        Transform trPanelCount = trContent.FindChild("PanelInputCount");
        m_inputCount = trPanelCount.FindChild("InputFieldCount").GetComponent<InputField>();
        // onEndEdit fires only when editing finishes, so typed text is clamped then and not on
        // each keystroke.
        m_inputCount.onEndEdit.AddListener(OnInputCountEnd);
        m_btnDel = trPanelCount.FindChild("ButtonDel").GetComponent<Button>();
        m_btnAdd = trPanelCount.FindChild("ButtonAdd").GetComponent<Button>();
        m_btnAll = trPanelCount.FindChild("ButtonAll").GetComponent<Button>();

        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnDel.onClick.AddListener(() => { OnClick(m_btnDel); });
        m_btnAdd.onClick.AddListener(() => { OnClick(m_btnAdd); });
        m_btnAll.onClick.AddListener(() => { OnClick(m_btnAll); });
    }

    void OnInputCountEnd(string sValue)
    {
        //强转int
        int nValue = 0;
        try
        {
            // int.Parse throws on empty, non-numeric or out-of-int-range text, and the catch
            // resets the count to the minimum; "abc" or "99999999999" both become 1.
            nValue = int.Parse(sValue);
        }
        catch (Exception)
        {
            UpdateSendCount(m_nSendMin);
            return;
        }

        // Numeric text is clamped: with a maximum of 3, typing 7 shows 3, and typing 0 or -2 shows
        // 1.
        UpdateSendCount(nValue);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit)
        {
            Hide(true);
        }
        else if (btn == m_btnSure)
        {
            Hide(true);
            if (AcClickCallBack != null)
            {
                // The callback gets the item ID and the current count, clamped to the same range
                // that UpdateSendCount uses.
                AcClickCallBack(m_nPropID, Mathf.Clamp(m_nSendCount, m_nSendMin, m_nSendMax));
            }
        }
        else if (btn == m_btnDel)
        {
            // At the minimum, minus clamps back to 1, so the count never drops below it.
            UpdateSendCount(m_nSendCount - 1);
        }
        else if (btn == m_btnAdd)
        {
            UpdateSendCount(m_nSendCount + 1);
        }
        else if (btn == m_btnAll)
        {
            // "All" jumps straight to the upper bound.
            UpdateSendCount(m_nSendMax);
        }
    }

    public UIPanelFriendSelectCountTip Set(int nPropID, string m_sPropName, int nPropCount, int nLimit, Action<int, int> AcClickCallBack)
    {
        m_nPropID = nPropID;
        m_nHasCount = nPropCount;
        m_nSendMax = Mathf.Min(nPropCount, nLimit);
        this.AcClickCallBack = AcClickCallBack;

        //图标
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp, false);
        //设置默认值
        m_nHasCount = 0;
        m_txName.text = m_sPropName;
        m_txCount.text = "拥有数量：" + nPropCount;
        m_txLimit.text = "赠送上限：" + nLimit;

        // Each Set restarts the count at the minimum, so an earlier choice does not carry over to
        // the next item.
        UpdateSendCount(m_nSendMin);

        // Returns the shared instance so callers can chain Show().
        return instance;
    }

    void UpdateSendCount(int nNewCount)
    {
        // Every count change passes through this clamp; with a minimum of 1 and a maximum of 3,
        // input 5 gives 3.
        m_nSendCount = Mathf.Clamp(nNewCount, m_nSendMin, m_nSendMax);
        m_inputCount.text = m_nSendCount.ToString();
        m_sLastValue = m_inputCount.text;
    }
}
