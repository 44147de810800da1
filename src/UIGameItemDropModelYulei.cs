using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The card of torpedoes a seat got from a drop (UIDropsCtr.DropYuLeiUI): one icon with its count
/// per torpedo type, under a light that goes off before the card flies to the seat.
/// </summary>
public class UIGameItemDropModelYulei : MonoBehaviour
{
    GameObject m_goLight;
    GameObject m_goItemModel;
    List<GameObject> m_liItems = new List<GameObject>();
    bool m_bInited;

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_goLight = transform.FindChild("ImageLight").gameObject;
        m_goItemModel = transform.FindChild("PanelList/Item").gameObject;
        m_goItemModel.SetActive(false);
    }

    public void Set(List<GlobalDef.tagPropItemInfo> liItem)
    {
        CheckInit();
        // The card is pooled, so the icons of its last use go first.
        foreach (GameObject goItem in m_liItems)
        {
            Destroy(goItem);
        }
        m_liItems.Clear();
        for (int i = 0; i < liItem.Count; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            Util.AddAnyComponent<UIItemShareReward>(goItem).Set(i, (int)liItem[i].dwPropID, (int)liItem[i].dwCount);
            m_liItems.Add(goItem);
        }
        ShowLight(true);
    }

    public void ShowLight(bool bShow)
    {
        CheckInit();
        m_goLight.SetActive(bShow);
    }
}
