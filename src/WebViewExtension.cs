/// <summary>
/// WebView内置的Js->Unity数据
/// </summary>
public class WebViewMsg
{
    /// <summary>
    /// All three start as empty strings rather than null.
    /// </summary>
    public string cmd = string.Empty;
    public string subcmd = string.Empty;
    public string body = string.Empty;
}
public class WebViewMsgBuyBody
{
    /// <summary>
    /// Every buy field is an int.
    /// </summary>
    public int propid;
    public int productid;
    public int price;
    public int amount;
    public int subpaytype;
}
/// <summary>
/// 普通注册回调
/// </summary>
public class RequestNormalRegister
{
    public int Result;
    public string Message;
}
