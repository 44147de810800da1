// Stand-in for Unity's WWW, WWWForm, AssetBundle, AssetBundleManifest and Caching.
// `jar:file://<dataPath>!/assets/<name>` and `file://` URLs read src/StreamingAssets (a folder there is an
// asset bundle); http(s) URLs are real HTTP requests on a background thread (form fields posted as
// application/x-www-form-urlencoded, raw bytes as given, headers applied).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly StringBuilder m_data = new StringBuilder();

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            if (m_data.Length > 0) m_data.Append('&');
            m_data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Escape(value ?? "", e));
        }

        static string Escape(string value, Encoding e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in e.GetBytes(value))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' || c == '~')) sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public byte[] data { get { return Encoding.ASCII.GetBytes(m_data.ToString()); } }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(() => Request(postData, headers));
            else
                ReadLocal();
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version argument is ignored here; Unity compares it with the cached copy to
            // decide whether to download again.
            WWW www = new WWW(url, null, null);
            if (www.m_bundle == null && www.m_error == null) www.m_error = "not an asset bundle: " + url;
            return www;
        }

        public bool isDone { get { return m_done; } }
        public string error { get { return m_done ? m_error : null; } }
        public string text { get { return m_done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
        public AssetBundle assetBundle { get { return m_bundle; } }

        /// <summary>
        /// Does nothing here, so a running HTTP request carries on and still sets its result;
        /// Unity's Dispose aborts the request and frees it.
        /// </summary>
        public void Dispose() { }

        // The file or bundle folder in src/StreamingAssets that a jar:/file: URL names.
        internal static string LocalPath(string url)
        {
            int assets = url.IndexOf("!/assets/", StringComparison.Ordinal);
            if (assets >= 0)
                return Path.Combine(Application.dataPath, "StreamingAssets", url.Substring(assets + 9).TrimStart('/'));
            string p = url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? url.Substring(5) : url;
            return "/" + p.TrimStart('/');
        }

        void ReadLocal()
        {
            string path = LocalPath(m_url);
            if (Directory.Exists(path)) m_bundle = new AssetBundle(path);
            else if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
            else m_error = "Couldn't open file " + path;
            m_done = true;
        }

        void Request(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (HttpResponseMessage resp = s_http.SendAsync(req).GetAwaiter().GetResult())
                {
                    m_bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_error = (e.InnerException ?? e).Message;
            }
            m_done = true;
        }
    }

    // A bundle is a folder whose files are its assets (typed by extension, as for Resources).
    public sealed class AssetBundle : Object
    {
        readonly string m_folder;

        internal AssetBundle(string folder)
        {
            m_folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/'));
        }

        IEnumerable<string> Files { get { return Directory.GetFiles(m_folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal); } }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return Files.Select(Resources.LoadFile).OfType<T>().ToArray();
        }

        public Object LoadAsset(string assetName)
        {
            string manifest = Path.Combine(m_folder, "AssetBundleManifest.txt");
            if (assetName == "AssetBundleManifest" && File.Exists(manifest))
                return new AssetBundleManifest(File.ReadAllLines(manifest));
            return Files.Where(f => Path.GetFileNameWithoutExtension(f) == assetName).Select(Resources.LoadFile).FirstOrDefault(o => o != null);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (string f in Files) Resources.Forget(f);
            m_destroyed = true;
        }
    }

    // The manifest bundle's index: the bundle names, one per line.
    public sealed class AssetBundleManifest : Object
    {
        readonly string[] m_bundles;

        internal AssetBundleManifest(string[] lines)
        {
            m_bundles = lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        }

        public string[] GetAllAssetBundles() { return (string[])m_bundles.Clone(); }
    }

    public static class Caching
    {
        /// <summary>
        /// Setting this has no effect here; in Unity it caps the disk space the bundle cache may
        /// use.
        /// </summary>
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;

        // Bundles are read from their folders each time; nothing is kept to clean.
        public static bool CleanCache() { return true; }
    }
}
