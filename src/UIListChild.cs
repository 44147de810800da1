/*
 * Lays out its active children in a row starting from x = 0 each time it is enabled, advancing by
 * each Text's preferred width or each Image's width.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI列表，取最大
/// </summary>
public class UIListChild : MonoBehaviour
{

    #region Function

    private void OnEnable()
    {
        ListChild();
    }

    private void ListChild()
    {
        int nSum = transform.childCount;
        float curPosX = 0;
        for (int i = 0; i < nSum; i++)
        {
            var child = transform.GetChild(i);
            var childTrans = child.GetComponent<RectTransform>();
            if(!childTrans.gameObject.activeSelf)
                continue;

            // Text children are placed at the running x, and Image children are centred on it plus
            // half their width. For example, a 40-wide text followed by a 20-wide image land at 0
            // and 50, leaving the next start at 60. Children with neither component stay in place
            // and take no space.
            var texts = childTrans.GetComponent<Text>();
            if (texts != null)
            {
                Vector2 pos = childTrans.anchoredPosition;
                pos.x = curPosX;
                childTrans.anchoredPosition = pos;
                curPosX += texts.preferredWidth;
            }
            else
            {
                var img = childTrans.GetComponent<Image>();
                if (img != null)
                {
                    Vector2 pos = childTrans.anchoredPosition;
                    float w = childTrans.sizeDelta.x;
                    pos.x = curPosX + w*0.5f;
                    childTrans.anchoredPosition = pos;
                    curPosX += w;
                }
            }
        }
    }

    #endregion
}
