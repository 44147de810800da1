/*
 * Fills the scroll list once, on the first Show, with a row for every fish-sprite key that parses
 * as an integer, sorted by number; later opens reuse those rows. Each row looks up its icon, name
 * and price by that type in separate dictionaries, so a type missing from the name or price table
 * still gets a row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fish species list of the game menu: every fish type that has a picture, with its name and
/// its price (BirdPrice from GameCfg).
/// </summary>
public class UIGamePanelYuZhong : UIPanelBase
{
    const string TAG = "UIGamePanelYuZhong-> ";

    public static UIGamePanelYuZhong instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;
    private GameObject m_goItemModel;
    /// <summary>
    /// Set on the first CreateItems, so the rows are not cloned again when the panel reopens.
    /// </summary>
    private bool m_bCreated;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelYuZhong");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = m_trSelfPanel.FindChild("ButtonBlack").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("ScrollViewYuZhong").GetComponent<ScrollRect>().content.FindChild("Item").gameObject;
        m_goItemModel.SetActive(false);

        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        Hide(false);
    }

    /// <summary>
    /// Both the exit button and the background button close the panel.
    /// </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        Hide();
    }

    public override void Show()
    {
        CreateItems();
        base.Show();
    }

    void CreateItems()
    {
        if (m_bCreated)
        {
            return;
        }
        m_bCreated = true;

        List<int> liFishType = new List<int>();
        // Keys that are not integers are skipped.
        foreach (string sKey in AssetsLoadCtr.s_dtyFishTypeSp.Keys)
        {
            int nType;
            if (int.TryParse(sKey, out nType))
            {
                liFishType.Add(nType);
            }
        }
        // Sorting as ints puts type 10 after type 9, which string order would not.
        liFishType.Sort();

        foreach (int nType in liFishType)
        {
            Transform trItem = UtilExtension.CloneItem(m_goItemModel).transform;
            Util.MatchingSpriteFromDty(trItem.FindChild("ImageIcon").GetComponent<Image>(), nType.ToString(), AssetsLoadCtr.s_dtyFishTypeSp);
            string sName;
            // A type with no name leaves sName null.
            AssetsLoadCtr.s_dtyFishName.TryGetValue(nType.ToString(), out sName);
            trItem.FindChild("TextName").GetComponent<Text>().text = sName;
            int nPrice;
            // The price key is "BirdPrice" plus the type, e.g. "BirdPrice12" for type 12; a
            // missing key leaves 0, shown as "0倍".
            AssetsLoadCtr.s_dtyFishPrice.TryGetValue("BirdPrice" + nType, out nPrice);
            trItem.FindChild("TextPrice").GetComponent<Text>().text = nPrice + "倍";
        }
    }
}
