/*
 * Sends the game's HTTP requests to one web endpoint and hands the responses to caller callbacks.
 * Each public method builds a WWWForm or a raw body, usually with an "action" field and an MD5
 * "sign" made from a fixed concatenation of the sent values plus a key, then runs the RequestUrl
 * coroutine on this component. Payment flows chain requests: the Alipay RequestPay overload and
 * RequestWXPay first obtain an order number, then RequestALiOrder or RequestWXOrder fetch the
 * platform order and pass it to SDKFunction. Start must run before the requests, because it sets
 * the base URL and enables payment.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

public class WebInterface : MonoBehaviour {
    private const string TAG = "WebInterface-> ";
    /// <summary>
    /// Appended as the last piece of every signature string in this class, except in the RequestPay
    /// overload and RequestQuDaoPay that take sAppKey, which use that key instead.
    /// </summary>
    private const string SIGN_KEY = "YOUR_SIGN_KEY";
    /// <summary>
    /// Used only by ShareGame, as the DES key for its encrypted body.
    /// </summary>
    private const string DES_KEY = "<DESKEY>";
    public static WebInterface instance;

    /// <summary>
    /// Sent as the "subpaytype" field by GetShangChengData; DIAMOND and GOLD have the same numbers
    /// as EmSubPayType's first two members.
    /// </summary>
    public enum EmSCGoodsType
    {
        DIAMOND = 0,
        GOLD = 1
    }

    /// <summary>
    /// Members are cast to int and sent in the "PayType"/"paytype" fields and inside sign strings,
    /// so the numbers, not the names, are what the requests carry.
    /// </summary>
    public enum EmPayType
    {
        ALI = 17,
        APPSTORE = 18,
        WX = 29,
        QUDAO = 9999,
    }

    /// <summary>
    /// NONE is 1000, outside the 0 to 5 range of the other members.
    /// </summary>
    public enum EmSubPayType
    {
        DIAMOND = 0,
        GOLD = 1,
        CZXG = 2,
        YUEKA = 3,
        TEHUI = 4,
        MEIRILIBAO = 5,
        NONE = 1000,
    }

    /// <summary>
    /// ShareGame casts the member to int for both the signature and the "plat" field.
    /// </summary>
    public enum EmSharePlat
    {
        WB_XL = 0,//新浪微博 
        WX_HY = 1,//微信好友 
        WX_PYQ = 2,//微信朋友圈 
        WX_SC = 3,//微信收藏 
        QQ_HY = 4,//qq好友 
        QQ_KJ = 5,//qq空间 
        WB_TX = 6,//腾讯微博 
        ZFB_LT = 7,//支付宝聊天 
        YX_LT = 8,//易信聊天 
        YX_PYQ = 9,//易信朋友圈 
        YX_SC = 10,//易信收藏 
        DDC_LT = 11,//点点虫陪你聊天 
        DDC_DT = 12,//点点虫陪你动态 
        MESSAGE = 13,//短信 
        MAIL = 14,//邮件 
        RENREN = 15,//人人网 
        FACEBOOK = 16,//FACEBOOK
        TWITTER = 17,//TWITTER
        DOUBAN = 18,//豆瓣
        KAKAOTALK = 19,//KAKAOTALK
        PINTERES = 20,//PINTERES
        LINE = 21,//LINE
        LINGYING = 22,//LINGYING
        FLICKR = 23,//FLICKR
        TUMBLR = 24,//TUMBLR
        INSTAGRAM = 25,//INSTAGRAM
        WHATSAPP = 26,//WHATSAPP
        OTHER = 999//其他
    }

    /// <summary>
    /// Set true in Start and never cleared in this class; RequestPay and RequestWXPay refuse to
    /// send while it is false, so payment calls made before Start fail at once with the "cannot
    /// pay" message.
    /// </summary>
    private bool m_bEnablePay;
    /// <summary>
    /// Empty until Start copies Constant.WebUrl; every request except MakeNormalRegist posts to
    /// this value.
    /// </summary>
    private string m_sFinalUrl = string.Empty;

    void Awake()
    {
        // A second WebInterface leaves instance pointing at the first one and keeps running
        // itself.
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    void Start()
    {
        m_sFinalUrl = Constant.WebUrl;
        m_bEnablePay = true;
    }

    /// <summary>
    /// 获取商城列表数据
    /// </summary>
    /// <param name="emSCGoodsType">商城物品类型</param>
    /// <param name="emPayType">支付渠道</param>
    public void GetShangChengData(EmSCGoodsType emSCGoodsType,EmPayType emPayType,Action<string> AcSucCallBack,Action<string> AcFailCallBack)
    {
        // When s_nQudaoVersion is 1 the caller's pay type is ignored and 9999 (QUDAO) is sent
        // instead.
        if (Constant.s_nQudaoVersion == 1)
        {
            emPayType = EmPayType.QUDAO;

            Debug.Log("emPayType::" + emPayType);
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "getpayitem");
        form.AddField("paytype", (int)emPayType);
        form.AddField("gameid", 688);
        // The goods type (0 or 1) is sent as subpaytype, lining up with EmSubPayType DIAMOND and
        // GOLD.
        form.AddField("subpaytype", (int)emSCGoodsType);
        
        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form),AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 兑换幸运卡
    /// </summary>
    /// <param name="sCardId">卡号</param>
    /// <param name="sPwd">密码</param>
    /// <param name="sUserId">用户ID</param>
    public void ExchangeXsk(string sCardId, string sPwd, string sUserId, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);
        
        // Digest of card id, password and user id in that order, e.g. "C1", "P1" and "42" hash
        // "C1P142" followed by SIGN_KEY.
        string sMd5 = MD5Help.GetMD5Code1(sCardId + sPwd + sUserId + SIGN_KEY);
        WWWForm form = new WWWForm();
        form.AddField("action", "cardpay");
        form.AddField("cardid", sCardId);
        form.AddField("password", sPwd);
        form.AddField("userid", sUserId);
        form.AddField("sign", sMd5);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 请求支付
    /// </summary>
    public void RequestPay(int nUserId, int nEmPayType, int nRmb, int nProID, int nSubPayType, string sAppKey, Action<RequestPayResult> AcSucCallBack, Action<string> AcFailCallBack)
    {
        if (!m_bEnablePay)
        {
            AcFailCallBack("当前无法使用支付功能！");
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // Starting with ToString makes every + a string concatenation; without it the ints would
        // be summed before reaching the key. Example: user 123, pay type 17, Rmb 6, ProID 688 give
        // "123176688" followed by sAppKey.
        string sMd5 = MD5Help.GetMD5Code1(nUserId.ToString() + nEmPayType + nRmb + nProID + sAppKey);

        WWWForm form = new WWWForm();
        form.AddField("action", "payrequest");
        form.AddField("UserID", nUserId);
        form.AddField("PayType", nEmPayType);
        form.AddField("Rmb", nRmb);
        form.AddField("ProID", nProID);
        form.AddField("sign", sMd5);
        form.AddField("subpaytype", nSubPayType);

        // Exactly one caller callback runs: success only for parsed JSON whose Result is 10000,
        // otherwise the server's Message, a parse-error text, or the network text.
        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestPayResult emData = new RequestPayResult();
            if (ReadJson.ReadObj<RequestPayResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    AcSucCallBack(emData);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            // Replaces whatever RequestUrl reports with this fixed network text.
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 请求支付
    /// </summary>
    public void RequestPay(int nUserId,int nRmb,int nSubPayType,Action<string> AcFailCallBack)
    {
        if (!m_bEnablePay)
        {
            AcFailCallBack("当前无法使用支付功能！");
            return;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // Same sign layout as the first overload, but the pay type is fixed to ALI (17), the
        // product to 688, and SIGN_KEY replaces a caller key.
        string sMd5 = MD5Help.GetMD5Code1(nUserId.ToString() + (int)EmPayType.ALI + nRmb + 688 + SIGN_KEY);

        WWWForm form = new WWWForm();
        form.AddField("action", "payrequest");
        form.AddField("UserID", nUserId);
        form.AddField("PayType", (int)EmPayType.ALI);
        form.AddField("Rmb", nRmb);
        form.AddField("ProID", 688);
        form.AddField("sign", sMd5);
        form.AddField("subpaytype", nSubPayType);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestPayResult emData = new RequestPayResult();
            if (ReadJson.ReadObj<RequestPayResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    // The returned OrderNum and the original nRmb start the second request;
                    // AcFailCallBack is the only callback this chain can call, success being left
                    // to the payment SDK.
                    RequestALiOrder(emData.OrderNum,nRmb, AcFailCallBack);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 请求支付宝 服务器订单
    /// </summary>
    public void RequestALiOrder(string sOrderID, int nTotalFee, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "alipaymaketrade");
        form.AddField("OrderID", sOrderID);
        form.AddField("subject", "快乐渔夫");
        form.AddField("body", "快乐渔夫");
        // total_fee carries the same nRmb that was sent as Rmb in payrequest.
        form.AddField("total_fee", nTotalFee);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestALiOrderResult emData = new RequestALiOrderResult();
            if (ReadJson.ReadObj<RequestALiOrderResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    // Any platform other than Android, the editor included, takes the iOS branch.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        // The Message of a successful response is handed to the SDK as the order
                        // data.
                        SDKFunction.instance.AN_Start_AliPay(emData.Message);
                    }
                    else
                    {
                        SDKFunction.instance.IOS_Start_AliPay(emData.Message);
                    }
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 微信支付
    /// </summary>
    public void RequestWXPay(int nUserId, int nRmb, int nSubPayType, Action<string> AcFailCallBack)
    {
        if (!m_bEnablePay)
        {
            AcFailCallBack("当前无法使用支付功能！");
            return;
        }
        
        // 688 goes out as ProID here and as gameid in other requests.
        int nGameID = 688;

        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // As in RequestPay, the leading ToString keeps this a string concatenation; the pay type
        // inside it is 29.
        string sMd5 = MD5Help.GetMD5Code1(nUserId.ToString() + (int)EmPayType.WX + nRmb + nGameID + SIGN_KEY);

        WWWForm form = new WWWForm();
        form.AddField("action", "payrequest");
        form.AddField("UserID", nUserId);
        form.AddField("PayType", (int)EmPayType.WX);
        form.AddField("Rmb", nRmb);
        form.AddField("ProID", nGameID);
        form.AddField("sign", sMd5);
        form.AddField("subpaytype", nSubPayType);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestPayResult emData = new RequestPayResult();
            if (ReadJson.ReadObj<RequestPayResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    RequestWXOrder(emData.OrderNum, nRmb, AcFailCallBack);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 请求微信支付 服务器订单
    /// </summary>
    public void RequestWXOrder(string sOrderID, int nTotalFee, Action<string> AcFailCallBack)
    {
        int nGameID = 688;

        // Adding the int 688 to the string order id concatenates, so order "A1", fee 6 and user 42
        // give "688A1642" followed by SIGN_KEY.
        string sMd5 = MD5Help.GetMD5Code1(nGameID + sOrderID + nTotalFee + GlobalUnits.s_gUserData.dwUserID + SIGN_KEY);

        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "wxpayrequestnew");
        form.AddField("gameid", nGameID);
        form.AddField("ordernum", sOrderID);
        form.AddField("rmb", nTotalFee);
        form.AddField("userid", (int)GlobalUnits.s_gUserData.dwUserID);
        form.AddField("sign", sMd5);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestWXOrderResult emData = new RequestWXOrderResult();
            if (ReadJson.ReadObj<RequestWXOrderResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    // On platforms other than Android and iPhone a successful order calls nothing,
                    // neither an SDK nor AcFailCallBack.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        SDKFunction.instance.AN_WX_Pay(emData.appid, emData.partnerid, emData.prepayid, emData.timestamp, emData.noncestr, emData.package, emData.sign);
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        SDKFunction.instance.IOS_WX_Pay(emData.appid, emData.partnerid, emData.prepayid, emData.timestamp, emData.noncestr, emData.package, emData.sign);
                    }
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 账号登录
    /// </summary>
    public void UserCenterLogin(string sAccount,string sPwd,Action<string> AcSucCallBack,Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // The password is hashed once and that hash is both sent and fed into the sign; the plain
        // password is not put into the form.
        string sPasswordMd5 = MD5Help.GetMD5Code1(sPwd);

        // Sign order is account, machine id, password hash, site id, union id, key, which differs
        // from the order of the form fields below.
        StringBuilder sbSignClear = new StringBuilder();
        sbSignClear.Append(sAccount);
        sbSignClear.Append(SDKConstant.s_sUniqueIdentifier);
        sbSignClear.Append(sPasswordMd5);
        sbSignClear.Append(Constant.c_nSiteid);
        sbSignClear.Append(Constant.c_nUnionid);
        sbSignClear.Append(SIGN_KEY);

        string sSign = MD5Help.GetMD5Code1(sbSignClear.ToString());

        WWWForm form = new WWWForm();
        form.AddField("action", "login");
        form.AddField("accounts", sAccount);
        form.AddField("password", sPasswordMd5);
        form.AddField("unionid", Constant.c_nUnionid);
        form.AddField("siteid", Constant.c_nSiteid);
        form.AddField("machineid", SDKConstant.s_sUniqueIdentifier);
        form.AddField("sign", sSign);
        
        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    public void WX_Login(string sAccessToken, string sOpenid, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        StringBuilder sbSignClear = new StringBuilder();
        sbSignClear.Append(sAccessToken);
        // The access token enters the sign here and is sent under the field name "code".
        sbSignClear.Append(688);
        sbSignClear.Append(sOpenid);
        sbSignClear.Append(Constant.c_nSiteid);
        sbSignClear.Append(Constant.c_nUnionid);
        sbSignClear.Append(SIGN_KEY);

        string sSign = MD5Help.GetMD5Code1(sbSignClear.ToString());

        WWWForm form = new WWWForm();
        form.AddField("action", "wxloginex");
        form.AddField("code", sAccessToken);
        form.AddField("gameid", 688);
        form.AddField("openid", sOpenid);
        form.AddField("siteid", Constant.c_nSiteid);
        form.AddField("unionid", Constant.c_nUnionid);
        form.AddField("sign", sSign);

        WWW www = new WWW(sb.ToString(), form);

        StartCoroutine(RequestUrl(www, AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 获取用户vip信息
    /// </summary>
    public void GetUserVip(string sUserID, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "getuservip");
        form.AddField("userid", sUserID);

        WWW www = new WWW(sb.ToString(), form);

        StartCoroutine(RequestUrl(www, AcSucCallBack, AcFailCallBack));
    }

    public void ShareGame(EmSharePlat emSharePlat,string sCustom, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        // The value 2 enters both the signature and the encrypted "type" field.
        int nType = 2;

        StringBuilder sbSign = new StringBuilder();
        sbSign.Append(m_sFinalUrl);
        // The action is appended straight onto the base URL with no separator added here, because
        // this request's body is encrypted bytes rather than a form.
        sbSign.Append("action=wxsharegame");

        StringBuilder sbSignClear = new StringBuilder();
        sbSignClear.Append(sCustom);
        sbSignClear.Append(688);
        sbSignClear.Append(SDKConstant.s_sUniqueIdentifier);
        sbSignClear.Append(SDKConstant.s_sOSVersion);
        // The stored password and user id from GlobalUnits enter the sign; the same values are
        // repeated in the plaintext below.
        sbSignClear.Append(GlobalUnits.s_gUserData.szPassWord);
        sbSignClear.Append((int)emSharePlat);
        sbSignClear.Append(Constant.c_nSiteid);
        sbSignClear.Append(nType);
        sbSignClear.Append(Constant.c_nUnionid);
        sbSignClear.Append(GlobalUnits.s_gUserData.dwUserID);
        sbSignClear.Append(Application.version);
        sbSignClear.Append(SIGN_KEY);

        string sSignClear = MD5Help.GetMD5Code1(sbSignClear.ToString());

        // Query-style plaintext that carries the sign computed above as its last field; values are
        // appended raw, without URL encoding.
        StringBuilder sbDesStr = new StringBuilder();
        sbDesStr.Append("userid=" + GlobalUnits.s_gUserData.dwUserID);
        sbDesStr.Append("&password=" + GlobalUnits.s_gUserData.szPassWord);
        sbDesStr.Append("&guid=" + SDKConstant.s_sUniqueIdentifier);
        sbDesStr.Append("&gameid=" + 688);
        sbDesStr.Append("&unionid=" + Constant.c_nUnionid);
        sbDesStr.Append("&siteid=" + Constant.c_nSiteid);
        sbDesStr.Append("&version=" + Application.version);
        sbDesStr.Append("&osversion=" + SDKConstant.s_sOSVersion);
        sbDesStr.Append("&type=" + nType);
        sbDesStr.Append("&custom=" + sCustom);
        sbDesStr.Append("&plat=" + (int)emSharePlat);
        sbDesStr.Append("&sign=" + sSignClear);

        // The whole string is DES-encrypted with ECB and PKCS7 padding; the resulting string is
        // then UTF-8 encoded and posted as the raw body.
        string m_OutPut = DESHelp.Encrypt(sbDesStr.ToString(), DES_KEY, CipherMode.ECB, PaddingMode.PKCS7);

        byte[] bytes = DataConvert.StringToUtf8Byte(m_OutPut);

        StartCoroutine(RequestUrl(new WWW(sbSign.ToString(), bytes), AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 获取支付列表
    /// </summary>
    public void GetPayList(Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "isuserfirstpaynew");
        form.AddField("userid", (int)GlobalUnits.s_gUserData.dwUserID);

        WWW www = new WWW(sb.ToString(), form);

        StartCoroutine(RequestUrl(www, AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// 获取每日礼包已领取个数
    /// </summary>
    public void GetMeiRiLiBaoPayed(Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "isusereverydaypay");
        form.AddField("userid", (int)GlobalUnits.s_gUserData.dwUserID);

        WWW www = new WWW(sb.ToString(), form);

        StartCoroutine(RequestUrl(www, AcSucCallBack, AcFailCallBack));
    }

    /// <summary>
    /// Waits for the WWW to finish, then calls at most one callback. Success needs no error,
    /// non-empty text and a non-null success callback, so a null success callback turns a good
    /// response into the failure message. The WWW is disposed in both branches, after the success
    /// callback has read its text.
    /// </summary>
    IEnumerator RequestUrl(WWW www, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        yield return www;

        if (www.isDone && www.error == null && www.text != null && www.text.Length > 0 && AcSucCallBack != null)
        {
            AcSucCallBack(www.text);
            www.Dispose();
        }
        else
        {
            www.Dispose();

            // A null failure callback makes a failed request end silently.
            if (AcFailCallBack != null)
            {
                AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
            }
        }
    }

    /// <summary>
    /// 请求渠道支付
    /// </summary>
    public void RequestQuDaoPay(int nUserId, int nEmPayType, int nRmb, int nProID, int nSubPayType, string sAppKey, Action<RequestPayResult> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // Same request and sign as the first RequestPay overload, but without the m_bEnablePay
        // check.
        string sMd5 = MD5Help.GetMD5Code1(nUserId.ToString() + nEmPayType + nRmb + nProID + sAppKey);

        WWWForm form = new WWWForm();
        form.AddField("action", "payrequest");
        form.AddField("UserID", nUserId);
        form.AddField("PayType", nEmPayType);
        form.AddField("Rmb", nRmb);
        form.AddField("ProID", nProID);
        form.AddField("sign", sMd5);
        form.AddField("subpaytype", nSubPayType);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            RequestPayResult emData = new RequestPayResult();
            if (ReadJson.ReadObj<RequestPayResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    AcSucCallBack(emData);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    public void RecordPaySuc(string orderNum, string descript, int price, EmPayType emPayType)
    {
        string tempEmPay = string.Empty;

        // Only ALI, WX and APPSTORE get a label; QUDAO or any other value reports an empty pay
        // name, and the price is always reported in CNY.
        if (emPayType == EmPayType.ALI)
        {
            tempEmPay = "支付宝";
        }
        else if (emPayType == EmPayType.WX)
        {
            tempEmPay = "微信";
        }
        else if(emPayType == EmPayType.APPSTORE)
        {
            tempEmPay = "APPSTORE";
        }

        DCVirtualCurrency.paymentSuccess(orderNum, descript, price, "CNY", tempEmPay);
    }

    /// <summary>
    /// 获取游戏是否审核网络状态
    /// </summary>
    public void GetGameIsCheck(Action<IsCheckResult> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        // Sign is 688, the application version and the key concatenated, e.g. "688" + version +
        // SIGN_KEY.
        StringBuilder sbSignClear = new StringBuilder();
        sbSignClear.Append(688);
        sbSignClear.Append(Constant.s_sApplicationVersion);
        sbSignClear.Append(SIGN_KEY);

        string sSign = MD5Help.GetMD5Code1(sbSignClear.ToString());

        WWWForm form = new WWWForm();
        form.AddField("action", "gameischeck");
        form.AddField("gameid", 688);
        form.AddField("gameversion", Constant.s_sApplicationVersion);
        form.AddField("sign", sSign);

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), form), (sResult) =>
        {
            IsCheckResult emData = new IsCheckResult();
            if (ReadJson.ReadObj<IsCheckResult>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    AcSucCallBack(emData);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    public void GetGameIsUpdateNew(Action<IsCheckGameUpdate> AcSucCallBack, Action<string> AcFailCallBack)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(m_sFinalUrl);

        StringBuilder sbSignClear = new StringBuilder();
        sbSignClear.Append(688);
        sbSignClear.Append(Constant.s_strApplicationVersionNoSite);
        sbSignClear.Append(Constant.c_nSiteid);
        sbSignClear.Append(Constant.c_nUnionid);
        sbSignClear.Append(SIGN_KEY);

        string sSign = MD5Help.GetMD5Code1(sbSignClear.ToString());

        // The body is built by hand as a url-encoded-style string and sent as raw bytes with a
        // custom UserAgent header instead of a WWWForm; the values are not escaped.
        StringBuilder sbStr = new StringBuilder();
        sbStr.Append("action=checkgameupdate");
        sbStr.Append("&gameid=" + 688);
        sbStr.Append("&gameversion=" + Constant.s_strApplicationVersionNoSite);
        sbStr.Append("&siteid=" + Constant.c_nSiteid);
        sbStr.Append("&unionid=" + Constant.c_nUnionid);
        sbStr.Append("&sign=" + sSign);

        byte[] bytes = DataConvert.StringToUtf8Byte(sbStr.ToString());
        Dictionary<string, string> header = new Dictionary<string, string>();
        header.Add("UserAgent", "Mozilla/5.0 (iPhone; U; CPU like Mac OS X; en)AppleWebKit/420+ (KHTML, like Gecko) Version/3.0 Mobile/1C28 Safari/419.3");

        StartCoroutine(RequestUrl(new WWW(sb.ToString(), bytes, header), (sResult) =>
        {
            // The full response is logged before it is parsed.
            Debug.Log("WebInterface-> sResult:" + sResult);

            IsCheckGameUpdate emData = new IsCheckGameUpdate();
            if (ReadJson.ReadObj<IsCheckGameUpdate>(sResult, ref emData))
            {
                if (emData.Result == 10000)
                {
                    AcSucCallBack(emData);
                }
                else
                {
                    AcFailCallBack(emData.Message);
                }
            }
            else
            {
                AcFailCallBack("数据解析失败");
            }
        },
        sResult =>
        {
            AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
        }));
    }

    /// <summary>
    /// 账号注册
    /// </summary>
    public void MakeNormalRegist(string sPhoneIMEI,string sAccouts, string sNickName, string sPassword,Action<string> Acsuceess,Action<string> AcFail)
    {
        string sPasswordMd5 = MD5Help.GetMD5Code1(sPassword);
        // The converted nickname, not the raw one, is used in both the sign and the form, where it
        // is added with UTF-8 encoding.
        string sEncodingNickName = DataConvert.UTF8String(sNickName);

        StringBuilder sbSignClear = new StringBuilder();
        // Sign order: account, machine id, nickname, password hash, site id, union id, version,
        // key, which differs from the form's field order.
        sbSignClear.Append(sAccouts).Append(sPhoneIMEI).Append(sEncodingNickName).Append(sPasswordMd5).Append(Constant.c_nSiteid).Append(Constant.c_nUnionid).Append(Constant.s_sApplicationVersion).Append(SIGN_KEY);
        string m_sSignMd5 = MD5Help.GetMD5Code1(sbSignClear.ToString());
        
        StringBuilder sb = new StringBuilder();
        // Reads Constant.WebUrl directly, so registration does not depend on Start having run.
        sb.Append(Constant.WebUrl);

        WWWForm form = new WWWForm();
        form.AddField("action", "Registerpt");
        form.AddField("accounts", sAccouts);
        form.AddField("nickname", sEncodingNickName,Encoding.UTF8);
        form.AddField("password", sPasswordMd5);
        form.AddField("unionid", Constant.c_nUnionid);
        form.AddField("siteid", Constant.c_nSiteid);
        form.AddField("version", Constant.s_sApplicationVersion);
        form.AddField("machineid", sPhoneIMEI);
        form.AddField("sign", m_sSignMd5);

        WWW www = new WWW(sb.ToString(), form);

        StartCoroutine(SuccessUrl(www, Acsuceess,AcFail));
    }

    /// <summary>
    /// Same completion and callback rules as RequestUrl, but public.
    /// </summary>
    public IEnumerator SuccessUrl(WWW www, Action<string> AcSucCallBack, Action<string> AcFailCallBack)
    {
        yield return www;

        if (www.isDone && www.error == null && www.text != null && www.text.Length > 0 && AcSucCallBack != null)
        {
            AcSucCallBack(www.text);
            www.Dispose();
        }
        else
        {
            www.Dispose();

            if (AcFailCallBack != null)
            {
                AcFailCallBack("请求数据失败，请检查网络连接或稍后再试！");
            }
        }
    }
}
