/*
 * Base MonoBehaviour that gives SDKFunction its native calls. Every AN_ method, and each QiYuKeFu_
 * method, forwards straight to SDKForAndroid.Instance with the same arguments and returns its
 * result. All methods are virtual, so a subclass can replace any of them. The IOS_ methods here
 * have empty bodies that return false or string.Empty, so iOS callers get only these defaults
 * unless a subclass overrides them.
 */
using UnityEngine;

//SDK功能
public class SDKMgr : MonoBehaviour 
{
	#region  安卓接口
	#region 公共
	private const string TAG = "SDKMgr-> ";
	
	/// <summary>
	/// SDKFunction passes its own GameObject name and AndroidCallBack, the handler that parses the
	/// JSON results.
	/// </summary>
	public virtual void AN_InitSDK(string sCallBackObjName,string sCallBackMethodName)
	{
        SDKForAndroid.Instance.InitSDK (sCallBackObjName,sCallBackMethodName);
	}
	
	public virtual void AN_QueryUpdate()
	{
        SDKForAndroid.Instance.QueryUpdate ();
	}
	//设置是否打开弹出信息，false时将屏蔽掉所有的Log弹出消息
	public virtual void AN_SetDebugMode(bool bFlag)
	{
        SDKForAndroid.Instance.SetDebugMode (bFlag);
	}

    //设置游戏标识
    public virtual void AN_SetGameID(string sGameID)
    {
        SDKForAndroid.Instance.SetGameID(sGameID);
    }

    //测试函数
    public virtual void AN_Test(params string[] sParm)
	{
        SDKForAndroid.Instance._Test (sParm);
	}
	#endregion
	#region 微信
	//注册微信
	public virtual void AN_WX_Init(string sAppID,string sSecret)
	{
        SDKForAndroid.Instance.WX_Init (sAppID, sSecret);
    }
	
	//检查是否安装微信客户端
	public virtual bool AN_WX_CheckInstall()
	{
        return SDKForAndroid.Instance.WX_CheckInstall ();
	}
	
	//支持微信API判断
	public virtual bool AN_WX_CheckAppSupportAPI()
	{
        return SDKForAndroid.Instance.WX_CheckAppSupportAPI ();
	}
	
	public virtual int AN_WX_GetAppSupportAPI()
	{
        return SDKForAndroid.Instance.WX_GetAppSupportAPI ();
	}
	
	//微信登陆，登录成功返回授权信息
	public virtual void AN_WX_Login()
	{
        SDKForAndroid.Instance.WX_Login ();
	}
	
	public virtual string AN_WX_Get_OpenId()
	{
        return SDKForAndroid.Instance.WX_Get_OpenId ();  
	}
	
	public virtual void AN_WX_Get_UserInfo()
	{
        SDKForAndroid.Instance.WX_Get_UserInfo ();
	}
	
	//发送文本到微信朋友圈
    public virtual void AN_WX_Share_Text(string sText,int iType)
    {
        SDKForAndroid.Instance.WX_Share_Text(sText,iType);
    }
	
	//发送图片到微信朋友圈
	public virtual void AN_WX_Share_Image(string sUrl,int iType)
	{
        SDKForAndroid.Instance.WX_Share_Image (sUrl, iType);
	}
	
	public virtual void AN_WX_Share_Image(byte[] bytes,int iType)
	{
        SDKForAndroid.Instance.WX_Share_Image(bytes ,iType);
	}
	
	//发送网页到微信朋友圈
	public virtual void AN_WX_Share_WebPage(string sHttpUrl,int iType,string sIconPath,string sTitle,string sDescription)
	{
        // An empty icon path picks the SDKForAndroid overload with no icon argument; any other
        // path is passed through.
        if(sIconPath.Length==0)
        {
            SDKForAndroid.Instance.WX_Share_WebPage(sHttpUrl,iType,sTitle,sDescription);
        }
        else
        {
            SDKForAndroid.Instance.WX_Share_WebPage(sHttpUrl,iType,sIconPath,sTitle,sDescription);
        }
   
	}
	
	/// <summary>
	/// Same share, but with the icon as raw bytes instead of a path.
	/// </summary>
	public virtual void AN_WX_Share_WebPage(string sHttpUrl,int iType, byte[] bIcon,string sTitle,string sDescription)
	{
        SDKForAndroid.Instance.WX_Share_WebPage(sHttpUrl, iType,  bIcon,  sTitle,  sDescription);
	}

    //添加功能通过stream 数据
    public virtual void AN_WX_Share_WebPage_ByAn(string sHttpUrl, int iType, string sIconName, string sTitle, string sDescription)
    {
        SDKForAndroid.Instance.WX_Share_WebPage_ByAn(sHttpUrl, iType, sIconName, sTitle, sDescription);
    }


	//微信支付
	public virtual void AN_WX_Pay(string appId,  string partnerid,   string prepayid,   string timeStamp,   string nonceStr,   string package,  string sign)
	{
        SDKForAndroid.Instance.WX_Pay(appId,  partnerid,  prepayid,  timeStamp,  nonceStr,  package, sign); 
	}
	#endregion
	
