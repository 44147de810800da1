using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Share reward: the rewards of DataStorage.ShareRewardList as UIItemShareReward rows, and the
/// button that asks the hall for them (the reply hides this panel).
/// </summary>
public class UIPanelShareReward : UIPanelBase
{
    public static UIPanelShareReward instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;
    private GameObject m_goItemModel;
    private List<GameObject> m_liItemObj = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelShareReward");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("PanelRewardList/Item").gameObject;
        m_goItemModel.SetActive(false);
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        CustomEventTrigger.Get(trContent.FindChild("ButtonShare").gameObject, 2f).onClick += OnClick;
    }

    /// <summary>
    /// The rows are made again only when the hall has sent a new reward list.
    /// </summary>
    public override void Show()
    {
        base.Show();
        if (!DataStorage.ShareRewardChanged)
        {
            return;
        }
        DataStorage.ShareRewardChanged = false;
        foreach (GameObject go in m_liItemObj)
        {
            Destroy(go);
        }
        m_liItemObj.Clear();
        List<GlobalDef.tagPropItemInfo> liReward = DataStorage.ShareRewardList;
        for (int i = 0; i < liReward.Count; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            Util.AddAnyComponent<UIItemShareReward>(goItem).Set(i, (int)liReward[i].dwPropID, (int)liReward[i].dwCount);
            m_liItemObj.Add(goItem);
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        Hide(true);
    }

    /// <summary>
    /// WeChat logins are known by their OpenID, others by user id, as in GameLogic.ClientGetShareReward.
    /// </summary>
    private void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        string sOpenID = DataStorage.LogonType == DataStorage.EmLogonType.WX ? SDKConstant.s_sWX_OpenId : GlobalUnits.s_gUserData.dwUserID + "";
        MsgHallDeal.instance.SendGetShareReward(sOpenID, SDKConstant.s_sUniqueIdentifier);
    }
}
