/*
 * Receives results from the native Android and iOS SDK layers and routes them into game logic.
 * Awake keeps one instance alive across scenes and adds its helper components. It then runs the
 * platform's native init calls, inherited from SDKMgr; the Android direct path and the iOS path
 * pass this object's name and a callback method name. The native side reports back with a JSON
 * string, which AndroidCallBack or IOSCallBack parse into an SDKCBResult and dispatch by its type,
 * either to a Resolve method or to one of the public Action fields set by other code. A delivered
 * quick-login SMS starts a timed polling loop that queries the account every two seconds until a
 * thirty-second timeout.
 */
using LitJson;
using System; 
using System.Collections.Generic;
using UnityEngine;

public class SDKFunction : SDKMgr 
{
	#region  公用
	private const string TAG = "SDKFunction-> ";
	/// <summary>
	/// Set by the first Awake that gets past the s_bSDKExist guard; later copies are destroyed
	/// before they reach this assignment.
	/// </summary>
	public static SDKFunction instance = null;

	void Awake()
	{
		// s_bSDKExist is static and nothing here sets it back to false. Once one instance has
		// started, every later SDKFunction's Awake destroys its own GameObject and returns before
		// any init runs.
		if (s_bSDKExist) 
		{
			Destroy (gameObject);
			return;
		}
		s_bSDKExist = true;
		if (instance == null) 
		{
			instance = this;
		}
        // The helper components are added before the platform branch; the Android channel path
        // below goes straight to QuDaoHelper.instance.
        Util.AddAnyComponent<IOSIAP>(gameObject);
        Util.AddAnyComponent<QuDaoHelper>(gameObject);
        // Keeps this object, and so the callback object named by gameObject.name, alive across
        // scene loads.
        DontDestroyOnLoad(gameObject);
        if (Application.platform == RuntimePlatform.Android)
        {
            // A channel version of 1 takes the channel path, which uses the channel SDK and the
            // QuDaoHelper metadata. None of the AN_ init, WX or device queries in the else branch
            // run on that path.
            if (Constant.s_nQudaoVersion == 1)
            {
                //初始化渠道SDK
                QuDaoHelper.instance.SetInitQuDaoSDK();
                //是否在调试模式
                if (Constant.s_nQudaoVersion == 1)
                {
                    SetsCtr.instance.SetSetAppdevelopmentmodel();//Android测试
                }
                SetsCtr.instance.SetAppVersionType();
                //给渠道的值赋值
                SetQuDaoParameter();
            }
            else
            {
                Debug.Log("正常模式");
                SetsCtr.instance.SetAppVersionType();
                //调试模式
                AN_SetDebugMode (true);
                //初始化
                AN_InitSDK (gameObject.name, "AndroidCallBack");
                //设置游戏ID
                AN_SetGameID (688.ToString());
                //初始化微信
                AN_WX_Init(SDKConstant.c_sWXAppID ,SDKConstant.c_sWXAppSecret);
                //调用AN_WX_CheckInstall函数判断是否安装了微信客户端
                SDKConstant.s_bWXInstalled = AN_WX_CheckInstall ();
                //获取设备唯一标识
                SDKConstant.s_sUniqueIdentifier = AN_Get_UniqueIdentifier ();
                //获取电话号码
                string sNumber = AN_Get_PhoneNumber ();
                // AN_Get_PhoneNumber reports a missing permission as the string "-1", which is
                // turned into an empty string here.
                if(sNumber.Equals("-1"))
                {
                    Debug.Log("SDKFunction-> 没有获取手机号码的权限");
                    sNumber = string.Empty;
                }
                // Only the last 11 characters are kept. A 14-character value made of "+86" and 11
                // digits is cut to those 11 digits, while anything shorter than 11 characters,
                // including the emptied "-1" case, is stored as empty.
                if(sNumber.Length >= 11)
                {
                    sNumber = sNumber.Substring(sNumber.Length - 11);
                }
                else
                {
                    sNumber = string.Empty;
                }
                SDKConstant.s_sPhoneNumber = sNumber;
                //获取手机运营商
                SDKConstant.s_iSimProvider = AN_Get_SIM_Provider();
            }
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer) 
		{
            // On iOS the same init order runs through the IOS_ methods, with IOSCallBack as the
            // callback name and the device string read as well.
            SetsCtr.instance.SetAppVersionType();
            //初始化
            IOS_InitSDK(gameObject.name,"IOSCallBack");
			//初始化微信
			IOS_WX_Init(SDKConstant.c_sWXAppID, SDKConstant.c_sWXAppSecret);
			//调用函数判断是否安装了微信客户端
			SDKConstant.s_bWXInstalled = IOS_WX_CheckInstall();
			//获取设备唯一标识
			SDKConstant.s_sUniqueIdentifier = IOS_Get_UniqueIdentifier();
            SDKConstant.s_strDeviceString = IOS_Get_Device();
		}
        else
        {
            // Other platforms, such as the editor, only set the app version type and skip all
            // native init.
            SetsCtr.instance.SetAppVersionType();
        }
    }

