/*
 * Clones a hidden emoticon or phrase template at the chair's position taken from
 * GameLogic.s_dtyPlayers and keeps the latest clone per chair in m_dtyShowing. Each clone is
 * scheduled for destruction after m_fShowTime. Chairs missing from s_dtyPlayers are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a seat's chat: the emoticon at the seat's PosChatEmoticon, the phrase bubble at its
/// PosChatPhrase, each for a few seconds. A new message of a seat replaces the one it shows.
/// </summary>
public class UIGamePanelChatShow : MonoBehaviour
{
    const string TAG = "UIGamePanelChatShow-> ";

    public static UIGamePanelChatShow instance;

    private GameObject m_goItemEmoticon;
    private GameObject m_goItemPhrase;
    private float m_fShowTime = 3f;
    /// <summary>
    /// Chair ID to its last shown clone; entries are never removed, so they may point at objects
    /// already destroyed.
    /// </summary>
    private Dictionary<int, GameObject> m_dtyShowing = new Dictionary<int, GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        Transform trSelfPanel = transform.FindChild("PanelChatShow");
        m_goItemEmoticon = trSelfPanel.FindChild("ItemEmoticon").gameObject;
        m_goItemPhrase = trSelfPanel.FindChild("ItemPhrase").gameObject;
        m_goItemEmoticon.SetActive(false);
        m_goItemPhrase.SetActive(false);
    }

    public void ShowChatEmoticon(ushort uChairID, int nEmoticonID)
    {
        if (!GameLogic.s_dtyPlayers.ContainsKey(uChairID))
        {
            return;
        }
        GameObject goItem = ShowItem(uChairID, m_goItemEmoticon, GameLogic.s_dtyPlayers[uChairID].PosChatEmoticon);
        Util.MatchingSpriteFromDty(goItem.GetComponent<Image>(), nEmoticonID.ToString(), AssetsLoadCtr.s_dtyChatEmoticons);
    }

    public void ShowChatPhrases(ushort uChairID, int nPhraseID)
    {
        // An unknown phrase ID shows nothing, since it has no text to display.
        if (!GameLogic.s_dtyPlayers.ContainsKey(uChairID) || !AssetsLoadCtr.s_dtyChatPhrases.ContainsKey(nPhraseID))
        {
            return;
        }
        GameObject goItem = ShowItem(uChairID, m_goItemPhrase, GameLogic.s_dtyPlayers[uChairID].PosChatPhrase);
        goItem.transform.FindChild("Text").GetComponent<Text>().text = AssetsLoadCtr.s_dtyChatPhrases[nPhraseID];
    }

    GameObject ShowItem(int nChairID, GameObject goModel, Vector3 v3Pos)
    {
        // The second test uses Unity's destroyed-object check: a clone that already expired after
        // m_fShowTime tests false and is not destroyed again.
        if (m_dtyShowing.ContainsKey(nChairID) && m_dtyShowing[nChairID])
        {
            Destroy(m_dtyShowing[nChairID]);
        }
        GameObject goItem = UtilExtension.CloneItem(goModel);
        goItem.transform.position = v3Pos;
        m_dtyShowing[nChairID] = goItem;
        // Each clone has its own timeout; a replaced clone is destroyed at once by the branch
        // above instead of waiting for it.
        Destroy(goItem, m_fShowTime);
        return goItem;
    }
}
