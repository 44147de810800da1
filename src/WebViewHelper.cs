/*
 * Drives a Java web-view window from Unity on Android through JNI. The constructor looks up the
 * current Unity activity and passes it to the Java object's Init, so every other method relies on
 * construction having succeeded; each method forwards its arguments to the Java method of the same
 * name. WebViewForIOS has no members.
 */
using UnityEngine;
using System.Security.Cryptography;

public class WebViewForAndroid
{
    private AndroidJavaObject m_mainactivity;
    private AndroidJavaObject m_webViewWindow;

    public WebViewForAndroid()
    {
        //获取当前安卓对象
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity must be obtained first because Init receives it.
        m_mainactivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        //创建一个 WebViewWindow 对象
        m_webViewWindow = new AndroidJavaObject("com.renlador.webtool.WebViewWindow");
        //初始化
        m_webViewWindow.Call("Init",m_mainactivity);

    }

    /// <summary>
    /// 设置webview在屏幕中的位置大小。单位是像素。
    /// </summary>
    public void SetMargin(int left, int top, int right , int bottom)
    {
        m_webViewWindow.Call("SetMargin",left,top,right,bottom);
    }

    /// <summary>
    /// 设置webview在屏幕中的位置大小。参数是百分比。
    /// </summary>
    public void SetMarginPercent(float left, float top, float right, float bottom)
    {
        m_webViewWindow.Call("SetMarginPercent", left, top, right, bottom);
    }

    /// <summary>
    /// 加载网页
    /// </summary>
    public void LoadUrl(string url)
    {
        m_webViewWindow.Call("LoadUrl",url);
    }

    /// <summary>
    /// The byte array is passed to Java together with the URL.
    /// </summary>
    public void PostUrl(string url, byte[] data)
    {
        m_webViewWindow.Call("PostUrl", url, data);
    }

    /// <summary>
    /// 显示 隐藏 webview
    /// </summary>
    public void Show(bool show)
    {
        m_webViewWindow.Call("Show", show);
    }

    /// <summary>
    /// 获取是否在显示
    /// </summary>
    public bool GetShowState()
    {
        // Asks the Java side on every call instead of caching the state.
        bool bShow = m_webViewWindow.Call<bool>("GetShowState");
        return bShow;
    }

    /// <summary>
    /// 清空浏览器缓存
    /// </summary>
    public void ClearCache()
    {
        m_webViewWindow.Call("ClearCache");
    }

    /// <summary>
    /// 销毁webview
    /// </summary>
    public void Destroy()
    {
        m_webViewWindow.Call("Destroy");
    }

    /// <summary>
    /// 设置网页消息传递回unity对象和方法
    /// </summary>
    public void SetUnityCallBack(string objName, string methodName)
    {
        m_webViewWindow.Call("SetUnityCallBack", objName, methodName);
    }
}

public class WebViewForIOS
{
}