    /// <summary>
    /// Copies channel settings from the channel SDK metadata into Constant. DC_CHANNEL must hold
    /// two integers split at its last '-'. For "12-345" the union id becomes 12, the site id 345,
    /// and s_sUnionSiteid is rebuilt as "12-345". A value with no '-' or with a non-numeric part
    /// makes Substring or int.Parse throw before the later settings are read. payType must also
    /// parse as an int.
    /// </summary>
    private void SetQuDaoParameter()
    {
        string UNIONIDSITEID = QuDaoHelper.instance.getMetaDataSdk("DC_CHANNEL");
        string UNIONID = UNIONIDSITEID.Substring(0, UNIONIDSITEID.LastIndexOf('-')); //把‘-’这符号前面的分离出来 
        Constant.s_nQuDaoUnionid = int.Parse(UNIONID); //字符串转换为int型
        Constant.c_nUnionid = Constant.s_nQuDaoUnionid;//联盟的值
        string SITEID = UNIONIDSITEID.Substring(UNIONIDSITEID.LastIndexOf('-') + 1); //把‘-’这符号后面的分离出来 
        Constant.s_nQuDaoSiteid = int.Parse(SITEID);  //字符串转换为int型
        Constant.c_nSiteid = Constant.s_nQuDaoSiteid;//渠道的值
        string payType = QuDaoHelper.instance.getMetaDataSdk("payType");
        Constant.s_nQuDaoPayType = int.Parse(payType);

        Debug.Log("  Constant.c_nUnionid ::" + Constant.c_nUnionid);
        Debug.Log(" Constant.c_nSiteid ::" + Constant.c_nSiteid);
        Debug.Log(" Constant.s_nQuDaoPayType::" + Constant.s_nQuDaoPayType);
        Constant.s_sUnionSiteid = "" + Constant.c_nUnionid + "-" + Constant.c_nSiteid;
        //通知u8渠道当前是否显示充值结果弹层
        string thowpayresult = QuDaoHelper.instance.getMetaDataSdk("thowPayResult");
        // Only the exact value "No" sets s_nQuDaoShowResult to 1; any other value leaves it as it
        // was.
        if (thowpayresult.Equals("No"))
        {
            Constant.s_nQuDaoShowResult = 1;
        }
    }


    #endregion

    #region  安卓回调
    /// <summary>
    /// Handler whose name is passed to AN_InitSDK. A JSON parse failure is logged and the result
    /// dropped. Types not listed are ignored, and so is get_account_by_phone. The three u8_ types
    /// are handled only here, not in IOSCallBack.
    /// </summary>
    private void AndroidCallBack(string sJson)
	{
		SDKCBResult sdkCBResult = new SDKCBResult();
		if(!SDKReadJson.ReadObj<SDKCBResult>(sJson,ref sdkCBResult))
		{
			Debug.LogError ("数据解析出错AndroidCallBack："+sJson);
			return;
		}
		switch (sdkCBResult.type) 
		{
		case "wx_login":
			ResolveWXLoginResult (sdkCBResult);
			break;
		case "wx_share":
			CallBack (AcWXShareResult, sdkCBResult);
			break;
		case "wx_getUserInfo":
			ResolveWXGetUserInfoResult (sdkCBResult);
			break;
		case "wx_pay":
			CallBack (AcWXPayResult, sdkCBResult);
			break;
		case "send_sms_quick_login":
			ResolveSendSMSQuickLoginResult (sdkCBResult);
			break;
		case "deliver_sms_quick_login": 
			ResolveDeliverSMSQuickLoginResult (sdkCBResult);
			break;
		case "receive_sms":
			ResolveReceiveSMSResult (sdkCBResult);
			break;
		case "get_address_book":
			ResolveGetAddressBookResult (sdkCBResult);
			break;
		case "get_amount_info":
			ResolveGetAmountInfoResult (sdkCBResult);
			break;
		case "ali_pay":
			CallBack (AcAliPayResult, sdkCBResult);
			break;
		case "get_account_by_phone":
			break;
            case "u8_login":
                ResolveQuDaoLoginResult(sdkCBResult);
                break;
            case "u8_refreshCoin":
                // The whole result goes to AcQuDaoPayResult through CallBack, so nothing happens
                // if no action has been assigned.
                CallBack(AcQuDaoPayResult, sdkCBResult);
                break;
            case "u8_hideWaitSdk":
                ResolveU8_HIDEU8SDK();
                break;
        }
	}

