/*
 * Runs a shop panel with three tabs: buy diamond, buy gold and exchange props. Each tab has a
 * scroll view whose first content child is cloned as the row template. Awake binds tab buttons and
 * scroll views by index, Start prefetches the diamond and gold price lists, and
 * ShowByType/ShowSCData switch tabs. A tab whose loaded flag in DataStorage is false is fetched
 * over HTTP; otherwise its rows are built while its recorded count is zero. A gold or diamond row
 * click runs BuyGoldOrDiamond, which stores goods type, count and price in fields that PaySuc
 * reads when an SDK or IAP callback reports success, to grant the item and refresh balances.
 */
using DG.Tweening;
using static GlobalDef;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPanelShangCheng : UIPanelBase
{
    private const string TAG = "UIPanelShangCheng-> ";
    /// <summary>
    /// Set in Awake; callers reaching it before Awake has run get null.
    /// </summary>
    public static UIPanelShangCheng instance = null;

    //UITransform
    private Transform m_trSelfPanel = null;
    private UIPanelShangCheng.EmShangChengType m_emDefultSCType = UIPanelShangCheng.EmShangChengType.BuyDiamond;
    private UIPanelShangCheng.EmShangChengType m_emCurShowSCType = UIPanelShangCheng.EmShangChengType.BuyDiamond;
    /// <summary>
    /// Rows built per tab. A positive value makes CheckItemListCreate only refresh pay state
    /// instead of cloning again, so rows are built once while it stays above zero.
    /// </summary>
    private Dictionary<UIPanelShangCheng.EmShangChengType, int> m_dtyCurShowCount = new Dictionary<UIPanelShangCheng.EmShangChengType, int>();
    /// <summary>
    /// Per tab, the first child of its scroll view content, kept inactive and cloned by
    /// CreateAnItemObj. A tab with no ScrollView_ child has no entry, and cloning for it throws.
    /// </summary>
    private Dictionary<UIPanelShangCheng.EmShangChengType, GameObject> m_dtyGameObjItemModel = new Dictionary<UIPanelShangCheng.EmShangChengType, GameObject>();
    /// <summary>
    /// Tab buttons by type, used by UpdateBtnShowState to show or hide them and set their click
    /// state.
    /// </summary>
    private Dictionary<UIPanelShangCheng.EmShangChengType, UIItemSCBtn> m_dtyUIItemSCBtn = new Dictionary<UIPanelShangCheng.EmShangChengType, UIItemSCBtn>();
    private Dictionary<UIPanelShangCheng.EmShangChengType, GameObject> m_dtyScrollRectGameObj = new Dictionary<UIPanelShangCheng.EmShangChengType, GameObject>();
    private Button m_btnExit = null;
    private Button m_btnBlack = null;

    /// <summary>
    /// When false, the exchange-prop tab button and scroll view are hidden. Each ShowByType call
    /// sets it, with true as the default argument.
    /// </summary>
    private bool m_bIsInPlaza = false;

    /// <summary>
    /// Dialog used for the auto-fire hint and for prop explanations; both text fields always get
    /// the same string.
    /// </summary>
    private GameObject m_goPanelDialog = null;
    private Text m_txDialogBg = null;
    private Text m_txDialog = null;

    private List<GameObject> m_liAllGameObj = new List<GameObject>();
    /// <summary>
    /// Gold and diamond row components kept so UpdataItemPayedState can refresh them; exchange-prop
    /// rows are not stored.
    /// </summary>
    private List<UIItemBuyDiamond> m_liUIItemBuyDiamond = new List<UIItemBuyDiamond>();
    private List<UIItemBuyGold> m_liUIItemBuyGold = new List<UIItemBuyGold>();
    private List<UIItemExchangeProp> m_liUIItemExchangeProp = new List<UIItemExchangeProp>();
    private List<GameObject> m_liBuyDiamondItem = new List<GameObject>();
    private List<GameObject> m_liExchangeGoldItem = new List<GameObject>();
    private List<SCExchangeProp> m_liSCExchangePropData = new List<SCExchangeProp>();
    private List<GameObject> m_liExchangePropItem = new List<GameObject>();

    //购买销售牌部分
    private WebInterface.EmSCGoodsType m_emSCGoodsType = WebInterface.EmSCGoodsType.GOLD;
    //发送请求冷却
    private float m_fSendGetGoldCD = 10;
    /// <summary>
    /// Starts at -10 so the first request passes the 10 second cooldown even at Time.time 0: 0 -
    /// (-10) = 10, which is not below 10.
    /// </summary>
    private float m_fLastSendGetGoldTime = -10;
    private float m_fSendGetDiamondCD = 10;
    /// <summary>
    /// Same start value as the gold timestamp, so the first diamond request also passes at time 0.
    /// </summary>
    private float m_fLastSendGetDiamondTime = -10;
    /// <summary>
    /// Order number passed to RecordPaySuc on success; cleared each time a pay option is chosen in
    /// the order panel.
    /// </summary>
    private string m_sCurOrder = string.Empty;
    /// <summary>
    /// Count of gold or diamond bought, granted by PaySuc through tagPropItemInfo.dwCount.
    /// </summary>
    private int m_nBuyTotalCount = 0;

    /// <summary>
    /// Price of the selected row, taken from its amount; PaySuc reports it to AddAnPayItem and
    /// RecordPaySuc.
    /// </summary>
    private int m_nPrice = 0;

    /// <summary>
    /// Pay channel reported with a successful payment; set from the channel pay type or the order
    /// panel choice.
    /// </summary>
    private WebInterface.EmPayType m_emPayType = WebInterface.EmPayType.ALI;

    void Awake()
    {
        instance = this;
        // Both the outer container and the inner panel are named PanelShangCheng; the outer one is
        // activated and the inner one drives show and hide.
        Transform trShangCheng = this.transform.FindChild("PanelShangCheng");
        trShangCheng.gameObject.SetActive(true);

        m_trSelfPanel = trShangCheng.FindChild("PanelShangCheng");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        this.SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
        // The panel is hidden at once so it starts closed until Show is called.
        this.Hide(false);

        // The enum has three names, so indices 0 to 2 are tried. The names ScrollView_i and
        // Button_i map to enum values by number, so child names must follow the enum order.
        int nSCTypeMaxCount = System.Enum.GetNames(typeof(UIPanelShangCheng.EmShangChengType)).GetLength(0);
        Transform trScrollViewList = trContent.FindChild("PanelScrollViewList");
        for (int i = 0; i < nSCTypeMaxCount; i++)
        {
            Transform trOneScrollView = trScrollViewList.FindChild("ScrollView_" + i);
            if (trOneScrollView == null)
                continue;
            UIPanelShangCheng.EmShangChengType emSCType = (UIPanelShangCheng.EmShangChengType)i;
            GameObject goScrollRect = trOneScrollView.gameObject;
            m_dtyScrollRectGameObj.Add(emSCType, goScrollRect);
            // Clones are parented to this same content, and the template is deactivated so only
            // clones are visible.
            GameObject goItem = goScrollRect.GetComponent<ScrollRect>().content.GetChild(0).gameObject;
            goItem.SetActive(false);
            m_dtyGameObjItemModel.Add(emSCType, goItem);
        }
        Transform trBtnList = trContent.FindChild("PanelBtnList");
        for (int i = 0; i < nSCTypeMaxCount; i++)
        {
            Transform trOneBtn = trBtnList.FindChild("Button_" + i);
            if (trOneBtn == null)
                continue;
            UIPanelShangCheng.EmShangChengType emSCType = (UIPanelShangCheng.EmShangChengType)i;
            GameObject go = trOneBtn.gameObject;
            UIItemSCBtn uiBtn = Util.AddAnyComponent<UIItemSCBtn>(go);
            // Each button reports its own type to OnBtnClickCallBack, which switches tabs through
            // ShowSCData.
            uiBtn.Set(emSCType, OnBtnClickCallBack);
            m_dtyUIItemSCBtn.Add(emSCType, uiBtn);
        }

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();

        Transform trPanelDialog = trContent.FindChild("PanelDialog");
        m_goPanelDialog = trPanelDialog.gameObject;
        m_txDialogBg = trPanelDialog.FindChild("TextBg").GetComponent<Text>();
        m_txDialog = trPanelDialog.FindChild("Text").GetComponent<Text>();
        // The dialog starts hidden; ShowSCData decides later whether to show it.
        HideDialog();
        // Exit and backdrop buttons both go through OnClick, which plays the key sound and hides
        // the panel.
        m_btnExit.onClick.AddListener(delegate ()
        {
            this.OnClick(m_btnExit);
        });
        m_btnBlack.onClick.AddListener(delegate ()
        {
            this.OnClick(m_btnBlack);
        });
    }

    void Start()
    {
        // Prefetches both price lists so tabs can fill without waiting; CheckDataGet skips lists
        // already loaded.
        if (!this.CheckDataGet(UIPanelShangCheng.EmShangChengType.BuyDiamond))
            GetShangChengData(UIPanelShangCheng.EmShangChengType.BuyDiamond);
        if (!this.CheckDataGet(UIPanelShangCheng.EmShangChengType.BuyGold))
            GetShangChengData(UIPanelShangCheng.EmShangChengType.BuyGold);
        return;
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
            this.Hide(true);
    }

    private void OnBtnClickCallBack(UIPanelShangCheng.EmShangChengType emSCType)
    {
        ShowSCData(emSCType);
    }

    /// <summary>
    /// 更新按钮类型
    /// </summary>
    private void UpdateBtnShowState(UIPanelShangCheng.EmShangChengType emSCType, bool bCreateList)
    {
        // Outside the plaza the exchange tab is removed. Every other button is shown and clickable
        // unless it is the current tab, so the active tab cannot be clicked again.
        foreach (var item in m_dtyUIItemSCBtn)
        {
            if (!m_bIsInPlaza && item.Key == EmShangChengType.ExchangeProp)
            {
                item.Value.SetShowState(false);
                continue;
            }

            item.Value.SetShowState(true);
            item.Value.SetClickState(item.Key != emSCType);
        }

        foreach (var item in m_dtyScrollRectGameObj)
        {
            if (!m_bIsInPlaza && item.Key == EmShangChengType.ExchangeProp)
            {
                item.Value.SetActive(false);
                continue;
            }
            item.Value.SetActive(item.Key == emSCType);

            // ShowSCData passes false and builds rows itself after its data check, so rows are not
            // built here before their list is loaded.
            if (item.Key == emSCType && bCreateList)
                CheckItemListCreate(emSCType);
        }
    }

    /// <summary>
    /// bPlaza is stored before ShowSCData because UpdateBtnShowState reads it to decide whether the
    /// exchange tab appears.
    /// </summary>
    public void ShowByType(UIPanelShangCheng.EmShangChengType emSCType, bool bPlaza = true)
    {
        this.Show();

        m_bIsInPlaza = bPlaza;
        ShowSCData(emSCType);
    }

    public void ShowSCData(UIPanelShangCheng.EmShangChengType emSCType)
    {
        if (emSCType != EmShangChengType.ExchangeProp)
        {
            // The hint shows only when VIP experience is below AutoFirePrice and nVipOrder is
            // zero. For example, experience 30 with price 50 and order 0 shows it; experience 60
            // hides it.
            if (DataStorage.FishParamResult.nVip2Experience < DataStorage.AutoFirePrice && DataStorage.FishParamResult.nVipOrder == 0)
                ShowDialog("充值满" + DataStorage.AutoFirePrice + "元即可开启自动发炮哦！");
            else
                HideDialog();
        }
        else
            HideDialog();

        // Tab visuals switch before the data check, so the tab shows while its list loads and the
        // HTTP success callback builds the rows later.
        UpdateBtnShowState(emSCType, false);
        m_emCurShowSCType = emSCType;

        // When the list is missing, the fetch is requested and the method returns, skipping the
        // statistics record for this visit. The request itself may be dropped by the cooldown.
        if (!CheckDataGet(emSCType))
        {
            GetShangChengData(emSCType);
            return;
        }
        CheckItemListCreate(emSCType);

        if (emSCType == UIPanelShangCheng.EmShangChengType.BuyDiamond)
            DataeyeStatistic.Record("大厅-商城-云钻");
        else if (emSCType == UIPanelShangCheng.EmShangChengType.BuyGold)
            DataeyeStatistic.Record("大厅-商城-鱼币");
        else if (emSCType == UIPanelShangCheng.EmShangChengType.ExchangeProp)
            DataeyeStatistic.Record("大厅-商城-道具");

    }

    /// <summary>
    /// Clones the tab template under the same parent, resets scale to one and local z to zero, and
    /// activates it. Throws when the type has no template.
    /// </summary>
    private GameObject CreateAnItemObj(UIPanelShangCheng.EmShangChengType emSCType)
    {
        if (m_dtyGameObjItemModel.ContainsKey(emSCType))
        {
            GameObject go = GameObject.Instantiate(m_dtyGameObjItemModel[emSCType]);
            go.transform.SetParent(m_dtyGameObjItemModel[emSCType].transform.parent);
            go.transform.localScale = Vector3.one;
            Vector3 v3Pos = go.transform.localPosition;
            v3Pos.z = 0;
            go.transform.localPosition = v3Pos;
            go.SetActive(true);
            return go;
        }
        throw new Exception(TAG + "model not found:" + emSCType);
    }

    /// <summary>
    /// Rows exist when the recorded count is positive, so only pay state is refreshed. With zero,
    /// including a list that was empty last time, one row is built per entry. Row index i is the
    /// same index BuyGoldOrDiamond uses to look up the price.
    /// </summary>
    private void CheckItemListCreate(UIPanelShangCheng.EmShangChengType emSCType)
    {
        int nCount = 0;
        bool bContainsKey = false;
        if (m_dtyCurShowCount.ContainsKey(emSCType))
        {
            nCount = m_dtyCurShowCount[emSCType];
            bContainsKey = true;
        }

        if (nCount > 0)
        {
            UpdataItemPayedState();
            return;
        }

        int nItemCount = 0;

        if (emSCType == EmShangChengType.BuyDiamond)
        {
            List<PayItemGold> li = DataStorage.SCPayDiamondList;
            nItemCount = li.Count;
            // Reached only when the count is zero, so the component list is rebuilt to match the
            // new rows.
            m_liUIItemBuyDiamond.Clear();
            for (int i = 0; i < nItemCount; i++)
            {
                GameObject goItem = CreateAnItemObj(emSCType);
                UIItemBuyDiamond ui = Util.AddAnyComponent<UIItemBuyDiamond>(goItem);
                ui.Set(i, li[i], OnClickBuyDiamondCallBack);
                m_liUIItemBuyDiamond.Add(ui);
            }
        }
        else if (emSCType == EmShangChengType.BuyGold)
        {
            List<PayItemGold> li = DataStorage.SCPayGoldList;
            nItemCount = li.Count;
            m_liUIItemBuyGold.Clear();
            for (int i = 0; i < nItemCount; i++)
            {
                GameObject goItem = CreateAnItemObj(emSCType);
                UIItemBuyGold ui = Util.AddAnyComponent<UIItemBuyGold>(goItem);
                ui.Set(i, li[i], OnClickBuyGoldCallBack);
                m_liUIItemBuyGold.Add(ui);
            }
        }
        else if (emSCType == EmShangChengType.ExchangeProp)
        {
            //在减去兑换道具后，数量有变！计算所有兑换道具
            List<tagPropItem> liPayItemBuyGoldProp = new List<tagPropItem>();
            List<tagPropItem> liPayItemChangeGoldProp = new List<tagPropItem>();

            // Gold-buy props are listed only when this Constant flag is on. A prop with both
            // cbCanBuySysByGold and cbCanBuySys positive appears in both lists.
            if (Constant.s_bCanBuyLeiByGold)
            {
                for (int i = 0; i < DataStorage.PropItemDty.Count; i++)
                {
                    tagPropItem propItem = DataStorage.PropItemDty.Values[i];
                    if (propItem.cbCanBuySysByGold > 0)
                        liPayItemBuyGoldProp.Add(propItem);
                }
            }
            for (int i = 0; i < DataStorage.PropItemDty.Count; i++)
            {
                tagPropItem propItem = DataStorage.PropItemDty.Values[i];
                if (propItem.cbCanBuySys > 0)
                    liPayItemChangeGoldProp.Add(propItem);
            }

            // IDs run on across both lists with gold-buy props first. For example, 2 gold props
            // and 3 others give IDs 0 and 1 with bGold true, and IDs 2 to 4 with false.
            nItemCount = liPayItemBuyGoldProp.Count + liPayItemChangeGoldProp.Count;
            int id = 0;
            for (int i = 0; i < liPayItemBuyGoldProp.Count; i++)
                CreateUIItemExchangeProp(id++, true, liPayItemBuyGoldProp[i]);
            for (int i = 0; i < liPayItemChangeGoldProp.Count; i++)
                CreateUIItemExchangeProp(id++, false, liPayItemChangeGoldProp[i]);

        }
        // The stored count is zero when no rows were made, so the next call tries to build again.
        if (bContainsKey)
            m_dtyCurShowCount[emSCType] = nItemCount;
        else
            m_dtyCurShowCount.Add(emSCType, nItemCount);

    }

    /// <summary>
    /// The component is not kept in any list, so UpdataItemPayedState leaves exchange rows
    /// untouched.
    /// </summary>
    private void CreateUIItemExchangeProp(int nItemID, bool bGold, tagPropItem PropItem)
    {
        GameObject goItem = CreateAnItemObj(UIPanelShangCheng.EmShangChengType.ExchangeProp);
        UIItemExchangeProp ui = Util.AddAnyComponent<UIItemExchangeProp>(goItem);
        ui.Set(nItemID, bGold, PropItem, OnShowExplainCallBack, OnClickExchangePropCallBack);
    }

    private void OnClickBuyDiamondCallBack(int iItemID, int nTotalCount)
    {
        Debug.Log("ClickBuyDiamondCallBack:" + iItemID);
        BuyGoldOrDiamond(WebInterface.EmSCGoodsType.DIAMOND, iItemID, nTotalCount);
    }

    private void OnClickBuyGoldCallBack(int iItemID, int nTotalCount)
    {
        Debug.Log("OnClickBuyGoldCallBack:" + iItemID);
        BuyGoldOrDiamond(WebInterface.EmSCGoodsType.GOLD, iItemID, nTotalCount);
    }

    /// <summary>
    /// Unknown prop IDs do nothing. Known ones open the prop purchase panel with the gold flag and
    /// record the prop name decoded from its byte array.
    /// </summary>
    private void OnClickExchangePropCallBack(int nPropID, bool bGold)
    {
        if (DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            UIPanelSCPropBuy.instance.Show(bGold, DataStorage.PropItemDty[nPropID]);
            string sPropName = DataConvert.ByteToString(DataStorage.PropItemDty[nPropID].szName, true);
            DataeyeStatistic.Record("大厅-商城-道具-" + sPropName);
        }
    }

    /// <summary>
    /// Prop explanations reuse the shop dialog, replacing any auto-fire hint shown there.
    /// </summary>
    private void OnShowExplainCallBack(string sText)
    {
        this.ShowDialog(sText);
    }

    private void ShowDialog(string sText)
    {
        m_goPanelDialog.SetActive(true);
        m_txDialogBg.text = sText;
        m_txDialog.text = sText;
    }

    private void HideDialog()
    {
        m_goPanelDialog.SetActive(false);
    }

    /// <summary>
    /// The base show runs only when the panel is not already shown, but the statistics record runs
    /// on every call.
    /// </summary>
    public override void Show()
    {
        if (!ShowState)
            base.Show();

        DataeyeStatistic.Record("大厅-商城-显示");
    }

    public void UpdateGoldAndDiamondNum()
    {
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void GetShangChengData(UIPanelShangCheng.EmShangChengType emSCType)
    {
        // Each list has its own 10 second cooldown. The timestamp is set before the request, so a
        // failed request still blocks retries until the cooldown ends. ExchangeProp sends no
        // request.
        if (emSCType == EmShangChengType.BuyGold)
        {
            //冷却中
            if ((Time.time - m_fLastSendGetGoldTime) < m_fSendGetGoldCD)
            {
                Debug.Log("获取商城鱼币数据冷却中");
                return;
            }
            m_fLastSendGetGoldTime = Time.time;

            //向服务器发起HTTP请求
            WebInterface.instance.GetShangChengData(WebInterface.EmSCGoodsType.GOLD, WebInterface.EmPayType.ALI, delegate (string sSucResult)
            {
                // Parses the response into the DataStorage list by ref. An empty error string
                // counts as success: the loaded flag is set and rows are built, even if the tab is
                // not visible.
                string sError = ReadXML.ReadSCPayGold(sSucResult, ref DataStorage.SCPayGoldList);
                if (sError.Equals(string.Empty))
                {
                    DataStorage.HasGotPayGoldList = true;
                    this.CheckItemListCreate(emSCType);
                }
                else
                {
                    Debug.Log("UIPanelShangCheng-> 获取商城鱼币数据失败：" + sError);
                    UIPublicSmallTip.instance.AddMsg("获取商城鱼币数据失败：" + sError, 0);
                }
            }, delegate (string sFailResult)
            {
                Debug.Log("UIPanelShangCheng-> 获取商城鱼币数据失败：" + sFailResult);
                UIPublicSmallTip.instance.AddMsg("获取商城鱼币数据失败：" + sFailResult, 0);

            });
        }
        else if (emSCType == EmShangChengType.BuyDiamond)
        {
            //冷却中
            if ((Time.time - m_fLastSendGetDiamondTime) < m_fSendGetDiamondCD)
            {
                Debug.Log("获取商城云钻数据冷却中");
                return;
            }
            m_fLastSendGetDiamondTime = Time.time;

            //向服务器发起HTTP请求
            WebInterface.instance.GetShangChengData(WebInterface.EmSCGoodsType.DIAMOND, WebInterface.EmPayType.ALI, delegate (string sSucResult)
            {
                // Diamond data is parsed with the same reader as gold, into the diamond list.
                string sError = ReadXML.ReadSCPayGold(sSucResult, ref DataStorage.SCPayDiamondList);
                if (sError.Equals(string.Empty))
                {
                    DataStorage.HasGotPayDiamondList = true;
                    this.CheckItemListCreate(emSCType);
                }
                else
                {
                    Debug.Log("UIPanelShangCheng-> 获取商城云钻数据失败：" + sError);
                    UIPublicSmallTip.instance.AddMsg("获取商城云钻数据失败：" + sError, 0);
                }
            }, delegate (string sFailResult)
            {
                Debug.Log("UIPanelShangCheng-> 获取商城云钻数据失败：" + sFailResult);
                UIPublicSmallTip.instance.AddMsg("获取商城云钻数据失败：" + sFailResult, 0);

            });
        }
    }

    private void BuyGoldOrDiamond(WebInterface.EmSCGoodsType emSCGoodsType, int nItemID, int nTotalCount)
    {
        // Stored before any check, so PaySuc reads the values from the latest click even if this
        // call later returns early.
        m_emSCGoodsType = emSCGoodsType;
        m_nBuyTotalCount = nTotalCount;

        List<PayItemGold> li = null;
        int subPayType = (int)WebInterface.EmSubPayType.GOLD;
        UIPublicPanelOrderPay.EmItemType emItemType = UIPublicPanelOrderPay.EmItemType.Diamond;
        string sPayName = string.Empty;
        if (m_emSCGoodsType == WebInterface.EmSCGoodsType.GOLD)
        {
            li = DataStorage.SCPayGoldList;
            subPayType = (int)WebInterface.EmSubPayType.GOLD;
            emItemType = UIPublicPanelOrderPay.EmItemType.Gold;
            // Gold is shown in units of ten thousand with integer division. For example, 125000
            // becomes 12 followed by the suffix.
            sPayName = (nTotalCount / 10000) + "万" + " 鱼币";
        }
        else
        {
            li = DataStorage.SCPayDiamondList;
            subPayType = (int)WebInterface.EmSubPayType.DIAMOND;
            emItemType = UIPublicPanelOrderPay.EmItemType.Diamond;
            sPayName = nTotalCount + " 云钻";
        }
        // An index past the end of the list returns silently.
        if (nItemID >= li.Count)
            return;

        // Amount is cast to int; a price of zero or less shows a tip and stops before any order is
        // made.
        m_nPrice = (int)li[nItemID].amount;
        string sProductID = li[nItemID].id;
        Debug.Log("str_IAPProdID::" + sProductID);
        if (m_nPrice <= 0)
        {
            UIPublicSmallTip.instance.AddMsg("支付价格错误:" + li[nItemID].amount, 0);
            return;
        }

        if (m_emSCGoodsType == WebInterface.EmSCGoodsType.GOLD)
            DataeyeStatistic.Record("大厅-商城-鱼币-" + m_nPrice);
        else
            DataeyeStatistic.Record("大厅-商城-云钻-" + m_nPrice);

        // Channel version 1 requests an order for the channel pay type and hands payment to
        // QuDaoHelper. Otherwise the order panel lets the user pick a pay method.
        if (Constant.s_nQudaoVersion == 1)
        {
            WebInterface.instance.RequestQuDaoPay((int)GlobalUnits.s_gUserData.dwUserID, Constant.s_nQuDaoPayType,
                m_nPrice, 688, subPayType, "PAY_SIGN_KEY_PLACEHOLDER", delegate (RequestPayResult orderInfo)
             {
                 // PayResult is registered as the channel callback before payment starts, so the
                 // SDK result reaches it.
                 SDKFunction.instance.AcQuDaoPayResult = new Action<SDKCBResult>(PayResult);
                 string myOrder = orderInfo.OrderNum;
                 m_sCurOrder = myOrder;
                 m_emPayType = (WebInterface.EmPayType)Constant.s_nQuDaoPayType;
                 QuDaoHelper.instance.PayWithQudao(subPayType, Constant.s_nQuDaoPayType, myOrder, m_nPrice, nTotalCount, GlobalUnits.s_gUserData.dwUserID.ToString(), sPayName);
             }, delegate (string sResult)
             {
                 this.PayFail(sResult);
             });
            Debug.Log("进入渠道 pay");
        }
        else
        {
            UIPublicPanelOrderPay.instance.Set(
                emItemType,
                sPayName,
                m_nPrice,
                delegate (UIPublicPanelOrderPay.EmPaySelect emPaySelect)
                {
                    // Cleared on every choice, including GiveUp, so an order from an earlier
                    // attempt is not reported for this one.
                    m_sCurOrder = string.Empty;
                    if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.GiveUp)
                        return;

                    // The blocking overlay is shown before the request; PayFail, PayResult and
                    // PaySuc hide it.
                    UIPublicPanelKeepOut.instance.Show();

                    // Any choice other than WX keeps ALI as the pay type.
                    m_emPayType = WebInterface.EmPayType.ALI;
                    if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.ALI)
                        m_emPayType = WebInterface.EmPayType.ALI;
                    else if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.WX)
                        m_emPayType = WebInterface.EmPayType.WX;

                    DataeyeStatistic.Record("大厅-商城-下单");
                    WebInterface.instance.RequestPay((int)GlobalUnits.s_gUserData.dwUserID, (int)m_emPayType,
                        m_nPrice, 688, subPayType, "PAY_SIGN_KEY_PLACEHOLDER", delegate (RequestPayResult orderInfo)
                        {
                            m_sCurOrder = orderInfo.OrderNum;
                            // After the server returns an order number, the matching SDK callback
                            // is registered and then the platform order is requested. Failures at
                            // any stage go to PayFail.
                            if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.ALI)
                            {
                                SDKFunction.instance.AcAliPayResult = new Action<SDKCBResult>(PayResult);
                                WebInterface.instance.RequestALiOrder(orderInfo.OrderNum, m_nPrice, delegate (string sResult)
                                {
                                    this.PayFail(sResult);
                                });

                            }
                            else if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.WX)
                            {
                                SDKFunction.instance.AcWXPayResult = new Action<SDKCBResult>(PayResult);
                                WebInterface.instance.RequestWXOrder(orderInfo.OrderNum, m_nPrice, delegate (string sResult)
                                {
                                    this.PayFail(sResult);
                                });
                            }

                        }, delegate (string sResult)
                        {
                            this.PayFail(sResult);
                        });
                }).Show();
        }
    }

    /// <summary>
    /// Removes the blocking overlay and shows the failure text in the public tip panel.
    /// </summary>
    private void PayFail(string sFail)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        UIPublicPanelTip.instance.Show(sFail, null, false);
    }

    /// <summary>
    /// The overlay is hidden for every result. Success runs PaySuc, fail and nosure show the SDK
    /// message through UIPlaza, and cancel or other values do nothing more.
    /// </summary>
    private void PayResult(SDKCBResult sdkCBResult)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        switch (sdkCBResult.result)
        {
            case "success":
                //商城支付成功
                PaySuc();
                break;
            case "cancel":
                break;
            case "fail":
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
            case "nosure":
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// External success entry that runs PaySuc with the fields stored by the last BuyGoldOrDiamond
    /// call.
    /// </summary>
    public void IAPPaySucess()
    {
        PaySuc();
    }

    /// <summary>
    /// ExchangeProp and any other value count as loaded, so only the gold and diamond lists are
    /// ever fetched.
    /// </summary>
    private bool CheckDataGet(UIPanelShangCheng.EmShangChengType emSCType)
    {
        switch (emSCType)
        {
            case UIPanelShangCheng.EmShangChengType.BuyDiamond:
                {
                    return DataStorage.HasGotPayDiamondList;
                }
            case UIPanelShangCheng.EmShangChengType.BuyGold:
                {
                    return DataStorage.HasGotPayGoldList;
                }
            case UIPanelShangCheng.EmShangChengType.ExchangeProp:
                {
                    return true;
                }
        }
        return true;
    }

    /// <summary>
    /// Refresh happens only while the panel is shown; rows are refreshed again when
    /// CheckItemListCreate finds them already built.
    /// </summary>
    public void UpdataPayedState()
    {
        if (!this.ShowState)
            return;
        this.UpdataItemPayedState();
    }

    private void UpdataItemPayedState()
    {
        for (int i = 0; i < m_liUIItemBuyDiamond.Count; i++)
            m_liUIItemBuyDiamond[i].UpdataActivity();

        for (int i = 0; i < m_liUIItemBuyGold.Count; i++)
            m_liUIItemBuyGold[i].UpdataActivity();
    }

    /// <summary>
    /// 支付成功处理
    /// </summary>
    private void PaySuc()
    {
        // AddAnPayItem is given m_nPrice and the sub pay type mapped from m_emSCGoodsType, so both
        // must come from the same BuyGoldOrDiamond call.
        UIPublicPanelOrderPay.instance.Hide(true);
        DataStorage.RefreshVipData(null);
        DataeyeStatistic.Record("大厅-商城-支付成功");

        WebInterface.EmSubPayType emSubPayType = m_emSCGoodsType == WebInterface.EmSCGoodsType.GOLD ? WebInterface.EmSubPayType.GOLD : WebInterface.EmSubPayType.DIAMOND;
        DataStorage.AddAnPayItem(m_nPrice, (int)emSubPayType);

        this.UpdataPayedState();

        tagPropItemInfo PropItemInfo = new tagPropItemInfo();

        string sPayName = string.Empty;

        // Diamond is granted as prop ID 1 and gold as prop ID 0, with the stored count cast to
        // uint. Any other goods type returns after the payment has already been recorded above.
        if (m_emSCGoodsType == WebInterface.EmSCGoodsType.DIAMOND)
        {
            PropItemInfo.dwPropID = 1;
            PropItemInfo.dwCount = (uint)m_nBuyTotalCount;
            sPayName = "云钻";
        }
        else if (m_emSCGoodsType == WebInterface.EmSCGoodsType.GOLD)
        {
            PropItemInfo.dwPropID = 0;
            PropItemInfo.dwCount = (uint)m_nBuyTotalCount;
            sPayName = "鱼币";
        }
        else
        {
            return;
        }

        // With the channel result flag at 1 on Android, the item panel is skipped; everywhere else
        // it shows the granted item.
        if (Constant.s_nQuDaoShowResult == 1 && Application.platform == RuntimePlatform.Android)
        {

        }
        else
        {
            UIPublicPanelGetItem.instance.Set(PropItemInfo).Show();
        }

        UIPublicPanelKeepOut.instance.Hide(true);

        // In the plaza the server is asked for new balances, and channel version 1 also starts
        // repeated polling. In the game scene the local counts are updated from PropItemInfo.
        if (GameScene.CheckScene(SceneType.PLAZA_SENSE))
        {
            MsgHallDeal.instance.SendUpdateGold();//重新更新钻石和金币
            if (Constant.s_nQudaoVersion == 1)
            {
                StartCoroutine(SendUpdateGold());
            }
        }
        else if (GameScene.CheckScene(SceneType.GAME_SENSE))
        {
            GameLogic.instance.UpdateSelfGoldAndDiamondAndPropCount(PropItemInfo);
            //暂时不更新，下次进入大厅更新
        }

        //统计
        WebInterface.instance.RecordPaySuc(m_sCurOrder, "商城" + sPayName, m_nPrice, m_emPayType);
    }

    /// <summary>
    /// Polls balances once after 2 seconds, then five more times at 4 second intervals. That is six
    /// requests over 22 seconds (2 + 5 × 4), plus the immediate one in PaySuc.
    /// </summary>
    private IEnumerator SendUpdateGold()
    {
        yield return new WaitForSeconds(2);
        MsgHallDeal.instance.SendUpdateGold();//重新更新钻石和金币

        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(4);
            MsgHallDeal.instance.SendUpdateGold();
        }

    }

    /// <summary>
    /// 商城类型
    /// </summary>
    public enum EmShangChengType
    {
        /// <summary>
        /// Numeric values 0 to 2 match the ScrollView_i and Button_i child names read in Awake.
        /// </summary>
        BuyDiamond = 0,
        BuyGold,
        ExchangeProp,
    }
}
