/*
 * Fills one red-packet roll message row with three texts, an optional VIP icon and up to two
 * currency-digit sprites, then lays the row out by hand from left to right. Set looks up the child
 * widgets through CheckInit, writes the texts and shows or hides the images, then calls ListChild.
 * ListChild places each active child after the previous one and stores the row width in
 * TotalLength, so a hidden icon leaves no gap.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPublicItemRollMsgRedPacket : MonoBehaviour
{
    private Text m_tx1;
    private Text m_tx2;
    private Text m_tx3;
    private Image m_imgVip;
    private Image m_imgRMB1;
    private Image m_imgRMB2;
    private Image m_imgYuan;
    private bool m_bInited = false;
    /// <summary>
    /// Horizontal gap added after every placed child.
    /// </summary>
    private float m_fDeltaX = 2.0f;

    //总长度
    public float TotalLength
    {
        set;
        get;
    }

    //先检查初始化一下
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        // The prefab must contain every child named here, with a Text or Image component as
        // requested.
        m_tx1 = transform.FindChild("Text1").GetComponent<Text>();
        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
        m_tx2 = transform.FindChild("Text2").GetComponent<Text>();
        m_imgRMB1 = transform.FindChild("ImageRMB1").GetComponent<Image>();
        m_imgRMB2 = transform.FindChild("ImageRMB2").GetComponent<Image>();
        m_imgYuan = transform.FindChild("ImageYuan").GetComponent<Image>();
        m_tx3 = transform.FindChild("Text3").GetComponent<Text>();
    }

    public void Set(string sText1, string sText2, string sText3, string sVip, string sRMB)
    {
        CheckInit();
        m_tx1.text = sText1;
        m_tx2.text = sText2;
        m_tx3.text = sText3;
        // An empty VIP string hides the icon, so ListChild gives it no space.
        if (sVip.Length > 0)
        {
            m_imgVip.gameObject.SetActive(true);
            Util.MatchingSpriteFromDty(m_imgVip, sVip, AssetsLoadCtr.s_dtyFriendVipSp, false);
        }
        else
        {
            m_imgVip.gameObject.SetActive(false);
        }
        if (sRMB.Length > 0)
        {
            m_imgRMB1.gameObject.SetActive(true);
            // Only the first two characters of sRMB are used, each as its own sprite key. For
            // "58", '5' goes to ImageRMB1 and '8' to ImageRMB2, and a one-character value hides
            // ImageRMB2.
            Util.MatchingSpriteFromDty(m_imgRMB1, sRMB.Substring(0, 1), AssetsLoadCtr.s_dtyRedPacketMsgRMBSp, false);
            if (sRMB.Length > 1)
            {
                m_imgRMB2.gameObject.SetActive(true);
                Util.MatchingSpriteFromDty(m_imgRMB2, sRMB.Substring(1, 1), AssetsLoadCtr.s_dtyRedPacketMsgRMBSp, false);
            }
            else
            {
                m_imgRMB2.gameObject.SetActive(false);
            }
        }
        else
        {
            m_imgRMB1.gameObject.SetActive(false);
            m_imgRMB2.gameObject.SetActive(false);
        }
        // Layout has to come after the visibility changes above, because placement skips inactive
        // children.
        ListChild();
    }

    //纯手工布局
    private void ListChild()
    {
        // The call order below is the visual order, and each call returns the x where the next
        // child starts.
        TotalLength = 0;
        float fX = 0;
        fX = SetTextPos(m_tx1, fX);
        fX = SetImagePos(m_imgVip, fX);
        fX = SetTextPos(m_tx2, fX);
        fX = SetImagePos(m_imgRMB1, fX);
        fX = SetImagePos(m_imgRMB2, fX);
        fX = SetImagePos(m_imgYuan, fX);
        fX = SetTextPos(m_tx3, fX);
        // The total is each active child's width plus the gap after it, trailing gap included.
        TotalLength = fX;
    }

    //put a text
    private float SetTextPos(Text text, float fPosX)
    {
        if ((text != null) && (text.gameObject.activeSelf == true))
        {
            RectTransform rt1 = text.GetComponent<RectTransform>();
            Vector2 v2 = rt1.anchoredPosition;
            v2.x = fPosX;
            rt1.anchoredPosition = v2;
            // A text's anchored x is the running x itself, and it advances by its preferred width,
            // so the spacing follows the current string.
            return fPosX + text.preferredWidth + m_fDeltaX;
        }
        return fPosX;
    }

    //put a center image
    private float SetImagePos(Image image, float fPosX)
    {
        if ((image != null) && (image.gameObject.activeSelf == true))
        {
            RectTransform rt1 = image.GetComponent<RectTransform>();
            Vector2 v2 = rt1.anchoredPosition;
            float fW = rt1.sizeDelta.x;
            // An image's anchored x is its middle. With fPosX 10, width 20 and gap 2, the anchored
            // x is 20 and the next child starts at 32.
            v2.x = fPosX + fW * 0.5f;
            rt1.anchoredPosition = v2;
            return fPosX + fW + m_fDeltaX;
        }
        return fPosX;
    }
}
