/*
 * Shows a pop-up of reward tiles. All three Set overloads end in the array form. It destroys the
 * tiles made by the last call, clones one tile per reward from a hidden template, and returns the
 * panel so that Show can be chained. Sure and backdrop clicks only close the panel; the tiles stay
 * until the next Set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward pop-up: Set lays out one UIPublicItemGetItem tile per reward and returns the panel, so
/// callers write Set(..).Show().
/// </summary>
public class UIPublicPanelGetItem : UIPanelBase
{
    public static UIPublicPanelGetItem instance;

    private Transform m_trSelfPanel;
    private Button m_btnSure;
    private Button m_btnBlack;
    private GameObject m_goItemModel;
    /// <summary>
    /// Tiles from the last Set. The template is not in this list, so clearing the list never
    /// destroys it.
    /// </summary>
    private List<GameObject> m_liItemObj = new List<GameObject>();

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelGetItem");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("PanelItemList/Item").gameObject;
        m_goItemModel.SetActive(false);
        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    public UIPublicPanelGetItem Set(GlobalDef.tagPropItemInfo PropItemInfo)
    {
        return Set(new GlobalDef.tagPropItemInfo[] { PropItemInfo });
    }

    public UIPublicPanelGetItem Set(List<GlobalDef.tagPropItemInfo> liPropItemInfo)
    {
        // ToArray copies the list, so later changes to the caller's list do not reach the tiles.
        return Set(liPropItemInfo.ToArray());
    }

    /// <summary>
    /// The tiles of the last Set are destroyed first, so a second reward replaces the first.
    /// </summary>
    public UIPublicPanelGetItem Set(GlobalDef.tagPropItemInfo[] aryPropItemInfo)
    {
        foreach (GameObject go in m_liItemObj)
        {
            Destroy(go);
        }
        m_liItemObj.Clear();
        // An empty array leaves no tiles, and Set still returns the panel.
        for (int i = 0; i < aryPropItemInfo.Length; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            // Each tile gets its index along with the prop id and count, both cast to int.
            Util.AddAnyComponent<UIPublicItemGetItem>(goItem).Set(i, (int)aryPropItemInfo[i].dwPropID, (int)aryPropItemInfo[i].dwCount);
            m_liItemObj.Add(goItem);
        }
        return this;
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        Hide(true);
    }
}
