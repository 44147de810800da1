/*
 * Wraps a native Android web view behind a GameObject, forwarding sizing, loading, visibility and
 * cache calls, and passing messages sent back from the page to a C# callback. CreateAnWebView must
 * run first, since every other call uses the wrapper it creates. Destroy and OnDestroy both
 * release the native view, and nulling the field makes sure it is released once.
 */
using System;
using System.Text;
using UnityEngine;

public class WebViewWindow : MonoBehaviour
{
    private static int s_nWebViewID = 0;
    Action<string> AcCallFromWeb;
    WebViewForAndroid m_WebViewForAndroid = null;

    public void CreateAnWebView()
    {
        // The static counter gives each window a unique object name, which the native side uses
        // with OnCallFromWeb to route messages back here.
        s_nWebViewID++;
        this.gameObject.name = "WebViewWindow__" + s_nWebViewID;

        m_WebViewForAndroid = new WebViewForAndroid();
        m_WebViewForAndroid.SetUnityCallBack(this.gameObject.name, "OnCallFromWeb");
    }

    public void SetMargin(int left, int top, int right, int bottom)
    {
        Debug.Log("left:" + left + ",top:" + top + ",right:" + right + ",bottom:" + bottom);
        m_WebViewForAndroid.SetMargin(left, top, right, bottom);
    }

    public void SetMarginPercent(float left, float top, float right, float bottom)
    {
        Debug.Log("left:" + left + ",top:" + top + ",right:" + right + ",bottom:" + bottom);
        m_WebViewForAndroid.SetMarginPercent(left, top, right, bottom);
    }

    public void LoadUrl(string url)
    {
        m_WebViewForAndroid.LoadUrl(url);
    }

    public void PostUrl(string url, string data)
    {
        byte[] postData = Encoding.Default.GetBytes(data);
        // Bytes taken in the platform default encoding are re-encoded as UTF-8 before posting.
        postData = Encoding.Convert(Encoding.Default, Encoding.UTF8, postData);
        m_WebViewForAndroid.PostUrl(url, postData);
    }

    public void Show(bool show)
    {
        m_WebViewForAndroid.Show(show);
    }

    public bool GetShowState()
    {
        return m_WebViewForAndroid.GetShowState();
    }

    public void ClearCache()
    {
        m_WebViewForAndroid.ClearCache();
    }

    public void Destroy()
    {
        m_WebViewForAndroid.Destroy();
        m_WebViewForAndroid = null;
        Destroy(this.gameObject);
    }

    public void WebView_SetJavascriptInterfaceScheme(string scheme)
    {

    }

    public void SetWebCallBack(Action<string> AcCallFromWeb)
    {
        this.AcCallFromWeb = AcCallFromWeb;
    }

    public void OnCallFromWeb(string str)
    {
        if (AcCallFromWeb != null)
        {
            AcCallFromWeb(str);
        }
    }

    private void OnDestroy()
    {
        if (m_WebViewForAndroid != null)
        {
            m_WebViewForAndroid.Destroy();
            m_WebViewForAndroid = null;
        }
    }
}
