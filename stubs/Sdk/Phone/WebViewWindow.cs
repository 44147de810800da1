// Stands in for the web view com.renlador.webtool.WebViewWindow: pages are fetched with real HTTP
// requests (PostUrl posts its bytes as a form, as an Android WebView does). There is no renderer and
// no script engine: a page offers its messages to the game as links `<a href="unity:<url-encoded
// json>">label</a>`, and tapping one (JavaSide.Command "tap <label>") sends the json to the object
// and method named in SetUnityCallBack.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

namespace AndroidPhone
{
    /// <summary>
    /// Each window adds itself to a shared static list on Init and leaves it on Destroy. Pages load
    /// on a thread-pool task, and only when the request ends are the window's URL and links
    /// replaced, under the list's lock; a fetch that fails stores the URL with no links. A link's
    /// label has its inner tags removed and is HTML-decoded, and its target is decoded to plain
    /// json. Describe and Tap, which JavaSide.Command calls, look only at windows whose show flag
    /// is set. Tap sends the first link with a matching label through UnityPlayer.UnitySendMessage.
    /// </summary>
    public class WebViewWindow
    {
        private const string TAG = "Phone web view: ";
        private static readonly HttpClient s_Http = new HttpClient();
        private static readonly Regex s_LinkRegex = new Regex("<a\\s[^>]*href\\s*=\\s*\"unity:([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly List<WebViewWindow> s_liWindows = new List<WebViewWindow>();

        private string m_sCallBackObj = string.Empty;
        private string m_sCallBackMethod = string.Empty;
        private string m_sMargin = string.Empty;
        private string m_sUrl = string.Empty;
        private List<KeyValuePair<string, string>> m_liLinks = new List<KeyValuePair<string, string>>();
        private bool m_bShow;

        public void Init(GameActivity activity)
        {
            lock (s_liWindows)
            {
                s_liWindows.Add(this);
            }
        }

        public void SetUnityCallBack(string sObject, string sMethod)
        {
            m_sCallBackObj = sObject;
            m_sCallBackMethod = sMethod;
        }

        public void SetMargin(int left, int top, int right, int bottom)
        {
            m_sMargin = left + "," + top + "," + right + "," + bottom + " px";
        }

        public void SetMarginPercent(float left, float top, float right, float bottom)
        {
            m_sMargin = left + "," + top + "," + right + "," + bottom + " %";
        }

        public void LoadUrl(string sUrl)
        {
            if (sUrl.StartsWith("javascript:"))
            {
                Debug.Log(TAG + "no script engine, not run: " + sUrl);
                return;
            }
            Load(sUrl, () => s_Http.GetAsync(sUrl));
        }

        public void PostUrl(string sUrl, byte[] data)
        {
            ByteArrayContent content = new ByteArrayContent(data);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            Load(sUrl, () => s_Http.PostAsync(sUrl, content));
        }

        private void Load(string sUrl, Func<Task<HttpResponseMessage>> request)
        {
            Task.Run(async () =>
            {
                List<KeyValuePair<string, string>> liLinks = new List<KeyValuePair<string, string>>();
                try
                {
                    string sPage = await (await request()).EnsureSuccessStatusCode().Content.ReadAsStringAsync();
                    foreach (Match match in s_LinkRegex.Matches(sPage))
                    {
                        string sLabel = WebUtility.HtmlDecode(Regex.Replace(match.Groups[2].Value, "<[^>]*>", string.Empty)).Trim();
                        liLinks.Add(new KeyValuePair<string, string>(sLabel, Uri.UnescapeDataString(WebUtility.HtmlDecode(match.Groups[1].Value))));
                    }
                    Debug.Log(TAG + "loaded " + sUrl + " (" + liLinks.Count + " links)");
                }
                catch (Exception e)
                {
                    Debug.Log(TAG + "page not available: " + sUrl + " " + e.Message);
                }
                lock (s_liWindows)
                {
                    m_sUrl = sUrl;
                    m_liLinks = liLinks;
                }
            });
        }

        public void Show(bool bShow)
        {
            m_bShow = bShow;
        }

        public bool GetShowState()
        {
            return m_bShow;
        }

        // This web view keeps no cache.
        public void ClearCache()
        {
        }

        public void Destroy()
        {
            m_bShow = false;
            lock (s_liWindows)
            {
                s_liWindows.Remove(this);
            }
        }

        // What the shown web views show: their page and its links.
        public static string Describe()
        {
            StringBuilder sb = new StringBuilder();
            lock (s_liWindows)
            {
                foreach (WebViewWindow window in s_liWindows)
                {
                    if (!window.m_bShow)
                    {
                        continue;
                    }
                    sb.AppendLine("web view " + window.m_sCallBackObj + " at " + window.m_sMargin + ": " + window.m_sUrl);
                    foreach (KeyValuePair<string, string> link in window.m_liLinks)
                    {
                        sb.AppendLine("  [" + link.Key + "] " + link.Value);
                    }
                }
            }
            return sb.ToString();
        }

        // Taps the link with this label in a shown web view.
        public static string Tap(string sLabel)
        {
            lock (s_liWindows)
            {
                foreach (WebViewWindow window in s_liWindows)
                {
                    foreach (KeyValuePair<string, string> link in window.m_liLinks)
                    {
                        if (window.m_bShow && link.Key == sLabel)
                        {
                            UnityPlayer.UnitySendMessage(window.m_sCallBackObj, window.m_sCallBackMethod, link.Value);
                            return "tapped " + sLabel;
                        }
                    }
                }
            }
            return "no shown web view has a link " + sLabel;
        }
    }
}
