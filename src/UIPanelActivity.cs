/*
 * Hosts the activity page: on Android and iOS it builds one list entry plus one embedded web view
 * per activity name, opens the first one whenever the panel is shown, and on first display posts
 * an encrypted login string to the activity URL. Messages from the page come back through
 * OnWebCallBack, which can open the shop, refresh gold or props, or start a purchase. A purchase
 * runs through the pay-method popup, a server order request and an SDK payment callback, with the
 * purchase body, order number and pay type kept in fields between those steps until PaySuc records
 * the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 活动界面
/// </summary>
public class UIPanelActivity : UIPanelBase
{
    const string TAG = "UIPanelActivity-> ";

    /// <summary>
    /// Only the first Awake claims the static instance, but every copy still builds its own UI.
    /// </summary>
    public static UIPanelActivity instance;
    Transform m_trSelfPanel;
    Image m_trSelfPanelBg;
    Transform m_trContent;
    RectTransform m_rtrPanelViewList;
    Button m_btnExit;
    Button m_btnBlack;
    GameObject m_goItemModel;

    /***网页窗口位置百分比  起始位置（X百分比，Y百分比）长度（X百分比，Y百分比）***/
    Rect m_rectViewPosPercent = new Rect(0.095f, 0.175f, 0.095f, 0.09f);

    /***活动名称***/
    string[] m_sActivitysName = new string[] { "充值双倍" };

    /***网页窗口***/
    List<WebViewWindow> m_liWebViewObj = new List<WebViewWindow>();
    /***是否有过网页加载***/
    List<bool> m_liLoaded = new List<bool>();
    /***活动列表***/
    List<UIItemActivity> m_liUIItemActivity = new List<UIItemActivity>();

    /***当前显示的网页***/
    int m_nCurShowViewID = -1;

    /***购买参数***/
    WebViewMsgBuyBody m_webViewMsgBuyBody = new WebViewMsgBuyBody();
    /***购物订单***/
    string m_sCurOrder = string.Empty;
    /***购物渠道***/
    WebInterface.EmPayType m_emPayType;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelActivity");
        m_trSelfPanelBg = m_trSelfPanel.GetComponent<Image>();
        m_trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, m_trContent, EmShowType.Shadow);

        m_btnExit = m_trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = m_trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_rtrPanelViewList = m_trContent.FindChild("PanelViewList").GetComponent<RectTransform>();
        ScrollRect mScrollRect = m_trContent.FindChild("ScrollViewActivityList").GetComponent<ScrollRect>();
        m_goItemModel = mScrollRect.content.FindChild("Item").gameObject;
        // The template row is kept hidden for cloning and the whole scroll list is hidden too, so
        // activities are reached only through the default view opened on show.
        m_goItemModel.SetActive(false);
        mScrollRect.gameObject.SetActive(false);

        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });

        CreateActivityList();
        // Calls the base Hide directly, skipping this class's override and with it the view
        // clearing and the gold refresh the override would send.
        base.Hide(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(false);
        }
    }


    public override void Show()
    {
        ShowContentBody(true);
        base.Show();
    }

    public override void Hide(bool bHasAni = true)
    {
        // Returns early when already hidden, so repeated closes send no extra gold update.
        if (!ShowState) return;
        base.Hide(bHasAni);
        HideAllChoose();
        HideAllView();

        MsgHallDeal.instance.SendUpdateGold();//修改问题：从活动界面购买鱼币，关闭窗口鱼币数不正确
    }

    /// <summary>
    /// 加密
    /// </summary>
    string GetKeysData()
    {
        string szAppID = "YOUR_APP_ID";
        string szGuid = SDKConstant.s_sUniqueIdentifier;

        // The sign is an MD5 of the app id, device identifier, password, user id and fixed sign
        // key joined with no separators in that order; changing the order changes the sign.
        string szSource = szAppID + szGuid + GlobalUnits.s_gUserData.szPassWord + GlobalUnits.s_gUserData.dwUserID + "YOUR_SIGN_KEY";
        string md5 = MD5Help.GetMD5Code1(szSource);

        // The plain query carries user id, password, app id, device id, a fixed game id and the
        // sign.
        string ret = "userid=" + GlobalUnits.s_gUserData.dwUserID + "&password=" + GlobalUnits.s_gUserData.szPassWord
            + "&appid=" + szAppID + "&guid=" + szGuid + "&gameid=" + 688 + "&sign=" + md5;

        // Channel fields are appended only for channel version 1 on Android.
        if (Constant.s_nQudaoVersion == 1
            && Application.platform == RuntimePlatform.Android)
        {
            ret += "&unionid=" + Constant.c_nUnionid + "&siteid=" + Constant.c_nSiteid;
        }

        // The whole query string is DES-encrypted in ECB mode with PKCS7 padding, and this result
        // is what ShowView posts.
        string sWebPost = DESHelp.Encrypt(ret, "YOUR_KEY", System.Security.Cryptography.CipherMode.ECB, System.Security.Cryptography.PaddingMode.PKCS7);

        return sWebPost;
    }

    /// <summary>
    /// 网页请求
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator RequestUrl(WWW www, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        // Waits for the request to finish; success then needs no error, non-empty text and a
        // non-null success callback, otherwise the request is disposed and the fail callback, if
        // any, gets the generic network message.
        yield return www;

        //请求成功
        if (www.isDone && www.error == null && www.text != null && www.text.Length > 0 && AcSucCallBack != null)
        {
            AcSucCallBack(www.text);
            www.Dispose();
            yield break;
        }
        else
        {
            //请求失败
            www.Dispose();
            if (AcFailCallBack != null)
            {
                AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
            }
        }
    }

    /// <summary>
    /// 创建活动列表
    /// </summary>
    void CreateActivityList()
    {
        // On other platforms no entries or web views are made, so both lists stay empty and
        // ShowView and HideAllView do nothing.
        if (Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.IPhonePlayer)
            return;

        // Each index i ties together the list entry, the web view and the loaded flag, since all
        // three lists are appended in the same iteration; the entry reports i back as its id.
        for (int i = 0; i < m_sActivitysName.Length; i++)
        {
            //创建活动列表
            GameObject goItem = (GameObject)Instantiate(m_goItemModel);
            goItem.transform.SetParent(m_goItemModel.transform.parent);
            goItem.transform.localScale = Vector3.one;
            goItem.SetActive(true);
            UIItemActivity uiItem = goItem.GetComponent<UIItemActivity>();
            if (uiItem == null)
                uiItem = goItem.AddComponent<UIItemActivity>();
            uiItem.Set(i, m_sActivitysName[i], OnItemClickCallBack);
            m_liUIItemActivity.Add(uiItem);

            //创建网页窗口
            GameObject goWin = new GameObject();
            goWin.transform.parent = m_rtrPanelViewList;
            goWin.gameObject.SetActive(false);

            WebViewWindow webWin = goWin.AddComponent<WebViewWindow>();
            webWin.CreateAnWebView();//创建网络窗口
            // The four Rect fields are passed as margin percentages in x, y, width, height order.
            webWin.SetMarginPercent(m_rectViewPosPercent.x, m_rectViewPosPercent.y, m_rectViewPosPercent.width, m_rectViewPosPercent.height);
            webWin.SetWebCallBack(OnWebCallBack);
            m_liLoaded.Add(false);
            m_liWebViewObj.Add(webWin);
        }
    }

    /// <summary>
    /// 网页回调
    /// </summary>
    void OnWebCallBack(string str)
    {
        // The page's JSON is read into a cmd/subcmd pair plus a body; unknown commands fall
        // through with no effect.
        WebViewMsg webViewMsg = ReadJson.ReadWebViewMsg(str);
        /*** 购买 ***/
        if (webViewMsg.cmd.Equals("charge"))
        {
            //充值
            if (webViewMsg.subcmd.Equals("view"))
            {
                UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold);
                Hide(false);
            }
            //抢购
            else if (webViewMsg.subcmd.Equals("panicbuying"))
            {
                // A fresh body is made before parsing so a failed parse cannot leave values from
                // an earlier purchase in the field the pay steps read later.
                m_webViewMsgBuyBody = new WebViewMsgBuyBody();
                if (ReadJson.ReadObj<WebViewMsgBuyBody>(webViewMsg.body, ref m_webViewMsgBuyBody))
                {
                    if (m_webViewMsgBuyBody.price > 0)
                    {
                        //下单
                        ShowContentBody(false);
                        //显示支付方式选择弹窗
                        if (m_webViewMsgBuyBody.propid == 0)
                        {
                            // Prop id 0 is sold as gold and 1 as diamonds, with the amount in the
                            // popup text and the price passed through; OnPaySelectCallBack
                            // receives the player's choice.
                            string str_content_2 = m_webViewMsgBuyBody.amount + " 鱼币";
                            UIPublicPanelOrderPay.instance.Set(UIPublicPanelOrderPay.EmItemType.Gold, str_content_2, m_webViewMsgBuyBody.price, OnPaySelectCallBack).Show();
                        }
                        else if (m_webViewMsgBuyBody.propid == 1)
                        {
                            string str_content_3 = m_webViewMsgBuyBody.amount + " 云钻";
                            UIPublicPanelOrderPay.instance.Set(UIPublicPanelOrderPay.EmItemType.Diamond, str_content_3, m_webViewMsgBuyBody.price, OnPaySelectCallBack).Show();
                        }
                    }
                }
            }
        }
        /*** 刷新 ***/
        else if (webViewMsg.cmd.Equals("refresh"))
        {
            //鱼币刷新
            if (webViewMsg.subcmd.Equals("fortune"))
            {
                // Refreshes are one-way requests: fortune asks for gold, skill for the prop list.
                MsgHallDeal.instance.SendUpdateGold();
            }
            //卡片刷新
            else if (webViewMsg.subcmd.Equals("skill"))
            {
                MsgHallDeal.instance.SendGetUserPropList();
            }
        }
    }

    /// <summary>
    /// 支付方式选择回调
    /// </summary>
    void OnPaySelectCallBack(UIPublicPanelOrderPay.EmPaySelect emPaySelect)
    {
        // Cleared first, so until RequestPay succeeds the kept order number is empty.
        m_sCurOrder = string.Empty;
        if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.GiveUp)//放弃付款
        {
            // Giving up discards the parsed purchase and closes the panel.
            m_webViewMsgBuyBody = new WebViewMsgBuyBody();
            Hide(false);
            return;
        }
        ShowContentBody(false);
        // The blocking overlay stays up until PayFail or PayResult hides it.
        UIPublicPanelKeepOut.instance.Show();
        // The pay type sent to RequestPay defaults to Alipay for any selection besides WX.
        m_emPayType = WebInterface.EmPayType.ALI;
        switch (emPaySelect)
        {
            case UIPublicPanelOrderPay.EmPaySelect.AliPay:
                m_emPayType = WebInterface.EmPayType.ALI;
                break;
            case UIPublicPanelOrderPay.EmPaySelect.WX:
                m_emPayType = WebInterface.EmPayType.WX;
                break;
        }

        // Server order first: on success the order number is kept for PaySuc, the matching SDK
        // result hook is set to PayResult before the platform order is requested, and an error at
        // either step goes to PayFail.
        WebInterface.instance.RequestPay((int)GlobalUnits.s_gUserData.dwUserID, (int)m_emPayType,
            m_webViewMsgBuyBody.price, m_webViewMsgBuyBody.productid, m_webViewMsgBuyBody.subpaytype, "YOUR_SIGN_KEY",
            orderInfo =>
            {
                m_sCurOrder = orderInfo.OrderNum;
                switch (emPaySelect)
                {
                    //支付宝
                    case UIPublicPanelOrderPay.EmPaySelect.AliPay:
                        SDKFunction.instance.AcAliPayResult = PayResult;
                        WebInterface.instance.RequestALiOrder(orderInfo.OrderNum, m_webViewMsgBuyBody.price, (string sResult) =>
                        {
                            PayFail(sResult);
                        });
                        break;
                    //微信
                    case UIPublicPanelOrderPay.EmPaySelect.WX:
                        SDKFunction.instance.AcWXPayResult = PayResult;
                        WebInterface.instance.RequestWXOrder(orderInfo.OrderNum, m_webViewMsgBuyBody.price, (string sResult) =>
                        {
                            PayFail(sResult);
                        });
                        break;
                }

            }, (string sResult) =>
            {
                PayFail(sResult);
            });
    }

    /// <summary>
    /// Shared failure path: removes the overlay, shows the message in a tip and closes the panel.
    /// </summary>
    void PayFail(string sFail)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        UIPublicPanelTip.instance.Show(sFail, null);
        Hide(false);
    }

    /// <summary>
    /// Showing on a phone always switches back to view 0 even if another was chosen; hiding also
    /// hides every web view.
    /// </summary>
    void ShowContentBody(bool bShow)
    {
        m_trSelfPanelBg.enabled = bShow;
        m_trContent.gameObject.SetActive(bShow);
        if (bShow)
        {
            if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //默认打开活动
                if (m_liWebViewObj.Count > 0)
                {
                    ShowView(0);
                }
            }
        }
        else
        {
            HideAllView();
        }
    }

    /// <summary>
    /// item选中回调
    /// </summary>
    void OnItemClickCallBack(int nItemID)
    {
        // Clicking the entry already shown is ignored, so its page is not hidden and shown again.
        if (nItemID == m_nCurShowViewID)
            return;

        ShowView(nItemID);
    }


    void ShowView(int nItemID)
    {
        // Records the new id before the bounds check, so an out-of-range id still becomes current
        // while every view stays hidden.
        m_nCurShowViewID = nItemID;
        HideAllChoose();
        HideAllView();

        if (m_liWebViewObj.Count > nItemID
            && m_liUIItemActivity.Count > nItemID)
        {
            m_liWebViewObj[nItemID].Show(true);
            m_liUIItemActivity[nItemID].SetChoosed(true);
            m_liWebViewObj[nItemID].gameObject.SetActive(true);

            // The page is posted only on the first show of each view; later shows reuse the loaded
            // page, and the flag stays set whatever the load outcome.
            if (!m_liLoaded[nItemID])
            {
                m_liLoaded[nItemID] = true;
                // The encrypted string from GetKeysData is the post body; the scripts that follow
                // remove page elements by id right after the post is issued.
                m_liWebViewObj[nItemID].PostUrl(Constant.ActivitysUrl, GetKeysData());

                //移除网站的持续加载的状态条
                m_liWebViewObj[nItemID].LoadUrl("javascript:document.getElementById('statusholder').remove();");
                //移除网站的持续加载的状态条文字
                m_liWebViewObj[nItemID].LoadUrl("javascript:document.getElementById('progresstextholder').remove();");
                //移除网站的持续加载的状态条长度
                m_liWebViewObj[nItemID].LoadUrl("javascript:document.getElementById('ftsiappholder').remove();");
                //移除网站 关闭 按钮
                m_liWebViewObj[nItemID].LoadUrl("javascript:document.getElementById('tlbstoolbar').remove();");
                int OriScreenWidth = Constant.OriScreenWidth;
                int OriScreenHeight = Constant.OriScreenHeight;
                m_liWebViewObj[nItemID].Show(true);
            }
        }
    }

    void HideAllView()
    {
        for (int i = 0; i < m_liWebViewObj.Count; i++)
        {
            m_liWebViewObj[i].Show(false);
            m_liWebViewObj[i].gameObject.SetActive(false);
        }
    }

    void HideAllChoose()
    {
        for (int i = 0; i < m_liUIItemActivity.Count; i++)
        {
            m_liUIItemActivity[i].SetChoosed(false);
        }
    }

    void OnDestroy()
    {
        // Drops the list's references to the web views; their game objects are children of this
        // panel.
        m_liWebViewObj.Clear();
    }

    /// <summary>
    /// Reached from the SDK hook set in OnPaySelectCallBack: removes the overlay, treats only
    /// "success" as paid, shows the SDK message for "fail" and "nosure", says nothing on "cancel",
    /// and closes the panel in every case.
    /// </summary>
    void PayResult(SDKCBResult sdkCBResult)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        switch (sdkCBResult.result)
        {
            case "success": PaySuc(); break;
            case "cancel": break;
            case "fail": UIPlaza.instance.ShowTip(sdkCBResult.msg); break;
            case "nosure": UIPlaza.instance.ShowTip(sdkCBResult.msg); break;
        }
        Hide(false);
    }

    void PaySuc()
    {
        // Records the payment with the order number kept from RequestPay and the pay type chosen
        // in OnPaySelectCallBack.
        WebInterface.instance.RecordPaySuc(m_sCurOrder, "活动页面", m_webViewMsgBuyBody.price, m_emPayType);

        UIPublicPanelOrderPay.instance.Hide(true);
        DataStorage.RefreshVipData();

        DataStorage.AddAnPayItem(m_webViewMsgBuyBody.price, m_webViewMsgBuyBody.subpaytype);

        // The reward popup is built from the purchase body: a body with amount 500 and propid 0
        // shows a count of 500 of prop 0.
        GlobalDef.tagPropItemInfo info = new GlobalDef.tagPropItemInfo();
        info.dwPropID = (uint)m_webViewMsgBuyBody.propid;
        info.dwCount = (uint)m_webViewMsgBuyBody.amount;

        UIPublicPanelGetItem.instance.Set(info).Show();//购买成功提示弹窗

        // In the plaza the gold is requested again from the server; in a game the local counts are
        // updated from the same info instead.
        if (GameScene.CheckScene(GameScene.emType.PlazaScene))
        {
            MsgHallDeal.instance.SendUpdateGold();
        }
        else if (GameScene.CheckScene(GameScene.emType.GameScene))
        {
            GameLogic.instance.UpdateSelfGoldAndDiamondAndPropCount(info);
        }
    }
}
