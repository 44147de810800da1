/*
 * Shows Unity's log output in an on-screen Text panel and copies each message to a file. HandleLog
 * is registered with Application.logMessageReceived and passes messages to the static Log. Log
 * keeps a capped rolling text and a pending-write list, both static, so every instance shares
 * them. Update, on the main thread, flushes the pending list to disk and pushes changed text into
 * the UI. Once an instance has run Start, later instances destroy themselves in Awake, and the
 * survivor is kept across scene loads.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using UnityEngine;
using System;

public class LogDisplay : MonoBehaviour {

	// 返回List方便打印完后删除文本存储
	private static List<string> s_liWriteTxt = new List<string>();

    /// <summary>
    /// Set in Start, not Awake, so only an instance that got past Awake marks the display as taken.
    /// </summary>
    private static bool m_bShowed = false;					//是否已显示

	//Log显示
	private static string s_sText = string.Empty;			//显示文本
	private static bool s_bUpdateLog = true;				//判断文本发生了变化
	//通过Queue来管理文本长度
     private static System.Collections.Generic.Queue<string> s_quLogMsg = new System.Collections.Generic.Queue<string>();
	private static int s_iMaxStrLength = 6 * 1000;			//文本长度超出长度

	private string outpath;
	public GameObject m_goPanelLog;
	public Text textLog;									// 日志信息Text
    public Button btnClear;									// 清空日志
    public Button btnShow;									// 显示或隐藏日志
    public GameObject goScrollbar;							// scrollbar，可滑动

	private Scrollbar scScrollbar;							// 始终展示在底部
	private bool m_bShowLog = true;							// 是否显示，默认显示

	void Awake() {
        if (m_bShowed)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);                                                   
        btnClear.onClick.AddListener(() => {
            OnClick(btnClear);
        });
        btnShow.onClick.AddListener(() => {
            OnClick(btnShow);
        });
		scScrollbar = goScrollbar.GetComponent<Scrollbar>();
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the log goes to a folder named after the bundle identifier on shared
            // storage; other platforms use persistentDataPath.
            string dic = "/storage/emulated/0/" + Application.bundleIdentifier + "/";
            if (!Directory.Exists(dic))
            {
                Directory.CreateDirectory(dic);
            }
            outpath = dic + "outLog.txt";
        }
        else {
            outpath = Application.persistentDataPath + "/outLog.txt";
        }

        // Deleting the previous file means each run starts with an empty log.
        if (File.Exists(outpath))
        {
            File.Delete(outpath);
        }
        Application.logMessageReceived += HandleLog;

        scScrollbar.value = 0;
    }

    void Start() {
        if (!m_bShowed)
            m_bShowed = true;
    }

	void Update() {
        if (s_liWriteTxt.Count > 0)
        {
			lock (s_liWriteTxt) {
				// Iterating a copy lets entries be removed from the list inside the loop.
				string[] tem = s_liWriteTxt.ToArray();
				foreach (string temstr in tem)
				{
					// The file is opened in append mode and closed again for every entry, and the
					// added "\n" leaves a blank line between entries.
					StreamWriter sw = new StreamWriter(outpath, true, System.Text.Encoding.UTF8);
					sw.WriteLine(temstr + "\n");
					sw.Close();
					s_liWriteTxt.Remove(temstr);
				}
			}
        }

		// 更新log Text字段
		if (s_bUpdateLog)
		{
			s_bUpdateLog = false;
			textLog.text = s_sText;
			// Snapping the scrollbar to 0 after each text change is how the newest lines are kept
			// in view.
			scScrollbar.value = 0;
		}
	}

    /// <summary>
    /// 打印log统一执行回调
    /// </summary>
    /// <param name="logString">Log string.</param>
    /// <param name="stackTrace">Stack trace.</param>
    /// <param name="type">Type.</param>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Errors and exceptions add two entries, message then stack trace; warnings are dropped;
        // every other type becomes one entry.
        if (type == LogType.Error || type == LogType.Exception)
        {
            DealLog(logString);
            DealLog(stackTrace);
        }
        else if (type != LogType.Warning)
        {
            Log(logString);
        }
    }
    
	/// <summary>
	/// Joins the arguments' ToString results with ", "; with one argument this is just that value.
	/// </summary>
	private static void DealLog (params object[] objs) {
		string msg = string.Empty;
		for (int i = 0; i < objs.Length; i++)
		{
			if (i == 0)
			{
				msg += objs[i].ToString();
			}
			else
			{
				msg += ", " + objs[i].ToString();
			}
		}

		Log(msg);
	}

	public static void Log(string logMsg) {
		// 判断是否超出字符长度
		lock(s_quLogMsg)
		{
			int len = 0;
			string temp = string.Empty;
			// When the 6000-character cap would be passed, the oldest messages are dequeued until
			// their combined length is at least the new message's, then the text is rebuilt.
			// Example: text at 5990 and a 20-character message, oldest entries of 12 and 15
			// characters go (27 ≥ 20). The "\n" separators are not counted, so the cap is
			// approximate.
			if (s_sText.Length + logMsg.Length > s_iMaxStrLength)
			{
				while (len < logMsg.Length && s_quLogMsg.Count > 0)
				{
					temp = s_quLogMsg.Dequeue();
					len += temp.Length;
				}
				s_sText = string.Empty;
				s_quLogMsg.Enqueue(logMsg);
				foreach (string msg in s_quLogMsg)
				{
					s_sText += "\n" + msg;
				}
			}
			else
			{
				s_quLogMsg.Enqueue(logMsg);
                s_sText += "\n" + logMsg;
            }
        }
        lock (s_liWriteTxt)
        {
            s_liWriteTxt.Add(logMsg);
        }
        // 更新log 
        s_bUpdateLog = true;
	}

	void OnClick(Button btn) {
        if (btn == btnClear)
        {
			// Clearing empties only the on-screen text; entries waiting to be written to the file
			// are kept.
			s_sText = string.Empty;
			s_quLogMsg.Clear();

			s_bUpdateLog = true;
		}
        else if (btn == btnShow)
        {
			m_bShowLog = !m_bShowLog;
			if (m_bShowLog)
			{
				m_goPanelLog.SetActive(true);
				btnClear.gameObject.SetActive(true);
			}
			else
			{
				m_goPanelLog.SetActive(false);
				btnClear.gameObject.SetActive(false);
			}
		}
	}
}
