/// <summary>socket命名空间
/// 
/// </summary>
public class SocketModule
{
    /// <summary>
    /// 事件类型
    /// </summary>
    public enum EnEventType
    {
        /// <summary>
        /// Kinds of socket event a listener can be told about.
        /// </summary>
        Connect,        //连接
        Close,      //关闭
        Read        //读取
    }
   

    //连接码
    public enum EnLinkCode
    {
        /// <summary>
        /// Result passed to the link callback; Fail is also used for timeouts and sends on a
        /// dropped connection.
        /// </summary>
        Suc,        //连接成功
        Fail,       //连接失败
        Interrupt       //连接中断
    }

    //关闭码
    public enum EnShutCode
    {
        Suc,        //关闭成功
        Fail        //关闭失败
    }

}
