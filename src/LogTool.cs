/*
 * Appends timestamped lines to Log.txt under Application.dataPath. Start sets that path and
 * creates its folder; the static Log relies on Start having run first.
 */
using System;
using System.IO;
using UnityEngine;

public class LogTool : MonoBehaviour
{
	static string logFile = string.Empty;
    void Start()
    {
		logFile = Application.dataPath + "/Log.txt";
		CreateDirectory(logFile);
    }
	
	/// <summary>
	/// 创建日志文件,并写入内容
	/// </summary>
	/// <param name="info"></param>
	public static void Log (string info)
	{
		StreamWriter fs = null;
		FileStream file = null;
		try
		{
			FileInfo f = new FileInfo(logFile);
			// Creates the file on first use and otherwise opens it for appending, so earlier
			// entries are kept.
			if (!f.Exists)
			{
                file = f.Create();
				fs = new StreamWriter(file);
			}
			else
			{
                file = f.Open(FileMode.Append, FileAccess.Write);
                fs = new StreamWriter(file);
            }
			// The trailing "\n" plus WriteLine's own line break leaves a blank line between
			// entries.
			fs.WriteLine(DateTime.Now + " : " + info + "\n");
		}
		finally
		{
			if (fs != null)
			{
				fs.Close();
				fs.Dispose();
                file.Close();
                file.Dispose();
            }
		}
	}

	/// <summary>
	/// 创建儿日志文件所在的目录
	/// </summary>
	/// <param name="infoPath">文件路径</param>
	public void CreateDirectory(string infoPath)
	{
		DirectoryInfo f = Directory.GetParent(infoPath);
		if (!f.Exists)
		{
			f.Create();
		}
	}  
}
