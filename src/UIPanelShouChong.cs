/*
 * Shows a first-purchase bundle panel and runs its payment. Awake resets the shared price and
 * reward list in DataStorage to a fixed set and clones one row per reward from a hidden template.
 * The pay button opens the order-payment panel. Once a pay method is chosen, an order is requested
 * with the same price, and the SDK result comes back to PayResult. On success the panel credits
 * the same reward list that was displayed and asks the hall to refresh the player's balances.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LitJson;

public class UIPanelShouChong : UIPanelBase
{
	const string TAG = "UIPanelShouChong-> ";

	public static UIPanelShouChong instance;
	
	Transform m_trSelfPanel;

    Button m_btnPay;
    Button m_btnExit;
    Button m_btnBlack;

    GameObject m_goItemModel;

	static Action<UIPublicPanelOrderPay.EmPaySelect> pa;

	#region 初始化
	void Awake()
	{
		// Only the first instance is stored; any later instance leaves the static reference
		// pointing at the earlier one.
		if (instance == null)
			instance = this;

		m_trSelfPanel = transform.FindChild("PanelShouChong");

        Transform traPanel = m_trSelfPanel.FindChild("PanelContent");

		//界面显示类型
		SetSelfAndContent(m_trSelfPanel, traPanel, EmShowType.Scale1, Ease.Linear);

        m_btnPay = traPanel.FindChild("ButtonPay").GetComponent<Button>();
        m_btnExit = traPanel.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = traPanel.FindChild("ButtonBlack").GetComponent<Button>();

        ScrollRect scrollRect = traPanel.FindChild("ScrollView").GetComponent<ScrollRect>();
        m_goItemModel = scrollRect.content.FindChild("Item").gameObject;
        // The template stays hidden; only its active clones appear in the list.
        m_goItemModel.SetActive(false);

        m_btnPay.onClick.AddListener(() => OnClick(m_btnPay));
        m_btnExit.onClick.AddListener(() => OnClick(m_btnExit));
        m_btnBlack.onClick.AddListener(() => OnClick(m_btnBlack));

        Hide(false);

        DataStorage.ShouChongPrice = 1;
        // Clearing before adding keeps the shared list at exactly four entries, even if Awake runs
        // again.
        DataStorage.ShouChongRewardList.Clear();
        // Each call adds a (prop ID, count) pair, here prop 0 with count 1000.
        AddShouChongReward(0, 1000);
        AddShouChongReward(1, 50);
        AddShouChongReward(3, 5);
        AddShouChongReward(4, 5);
        CreateShowChongList();
    }

    void AddShouChongReward(int nItemID, int nCount)
    {
        GlobalDef.tagPropItemInfo iteminfo = new GlobalDef.tagPropItemInfo();
        iteminfo.dwPropID = (uint)nItemID;
        iteminfo.dwCount = (uint)nCount;
        DataStorage.ShouChongRewardList.Add(iteminfo);
    }
    
    void CreateShowChongList()
    {
        int nIndex = 0;
        foreach(GlobalDef.tagPropItemInfo iteminfo in DataStorage.ShouChongRewardList)
        {
            GameObject _go = GameObject.Instantiate(m_goItemModel);
            // Clones go under the template's parent, the scroll content, with scale reset to one.
            _go.transform.SetParent(m_goItemModel.transform.parent);
            _go.transform.localScale = Vector3.one;
            _go.SetActive(true);
            UIItemShouChong item = _go.GetComponent<UIItemShouChong>();
            if (item == null)
                item = _go.AddComponent<UIItemShouChong>();

            // nIndex runs from 0 to 3 for the four rewards, in list order.
            item.Set(nIndex++, (int)iteminfo.dwPropID, (int)iteminfo.dwCount);
        }
    }

    #endregion

    #region 功能按钮

    void OnClick(Button btn)
	{
		AudioCtr.instance.PlayKeySound();
        if (btn == m_btnPay)
        {
            PayShouChong();
        }
        else if (btn == m_btnExit)
        {
            Hide(true);
        }
        else if (btn == m_btnBlack)
        {
            Hide(true);
        }
    }

    #endregion

    #region 支付

    private void PayShouChong()
    {
        // The callback fires after the player picks a pay method and requests the order with that
        // choice and the same price.
        UIPublicPanelOrderPay.instance.Set(UIPublicPanelOrderPay.EmItemType.Other, "首充礼包", DataStorage.ShouChongPrice, (UIPublicPanelOrderPay.EmPaySelect emPaySelect) => 
        {
            UIPublicPanelOrderPay.instance.RequestOrder(emPaySelect, DataStorage.ShouChongPrice, (int)WebInterface.EmSubPayType.CZXG, PayResult);
        }).Show();
    }

    private void PayResult(SDKCBResult sdkCBResult)
    {
        // The overlay is hidden for every result, including unlisted strings, which then do
        // nothing else.
        UIPublicPanelKeepOut.instance.Hide(true);

        switch (sdkCBResult.result)
        {
            case "success":
                Debug.Log(TAG + "支付成功");
                PaySuc();
                break;
            case "cancel":
                //取消支付
                break;
            case "fail":
                //支付失败
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
            case "nosure":
                //支付无确定
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
        }
    }

    private void PaySuc()
    {
        // Both panels close before any rewards are credited or shown.
        Hide(false);
        UIPublicPanelOrderPay.instance.Hide(true);
        
        //刷新vip信息，兼容充值后vip等数据信息
        DataStorage.RefreshVipData(null);

        //添加道具列表
        DataStorage.UpdateUserPropCount(DataStorage.ShouChongRewardList, false);
        // The list that was just credited is also the one shown as received.
        UIPublicPanelGetItem.instance.Set(DataStorage.ShouChongRewardList).Show();

        //刷新金币钻石房卡
        MsgHallDeal.instance.SendUpdateGold();
    }

    #endregion
}
