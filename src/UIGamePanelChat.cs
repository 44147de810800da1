/*
 * Builds the emoticon and phrase buttons from the loaded chat tables once, then shows one of the
 * two lists beside the local seat. Each button carries its ID and the VIP level it needs. A click
 * checks that level against DataStorage.FishParamResult.nVipOrder, sends the ID through
 * GameLogic.ClientSendChat and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using RENLADOR;

/// <summary>
/// Chat picker of the local seat: emoticons and phrases from ChatConfig, each with the VIP level
/// it needs. A pick is sent to the table (ClientSendChat) and the server echoes it to every seat.
/// </summary>
public class UIGamePanelChat : UIPanelBase
{
    const string TAG = "UIGamePanelChat-> ";

    public static UIGamePanelChat instance;

    public enum EnChatType
    {
        Emoticon,
        Phrases
    }

    private Transform m_trSelfPanel;
    private RectTransform m_rtContent;
    private Button m_btnBlack;
    private Button m_btnEmoticon;
    private Button m_btnPhrases;
    private GameObject m_goListEmoticon;
    private GameObject m_goListPhrases;
    private GameObject m_goItemEmoticon;
    private GameObject m_goItemPhrase;
    private bool m_bCreated;

    /// <summary>
    /// Anchored positions for the content box, mirrored in x so the picker opens on the side of the
    /// local seat.
    /// </summary>
    private Vector2 m_v2LeftPos = new Vector2(-420, -120);
    private Vector2 m_v2RightPos = new Vector2(420, -120);

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelChat");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.None);
        m_rtContent = trContent.GetComponent<RectTransform>();

        m_btnBlack = m_trSelfPanel.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnEmoticon = trContent.FindChild("ButtonEmoticon").GetComponent<Button>();
        m_btnPhrases = trContent.FindChild("ButtonPhrases").GetComponent<Button>();
        m_goListEmoticon = trContent.FindChild("ScrollViewEmoticon").gameObject;
        m_goListPhrases = trContent.FindChild("ScrollViewPhrases").gameObject;
        m_goItemEmoticon = m_goListEmoticon.GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        m_goItemPhrase = m_goListPhrases.GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        m_goItemEmoticon.SetActive(false);
        m_goItemPhrase.SetActive(false);

        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnEmoticon.onClick.AddListener(() => { OnClick(m_btnEmoticon); });
        m_btnPhrases.onClick.AddListener(() => { OnClick(m_btnPhrases); });

        Hide(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnBlack)
        {
            Hide(false);
        }
        else if (btn == m_btnEmoticon)
        {
            ShowList(EnChatType.Emoticon);
        }
        else if (btn == m_btnPhrases)
        {
            ShowList(EnChatType.Phrases);
        }
    }

    /// <summary>
    /// Opens beside the local seat: bIsLeft for the seats on the left side.
    /// </summary>
    public void Show(bool bIsLeft)
    {
        // Items are built on the first Show, not in Awake; later calls return at once, so table
        // changes after that are not picked up.
        CreateItems();
        m_rtContent.anchoredPosition = bIsLeft ? m_v2LeftPos : m_v2RightPos;
        // Every opening starts on the emoticon tab, whichever tab was shown last.
        ShowList(EnChatType.Emoticon);
        base.Show();
    }

    void ShowList(EnChatType emType)
    {
        m_goListEmoticon.SetActive(emType == EnChatType.Emoticon);
        m_goListPhrases.SetActive(emType == EnChatType.Phrases);
    }

    void CreateItems()
    {
        if (m_bCreated)
        {
            return;
        }
        m_bCreated = true;

        ArrangeDictionary<int, int> dtyEmoticonVip = AssetsLoadCtr.s_dtyChatEmoticonsVip;
        // Keys and Values are index-aligned, so entry i pairs emoticon ID Keys[i] with its VIP
        // level Values[i], in the table's order.
        for (int i = 0; i < dtyEmoticonVip.Count; i++)
        {
            int nID = dtyEmoticonVip.Keys[i];
            int nVip = dtyEmoticonVip.Values[i];
            GameObject goItem = UtilExtension.CloneItem(m_goItemEmoticon);
            Util.MatchingSpriteFromDty(goItem.GetComponent<Image>(), nID.ToString(), AssetsLoadCtr.s_dtyChatEmoticons);
            // nID and nVip are declared inside the loop body, so each listener captures its own
            // copy instead of the last iteration's values.
            goItem.GetComponent<Button>().onClick.AddListener(() => { OnItemClick(EnChatType.Emoticon, nID, nVip); });
        }

        ArrangeDictionary<int, string> dtyPhrases = AssetsLoadCtr.s_dtyChatPhrases;
        for (int i = 0; i < dtyPhrases.Count; i++)
        {
            int nID = dtyPhrases.Keys[i];
            // A phrase with no entry in the VIP table needs level 0.
            int nVip = AssetsLoadCtr.s_dtyChatPhrasesVip.ContainsKey(nID) ? AssetsLoadCtr.s_dtyChatPhrasesVip[nID] : 0;
            GameObject goItem = UtilExtension.CloneItem(m_goItemPhrase);
            goItem.transform.FindChild("Text").GetComponent<Text>().text = dtyPhrases.Values[i];
            goItem.GetComponent<Button>().onClick.AddListener(() => { OnItemClick(EnChatType.Phrases, nID, nVip); });
        }
    }

    void OnItemClick(EnChatType emType, int nID, int nVip)
    {
        AudioCtr.instance.PlayKeySound();
        // Strictly less: a player whose level equals the requirement may use the item, e.g. level
        // 3 passes an item needing VIP3 but level 2 does not.
        if (DataStorage.FishParamResult.nVipOrder < nVip)
        {
            UIPublicSmallTip.instance.AddMsg("VIP" + nVip + "以上才可使用");
            return;
        }
        if (emType == EnChatType.Emoticon)
        {
            // The emoticon ID goes in the first argument and the phrase ID in the second; the
            // unused one is sent as 0.
            GameLogic.instance.ClientSendChat((uint)nID, 0);
        }
        else
        {
            GameLogic.instance.ClientSendChat(0, (uint)nID);
        }
        // The panel closes only after a send; the VIP refusal above leaves it open for another
        // pick.
        Hide(false);
    }
}