    #region  微信

    #region  微信登录
    //游戏和渠道账户返回
    private void ResolveWXLoginResult(SDKCBResult sdkCBResult)
	{
		//接下来就可以进行获取用户信息了
		//获取微信openid
		switch (sdkCBResult.result) 
		{
		// The openid is first read from the native side, then replaced by the openid in the JSON
		// message if that parses. The access token, openid and refresh token are stored in
		// SDKConstant before the game login is sent. If the message does not parse, only the
		// native openid is kept and no login is sent.
		case "success":
			SDKConstant.s_sWX_OpenId = AN_WX_Get_OpenId ();
			WXLoginSucData wxLoginSucData = new WXLoginSucData();
			if(SDKReadJson.ReadObj<WXLoginSucData>(sdkCBResult.msg, ref wxLoginSucData))
			{
				//access_token和openid会在以后调用SDK功能时要用到，所以要记录下来
				SDKConstant.s_sWX_AccessToken = wxLoginSucData.access_token;
				SDKConstant.s_sWX_OpenId = wxLoginSucData.openid;
				//refresh_token用于刷新授权
				SDKConstant.s_sWX_RefreshToken = wxLoginSucData.refresh_token;
				//发包登录
				LoginConnectCtr.instance.WX_Login(wxLoginSucData.access_token,wxLoginSucData.openid);
			}
			break;
		case "fail":
			UIPublicPanelTip.instance.Show("微信登录失败:"+sdkCBResult.msg,null,false);
			break;
		// A cancel only hides the keep-out panel; result strings other than success, fail and
		// cancel do nothing.
		case "cancel":
			UIPublicPanelKeepOut.instance.Hide(true);
			break;
		}
	}
    //游戏和渠道账户返回
    private void ResolveQuDaoLoginResult(SDKCBResult sdkCBResult)
    {
        // On success the account is added to the login panel's saved list and written into the
        // global user data, then passed to UserLogin with the Y91 logon type. A message that fails
        // to parse goes no further than the error logged inside ReadObj.
        switch (sdkCBResult.result)
        {
            case "success":
                QuDaoLoginSucData quDaoLoginSucData = new QuDaoLoginSucData();
                if (SDKReadJson.ReadObj<QuDaoLoginSucData>(sdkCBResult.msg, ref quDaoLoginSucData))
                {
                    //发包登录
                    UILoginPanel91YLogin.instance.AddToSavedAccount(new SavedAccount(quDaoLoginSucData.Account, quDaoLoginSucData.Password));
                    GlobalUnits.s_gUserData.szAccounts = quDaoLoginSucData.Account;
                    GlobalUnits.s_gUserData.szPassWord = quDaoLoginSucData.Password;
                    LoginConnectCtr.instance.UserLogin(DataStorage.EmLogonType.Y91, quDaoLoginSucData.Account, quDaoLoginSucData.Password, false);
                }
                break;
            case "fail":
                UIPublicPanelTip.instance.Show("登录失败:" + sdkCBResult.msg, null, false);
                break;
            case "cancel":
                UIPublicPanelKeepOut.instance.Hide(true);
                break;
        }
    }
    /// <summary>
    /// Handles u8_hideWaitSdk by hiding the keep-out panel, the same step a cancelled login takes.
    /// </summary>
    private void ResolveU8_HIDEU8SDK()
    {
        UIPublicPanelKeepOut.instance.Hide(true);
    }
    #endregion

    #region  回调
    /// <summary>
    /// Used for ali_pay, wx_share, wx_pay and u8_refreshCoin results. It runs the given public
    /// action with the whole SDKCBResult when the action is non-null; an unset action means the
    /// result is dropped.
    /// </summary>
    private void CallBack(Action<SDKCBResult> AcCallBack, SDKCBResult sdkCBResult, bool bClear = true)
	{
		if (AcCallBack != null)
		{
			AcCallBack(sdkCBResult);
			if(bClear)
			{
				AcCallBack = null;
			}
		}
	}
	#endregion
	#region  用户信息
	/// <summary>
	/// Holds the user info from the last wx_getUserInfo callback. It is null until the first
	/// success and is reset to null at the start of every such callback, so a fail leaves it null.
	/// </summary>
	public WXUser m_WXUser = null;

