/*
 * Spawns and steers the YuLei-use widgets. UseYuLei clones a hidden template under the same
 * parent, activates it, adds a UIGameItemYuLeiUse script and records it in a public list.
 * YuLeiFire converts the type id and sends the fire order to every live widget in that list. When
 * the list is empty, it first creates one through UseYuLei, so the order has a widget to act on.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UIGamePanelYuLeiUse : MonoBehaviour
{
    private const string TAG = "UIGamePanelYuLeiUse-> ";

    public static UIGamePanelYuLeiUse instance;

    private GameObject m_goItemYuleiUse;
    public List<UIGameItemYuLeiUse> m_liScriptItemYuleiUse = new List<UIGameItemYuLeiUse>();
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // The template is kept inactive and is only copied; the panel that holds it is switched on
        // here.
        Transform trPanel = transform.FindChild("PanelYuLeiUse");
        m_goItemYuleiUse = trPanel.FindChild("goItemYuleiUse").gameObject;
        m_goItemYuleiUse.SetActive(false);
        trPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 使用道具；
    /// </summary>
    /// <param name="nYuLeiPropID"></param>
    public void UseYuLei(int nYuLeiPropID, int nCount, int nChairId)
    {
        GameObject goCloneUse = Instantiate(m_goItemYuleiUse);
        goCloneUse.transform.SetParent(m_goItemYuleiUse.transform.parent);
        goCloneUse.transform.GetComponent<RectTransform>().localScale = Vector3.one;
        // The clone takes the template's local position with z zeroed and a unit scale, so
        // reparenting does not leave it offset in depth or resized.
        Vector3 v3LocalPos = m_goItemYuleiUse.transform.localPosition;
        v3LocalPos.z = 0;
        goCloneUse.transform.localPosition = v3LocalPos;

        goCloneUse.SetActive(true);
        UIGameItemYuLeiUse itemScript = Util.AddAnyComponent<UIGameItemYuLeiUse>(goCloneUse);
        itemScript.UseYuLei(nYuLeiPropID, nCount, nChairId);
        m_liScriptItemYuleiUse.Add(itemScript);
    }

    public void YuLeiFire(int nChairID, int nYuleiType, int nCount, Vector3 v3TargetPos)
    {
        int nYuleiSelfTypeId = Util.GetYuLeiSelfTypeID(nYuleiType);
        if (m_liScriptItemYuleiUse.Count > 0)
        {
            foreach (var item in m_liScriptItemYuleiUse)
            {
                // Unity's bool check skips entries whose objects were destroyed but are still in
                // the list.
                if (item)
                {
                    item.SetYuLeiFire(nChairID, nYuleiSelfTypeId, v3TargetPos);
                }
            }
        }
        else
        {
            // Here the incoming type is passed as the prop id to UseYuLei before the new widget
            // gets the fire order.
            UseYuLei(nYuleiType, nCount, nChairID);
            int nYuleiSelfTypeId1 = Util.GetYuLeiSelfTypeID(nYuleiType);
            if (m_liScriptItemYuleiUse.Count > 0)
            {
                foreach (var item in m_liScriptItemYuleiUse)
                {
                    if (item)
                    {
                        item.SetYuLeiFire(nChairID, nYuleiSelfTypeId1, v3TargetPos);
                    }
                }

            }
        }
    }
}