	#region 应用相关
	//获取价格列表
	public virtual void AN_Get_AmountInfo()
	{
        SDKForAndroid.Instance.Get_AmountInfo ();
	}
	
	#endregion
	
	#region 支付宝
	//发送支付宝支付请求
	public virtual void AN_ALi_Pay(int userID,int payNum,int getGold)
	{
        // Forwards the user id, pay number and gold amount unchanged; the outcome is handled by
        // the ali_pay case in SDKFunction's callbacks.
        SDKForAndroid.Instance.ALi_Pay (userID, payNum, getGold);
	}
	//同上，内部函数还是调用Start_AliPay
	public virtual void AN_Start_AliPay(string info)
	{
        SDKForAndroid.Instance.Start_AliPay (info);  
	}
	#endregion

	#region 底层硬件交互
	//获取设备唯一表示
	public virtual string AN_Get_UniqueIdentifier()
	{
        //Android 默认返回 -1  
        //IOS 默认返回 " "
        return SDKForAndroid.Instance.Get_UniqueIdentifier(); ;  
    }
	//获取电话号码
	public virtual string AN_Get_PhoneNumber()
	{
        //Android 默认返回 -1
        return SDKForAndroid.Instance.Get_PhoneNumber(); ;  
	}
	
    //发送短信
	public virtual void AN_Send_SMS(string sPhone, string sMsg)
	{
        SDKForAndroid.Instance.Send_SMS (sPhone, sMsg); 
	}
	//发送通过短信做快速登录
	public virtual void AN_Send_SMS_QuickLogin()
	{
        SDKForAndroid.Instance.Send_SMS_QuickLogin();
    }
    //打开游戏设置详情界面
    public virtual void AN_OpenAppDetailSetting()
    {
        SDKForAndroid.Instance.OpenAppDetailSetting();
    }
	//获取通讯录
	public virtual void AN_Get_AddressBook()
	{
        SDKForAndroid.Instance.Get_AddressBook();
	}
	
	//根据手机号码或者序列号查询账户信息
	public virtual void AN_Get_Account_By_Phone(string sMobile,string sMacserial)
	{
        // SDKFunction's polling calls this with an empty mobile number and the device identifier.
        SDKForAndroid.Instance.Get_Account_By_Phone(sMobile, sMacserial);
	}
	
	//获取手机卡运营商
	public virtual int AN_Get_SIM_Provider()
	{
        // SDKFunction stores this int in SDKConstant.s_iSimProvider during Android init.
        return SDKForAndroid.Instance.Get_SIM_Provider();
	}
	#endregion

	#region 客服系统
	/// <summary>
	/// These keep no AN_ prefix but still go to SDKForAndroid. customInformation defaults to an
	/// empty string, and the bool comes straight from the native call.
	/// </summary>
	public virtual bool QiYuKeFu_Open(string title, string sourceUrl, string sourceTitle, string customInformation = "")
	{
        return SDKForAndroid.Instance.QiYuKeFu_Open(title, sourceUrl, sourceTitle, customInformation);
	}

	public virtual void QiYuKeFu_SetUserInfo(int userid, string data)
	{
        SDKForAndroid.Instance.QiYuKeFu_SetUserInfo(userid, data);
	}

	public virtual	void QiYuKeFu_LogOut()
	{
        SDKForAndroid.Instance.QiYuKeFu_LogOut();
	}
	#endregion
	#endregion

	#region  IOS接口
	/// <summary>
	/// Empty by default; SDKFunction calls it on iPhone with its GameObject name and IOSCallBack.
	/// </summary>
	public virtual void IOS_InitSDK (string callBackObjName,string callBackMethodName)
	{
	}

	public virtual void IOS_WX_Init(string appID, string secret)
	{
	}
	
	/// <summary>
	/// Reports the client as not installed; SDKFunction stores this in SDKConstant.s_bWXInstalled.
	/// </summary>
	public virtual bool IOS_WX_CheckInstall()
	{
		return false;
	}
	
	public virtual bool IOS_WX_CheckAppSupportAPI()
	{
		return false;
	}
	
	public virtual void IOS_WX_Login()
	{
	}
	
	public virtual void IOS_WX_Share_Text(string text,int scene)
	{
	}
	
	public virtual void IOS_WX_Share_WebPage(string httpUrl, int scene, string iconPath, string title, string description)
	{
	}
	
	public virtual string IOS_Get_OSVersion()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// SDKFunction stores this as the unique identifier on iOS, so without an override the
	/// identifier is empty.
	/// </summary>
	public virtual string IOS_Get_UniqueIdentifier()
	{
		return string.Empty;
	}

	public virtual void IOS_Start_AliPay (string orderinfo)
	{
	}

	public virtual void IOS_WX_Pay(string appid,string partnerid, string prepayid, string timestamp, string noncestr, string package, string sign)
	{
		
	}

	public virtual string IOS_Get_Version()
	{
		return string.Empty;
	}
	
	/// <summary>
	/// Stored by SDKFunction as SDKConstant.s_strDeviceString, empty without an override.
	/// </summary>
	public virtual string IOS_Get_Device()
	{
		return string.Empty;
	}
	#endregion
}