	private void ResolveWXGetUserInfoResult(SDKCBResult sdkCBResult)
	{
		m_WXUser = null;
		switch (sdkCBResult.result) 
		{
		case "success":
			m_WXUser = SDKReadJson.ReadWXUser (sdkCBResult.msg);
			break;
		case "fail":
			break;
		}
	}
	#endregion
	#region  发送短信
	private void ResolveSendSMSQuickLoginResult (SDKCBResult sdkCBResult)
	{
		switch (sdkCBResult.result) 
		{
		case "success":
			Debug.Log("SDKFunction-> 发送短信成功："+sdkCBResult.ToString());
			break;
		// Failure and missing permission are shown to the player only while the login scene is
		// active; elsewhere they are only logged.
		case "fail":
			Debug.Log("SDKFunction-> 发送短信失败："+sdkCBResult.ToString());
			if(GameScene.CheckScene(GameScene.c_iSceneLoginID))
			{
				UIPublicPanelTip.instance.Show("短信发送失败，无法正常使用快速登录功能！",null,false);
			}
			break;
		case "nopermission":
			Debug.Log ("SDKFunction-> 没有发送短信的权限，请检查权限是否开启");
			if(GameScene.CheckScene(GameScene.c_iSceneLoginID))
			{
				UIPublicPanelTip.instance.Show("快速登录功能需要开启短信权限！",null,false);
			}
			break;
		}
		
	}
	/// <summary>
	/// A delivered quick-login SMS is what starts the account polling; an undelivered one is only
	/// logged.
	/// </summary>
	private void ResolveDeliverSMSQuickLoginResult (SDKCBResult sdkCBResult)
	{
		switch (sdkCBResult.result) 
		{
		case "success":
			Debug.Log("SDKFunction-> 短信已送达");
			//请求服务器查询91账号
			OpenContinueQuery();
			break;
		case "fail":
			Debug.Log("SDKFunction-> 短信未送达");
			break;
		}
	}
	private void ResolveReceiveSMSResult (SDKCBResult sdkCBResult)
	{
		switch (sdkCBResult.result) 
		{
		case "success":
			Debug.Log("SDKFunction-> 接收短信成功:"+sdkCBResult.ToString());
			break;
		}
	}
	#endregion
	#region  获取通讯录
	/// <summary>
	/// Contacts are logged as one string with a comma after each entry; the list itself is not
	/// stored anywhere.
	/// </summary>
	private void ResolveGetAddressBookResult (SDKCBResult sdkCBResult)
	{
		switch (sdkCBResult.result) 
		{
		case "success":
			List<ContactItem> contactList = SDKReadJson.ReadContact (sdkCBResult.msg);
			string sTemp = string.Empty;
			foreach(ContactItem item in contactList)
			{
				sTemp += item.ToString() + ",";
			}
			Debug.Log ("SDKFunction-> 获取通讯录成功:" + sTemp);
			break;
		case "nopermission":
			Debug.Log ("SDKFunction-> 没有获取通讯录的权限，请检查权限是否开启");
			break;
		}
	}
	#endregion
	#region  获取价格列表
	/// <summary>
	/// SDKReadXML.Read is given the price list text, and its payItemDty dictionary is then walked.
	/// For each id the amount, jb, description and vip are appended, each followed by two spaces.
	/// </summary>
	private void ResolveGetAmountInfoResult (SDKCBResult sdkCBResult)
	{
		switch (sdkCBResult.result) 
		{
		case "success":
			SDKReadXML.Read(sdkCBResult.msg);
			string log = string.Empty;
			if(SDKReadXML.payItemDty.Count > 0)
			{
				foreach(string id in SDKReadXML.payItemDty.Keys)
				{
					log += SDKReadXML.payItemDty[id].getAmount()+"  ";
					log += SDKReadXML.payItemDty[id].getGetjb()+"  ";
					log += SDKReadXML.payItemDty[id].getPayDescription()+"  ";
					log += SDKReadXML.payItemDty[id].getVip()+"  ";
				}
			}
			break;
		case "fail":
			Debug.Log("SDKFunction-> 获取鱼币-价格列表失败");
			break;
		}
	}
	#endregion
	#region  循环查询91账号
	/// <summary>
	/// Restarts the polling. CancelContinueQuery(true) first clears timers from any earlier run
	/// without showing the failure tip. SelfGet91yAccount then runs every 2 seconds starting at 2
	/// seconds, and ContinueQueryTimeout fires once at 30 seconds, which gives roughly 15 queries.
	/// </summary>
	private void OpenContinueQuery()
	{
		CancelContinueQuery (true);
		Debug.Log ("SDKFunction-> 开启持续查询");
		// Invoke and InvokeRepeating find methods by their name string, so renaming
		// SelfGet91yAccount or ContinueQueryTimeout would stop them without a compile error;
		// CancelContinueQuery uses the same strings.
		InvokeRepeating ("SelfGet91yAccount",2.0f,2.0f);
		Invoke ("ContinueQueryTimeout",30.0f);
		s_bContinueGetAccount = true;
		s_bGetAccountSuc = false;
	}
	/// <summary>
	/// Each poll asks the native side for the account by device identifier with an empty mobile
	/// number, and makes no call while the identifier is empty.
	/// </summary>
	private void SelfGet91yAccount()
	{
		if(!SDKConstant.s_sUniqueIdentifier.Equals (string.Empty))
		{
			AN_Get_Account_By_Phone(string.Empty,SDKConstant.s_sUniqueIdentifier);
		}
	}
	/// <summary>
	/// Passes false so the failure tip appears if the player is still on the login scene.
	/// </summary>
	private void ContinueQueryTimeout()
	{
		CancelContinueQuery (false);
	}
	/// <summary>
	/// Stops both timers. bInitiative true marks a cancel made by OpenContinueQuery itself and
	/// shows no tip; false is the timeout path.
	/// </summary>
	private void CancelContinueQuery(bool bInitiative = false)
	{
		Debug.Log ("SDKFunction-> 取消持续查询");
		CancelInvoke ("ContinueQueryTimeout");
		CancelInvoke ("SelfGet91yAccount");
		if(!bInitiative && GameScene.CheckScene(GameScene.c_iSceneLoginID))
		{
			UIPublicPanelTip.instance.Show("快速登录失败",null,false);
		}
	}
	#endregion
	#endregion
	#endregion
	#region  IOS回调
	/// <summary>
	/// Handler whose name is passed to IOS_InitSDK. It parses and dispatches the same way as
	/// AndroidCallBack, without the u8_ types.
	/// </summary>
	private void IOSCallBack(string sJson)
	{
		SDKCBResult sdkCBResult = new SDKCBResult();
		if(!SDKReadJson.ReadObj<SDKCBResult>(sJson,ref sdkCBResult))
		{
			Debug.LogError ("数据解析出错IOSCallBack："+sJson);
			return;
		}
		switch (sdkCBResult.type) 
		{
		case "wx_login":
			ResolveWXLoginResult (sdkCBResult);
			break;
		case "wx_share":
			CallBack (AcWXShareResult, sdkCBResult);
			break;
		case "wx_getUserInfo":
			ResolveWXGetUserInfoResult (sdkCBResult);
			break;
		case "wx_pay":
			CallBack (AcWXPayResult, sdkCBResult);
			break;
		case "send_sms_quick_login":
			ResolveSendSMSQuickLoginResult (sdkCBResult);
			break;
		case "deliver_sms_quick_login": 
			ResolveDeliverSMSQuickLoginResult (sdkCBResult);
			break;
		case "receive_sms":
			ResolveReceiveSMSResult (sdkCBResult);
			break;
		case "get_address_book":
			ResolveGetAddressBookResult (sdkCBResult);
			break;
		case "get_amount_info":
			ResolveGetAmountInfoResult (sdkCBResult);
			break;
		case "ali_pay":
			CallBack (AcAliPayResult, sdkCBResult);
			break;
		case "get_account_by_phone":
			break;
		}
	}
	#endregion

