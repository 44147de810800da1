/*
 * Defines string constants that name SDK operations, grouped by provider in the comments. They
 * cover WX login, share, user info and pay; SMS verification steps; quick-login SMS sending and
 * delivery; address book and amount queries; a pay call; account lookup by phone; and U8 login,
 * coin refresh and hide calls. Because they are const, their values are compiled into each caller.
 */
using UnityEngine;

public class SDKMethodType {
    //官方SDK
    public const string WX_LOGIN = "wx_login";
    public const string WX_SHARE = "wx_share";
    public const string WX_GETUSERINFO = "wx_getUserInfo";
    public const string WX_PAY = "wx_pay";

    //电信SDK接口
    public const string SEND_SMS = "send_sms";//发送短信获取验证码
    public const string DELIVER_SMS = "deliver_sms";//向服务器提交获取并提交验证码
    public const string RECEIVE_SMS = "receive_sms";//获取验证码，在input中直接输入验证码并提交

    //联众sdk
    //点击快速登陆按钮获取验证码
    public const string SEND_SMS_QUICE_LOGIN = "send_sms_quick_login";
    //前端获取到验证码给联众服务器
    public const string DELIVER_SMS_QUICE_LOGIN = "deliver_sms_quick_login";

    public const string GET_ADDRESS_BOOK = "get_address_book";
    public const string GET_AMOUNT_INFO = "get_amount_info";
    //支付宝支付
    public const string ALI_PAY = "ali_pay";
    //电信网游根据手机号获取账号密码
    public const string GET_ACCOUNT_BY_PHONE = "get_account_by_phone";

    //U8SDK
    public const string U8_LOGIN = "u8_login"; //u8登录
    public const string U8_REFRESHCOIN = "u8_refreshCoin"; //刷新u8金币
    public const string U8_HIDEU8SDK = "u8_hideWaitSdk"; //隐藏掉u8sdk

}
