using UnityEngine;
using System.Security.Cryptography;

/// <summary>
/// 渠道帮助类
/// </summary>
public class QuDaoHelper : MonoBehaviour
{
    /// <summary>
    /// Static handle to the channel helper; the forwarding methods below go through the bridge held
    /// in m_QudaoForAndroid.
    /// </summary>
    public static QuDaoHelper instance;
    private QudaoForAndroid m_QudaoForAndroid;

    void Awake()
    {
        // The first instance to wake keeps the static slot; later copies still run but are not
        // reachable through instance.
        if (instance != null)
        {
            return;
        }

        instance = this;
    }

    /// <summary>
    /// 渠道登录
    /// </summary>
    public void QuDaoLogin()
    {
        // SetInitQuDaoSDK must run before this and every other forwarding method; until then
        // m_QudaoForAndroid is null and the call throws NullReferenceException.
        m_QudaoForAndroid.QuDaoLoginSDK();
    }

    /// <summary>
    /// 渠道SDK初始化
    /// </summary>
    public void SetInitQuDaoSDK()
    {
        // Each call builds a new bridge, and its constructor runs initSdk again on the Java side.
        m_QudaoForAndroid = new QudaoForAndroid();
    }

    /// <summary>
    /// 渠道支付
    /// </summary>
    /// <param name="nBuyType">购买方式</param>
    /// <param name="nBuyItemType">支付类型</param>
    /// <param name="orderId">支付流水号</param>
    /// <param name="amount">支付点数</param>
    /// <param name="getgold">充值后获得的数目</param>
    /// <param name="usrid">玩家支付账号</param>
    /// <param name="productName">物品名称</param>
    public void PayWithQudao(int nBuyType, int nBuyItemType, string orderId, int amount, int getgold, string usrid, string productName)
    {
        m_QudaoForAndroid.PayQuDaoSdk(nBuyType, nBuyItemType, orderId, amount, getgold, usrid, productName);
    }

    /// <summary>
    /// 获取渠道元数据
    /// </summary>
    public string getMetaDataSdk(string sname)
    {
        return m_QudaoForAndroid.QuDaogetMetaDataSdk(sname);
    }

    /// <summary>
    /// 渠道SDK退出游戏
    /// </summary>
    public void QuDaoSDKExit()
    {
        m_QudaoForAndroid.QuDaoSDKExit();
    }

    /// <summary>
    /// 渠道SDK登出游戏
    /// </summary>
    public void LogoutSdk()
    {
        m_QudaoForAndroid.QuDaoLogoutSdk();
    }
}

/// <summary>
/// Every method calls a static Java method by name, so method names and argument types must match
/// the Java side or the lookup fails at run time.
/// </summary>
public class QudaoForAndroid
{
    private AndroidJavaObject m_mainactivity;
    private AndroidJavaObject m_webViewWindow;

    public QudaoForAndroid()
    {
        m_webViewWindow = new AndroidJavaObject("com.garsazo.fishjoy3d.ThirdSdk");
        m_webViewWindow.CallStatic("initSdk");
    }

    /// <summary>
    /// 登录渠道SDK
    /// </summary>
    public void QuDaoLoginSDK()
    {
        m_webViewWindow.CallStatic("loginSdk");
    }

    /// <summary>
    /// 渠道SDK支付
    /// </summary>
    /// <param name="nBuyType">购买方式</param>
    /// <param name="nBuyItemType">支付类型</param>
    /// <param name="orderId">支付流水号</param>
    /// <param name="amount">支付点数</param>
    /// <param name="getgold">充值后获得的数目</param>
    /// <param name="usrid">玩家支付账号</param>
    /// <param name="productName">物品名称</param>
    public void PayQuDaoSdk(int nBuyType,int nBuyItemType, string orderId, int amount, int getgold, string usrid, string productName)
    {
        // Arguments cross JNI in this order as int, int, string, int, int, string, string;
        // reordering them or changing a type breaks the Java method match.
        m_webViewWindow.CallStatic("paySdk",nBuyType,nBuyItemType, orderId, amount, getgold, usrid, productName);
    }

    /// <summary>
    /// 获取渠道元数据
    /// </summary>
    public string QuDaogetMetaDataSdk(string strname)
    {
        return m_webViewWindow.CallStatic<string>("getMetaDataSdk", strname);
    }

    /// <summary>
    /// 渠道SDK退出游戏
    /// </summary>
    public void QuDaoSDKExit()
    {
        m_webViewWindow.CallStatic("exitSdk");
    }

    /// <summary>
    /// 渠道SDK登出游戏
    /// </summary>
    public void QuDaoLogoutSdk()
    {
        m_webViewWindow.CallStatic("logoutSdk");
    }
}
