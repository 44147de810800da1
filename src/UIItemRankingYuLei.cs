/*
 * Fills one row of another ranking type from a server ranking record: the rank badge, head icon,
 * VIP badge, nickname, level digits and the record's score. References are found in Awake. The
 * check in Set covers a Set call that comes before Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

using SERVER_TOP_INFO = CMD_Plaza.tagTopInfo;

public class UIItemRankingYuLei : MonoBehaviour
{
    ChildList m_CLRankingID;
    Image m_imgRankingID;
    Image m_imgHead;
    Image m_imgVip;
    Text m_txName;
    ChildList m_CLLevel;
    ChildList m_CLYuLeiCount;

    private bool m_bInited = false;

    void Awake()
    {
        CheckInit();
    }

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_CLRankingID = Util.AddChildListComponent(transform.FindChild("PanelRankingID").gameObject);
        m_imgRankingID = transform.FindChild("ImageRankingID").GetComponent<Image>();
        m_imgHead = transform.FindChild("ImageHead").GetComponent<Image>();
        m_imgVip = transform.FindChild("ImageVip").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_CLLevel = Util.AddChildListComponent(transform.FindChild("PanelLevelNum").gameObject);
        m_CLYuLeiCount = Util.AddChildListComponent(transform.FindChild("PanelYuLeiCount").gameObject);
    }

    public void Set(int nRankId, SERVER_TOP_INFO TopInfo)
    {
        // Non-positive ranks are ignored before the child references are resolved.
        if (nRankId <= 0)
        {
            return;
        }
        CheckInit();

        // Ranks 1 to 3 use one badge sprite each. From rank 4 onward the number is spelled out
        // with digit sprites, so 105 becomes 1, 0 and 5.
        if (nRankId <= 3)
        {
            m_CLRankingID.gameObject.SetActive(false);
            m_imgRankingID.gameObject.SetActive(true);
            Util.MatchingSpriteFromDty(m_imgRankingID, nRankId.ToString(), AssetsLoadCtr.s_dtyRankingSp);
        }
        else
        {
            m_imgRankingID.gameObject.SetActive(false);
            m_CLRankingID.gameObject.SetActive(true);
            m_CLRankingID.SetList(nRankId.ToString(), AssetsLoadCtr.s_dtyRankingNumSp);
        }

        Util.MatchingSpriteFromDty(m_imgHead, TopInfo.wFaceID.ToString(), AssetsLoadCtr.s_dtyHeadImgSp);
        // The VIP badge is hidden at order 0; otherwise its sprite is chosen by the order value.
        if (TopInfo.wVipOrder > 0)
        {
            m_imgVip.gameObject.SetActive(true);
            Util.MatchingSpriteFromDty(m_imgVip, TopInfo.wVipOrder.ToString(), AssetsLoadCtr.s_dtyFriendVipSp);
        }
        else
        {
            m_imgVip.gameObject.SetActive(false);
        }
        m_txName.text = DataConvert.ByteToString(TopInfo.szNickname);
        m_CLLevel.SetList(TopInfo.nGameLevel.ToString(), AssetsLoadCtr.s_dtyRankingLevelNumSp);
        // The raw nScore is drawn with the same gold-number sprite set as the gold ranking.
        m_CLYuLeiCount.SetList(TopInfo.nScore.ToString(), AssetsLoadCtr.s_dtyRankingGoldNumSp);
    }
}