    public enum EmWXShareType
    {
        Session,
        Timeline,
		Favorite
    }

    public class QiYuUserDataItem
    {
        public string key = string.Empty;
        public string label = string.Empty;
        public string value = string.Empty;
        public QiYuUserDataItem(string key, string label, string value)
        {
            this.key = key;
            this.label = label;
            this.value = value;
        }
    }
    #region  定义
    public static bool s_bSDKExist = false;
	//是否继续查询91账号
	public static bool s_bContinueGetAccount = false;
	//是否成功获取了91账号
	public static bool s_bGetAccountSuc = false;
	//支付宝支付
	public Action<SDKCBResult> AcAliPayResult;
	//微信分享结果回调
	public Action<SDKCBResult> AcWXShareResult;
	//微信支付结果回调
	public Action<SDKCBResult> AcWXPayResult;
    //渠道支付结果回调
    public Action<SDKCBResult> AcQuDaoPayResult;
    #endregion
}


#region  SDK功能结构体
//微信用户信息
public class WXUser
{
	//普通用户的标识
	public string openid;
	//普通用户昵称
	public string nickname;
	//普通用户性别 1为男性,2为女性
	public int sex;
	//普通用户个人资料填写的省份
	public string province;
	//普通用户个人资料填写的城市
	public string city;
	//国家，如中国为CN
	public string country;
	//用户头像链接
	public string headimgurl;
	//用户特意公众账号绑定后才有的一个用于在公众账号之间区分用户的ID,可以省略
	public string unionid;

	/// <summary>
	/// Builds one line such as WXUser{openid:...,nickname:...,sex:1,...}; null fields print as
	/// nothing, and sex prints 0 when never set.
	/// </summary>
	public override string ToString()
	{
		string str = "WXUser{";
		str += "openid:" + openid;
		str += ",nickname:" + nickname;
		str += ",sex:" + sex;
		str += ",province:" + province;
		str += ",city:" + city;
		str += ",country:" + country;
		str += ",headimgurl:" + headimgurl;
		str += ",unionid:" + unionid;
		str += "}";
		return str;
	}
}
//SDK回调用到的类
public class SDKCBResult
{
	//执行的SDK功能类型
	public string type = string.Empty;
	//执行结果:success、fail、nopermission、没有描述...
	public string result = string.Empty;
	//提示信息
	public string msg = string.Empty;
}
//微信登录成功返回的信息
public class WXLoginSucData
{
	//接口调用凭证
	public string access_token = string.Empty;
	//授权用户唯一标识
	public string openid = string.Empty;
	//用于刷新授权
	public string refresh_token = string.Empty;
}
//渠道登录成功返回的信息
public class QuDaoLoginSucData
{
    //账号
    public string Account = string.Empty;
    //密码
    public string Password = string.Empty;
}


//91y登录返回的数据
public class ReturnDataFrom91y
{
	/// <summary>
	/// All four start as empty strings, and ReadReturnDataFrom91y leaves a field empty when its
	/// JSON value is empty.
	/// </summary>
	public string sResult = string.Empty;
	public string sAccounts = string.Empty;
	public string sPassword = string.Empty;
	public string sMessage = string.Empty;
	
	public override string ToString()
	{
		string str = "ReturnDataFrom91y{";
		str += "sResult:" + sResult;
		str += ",sAccounts:" + sAccounts;
		str += ",sPassword:" + sPassword;
		str += ",sMessage:" + sMessage;
		str += "}";
		return str;
	}
}
//91y返回的账号数据
public class AccountFor91yData
{
	public string sAccounts = string.Empty;
	public string sPassword = string.Empty;
	
	public override string ToString()
	{
		string str = "AccountFor91yData{";
		str += "sAccounts:" + sAccounts;
		str += ",sPassword:" + sPassword;
		str += "}";
		return str;
	}
}
//通讯录结构体
public class ContactItem
{
	/// <summary>
	/// ReadContact fills these, and ToString prints them as {sName:...,sPhone:...} for the address
	/// book log.
	/// </summary>
	public string sName = string.Empty;
	public string sPhone = string.Empty;
	
	public override string ToString()
	{
		string str = "{";
		str += "sName:" + sName;
		str += ",sPhone:" + sPhone;
		str += "}";
		return str;
	}
}
//获取价格列表回调得到的价格
public class PayItem
{
	/// <summary>
	/// Plain fields behind get and set methods; amount and getjb stay 0 and the strings stay null
	/// until set.
	/// </summary>
	private string id;
	private int amount;
	private int getjb;
	private string payDescription;
	private string vip;
	public void setId(string id)
    {
		this.id = id;
	}
	public string getId() {
		return id;
	}
	public void setAmount(int amount)
    {
		this.amount = amount;
	}
	public int getAmount() {
		return amount;
	}
	public void setGetjb(int getjb) {
		this.getjb = getjb;
	}
	public int getGetjb() {
		return getjb;
	}
	public void setPayDescription(string payDescription)
    {
		this.payDescription = payDescription;
	}
	public string getPayDescription() {
		return payDescription;
	}
	public void setVip(string vip)
    {
		this.vip = vip;
	}
	public string getVip()
    {
		return vip;
	}
}
#endregion
