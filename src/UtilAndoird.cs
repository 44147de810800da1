/*
 * Wraps Android Java APIs through Unity's AndroidJavaClass and AndroidJavaObject bridge. It
 * provides storage paths, installing an APK through a view intent, checking a permission and
 * reading the OS release string. Each method catches exceptions and returns an empty string or
 * false, so callers can tell failure only from that value.
 */
using UnityEngine;
using System;

public class UtilAndoird
{

    private const string TAG = "UtilAndoird-> ";
    /// <summary>
    /// These are Android permission names, meant to be passed to GetPermission.
    /// </summary>
    public const string PERMISSION_RECORD_AUDIO = "android.permission.RECORD_AUDIO";
    public const string PERMISSION_READ_CONTACTS = "android.permission.READ_CONTACTS";

    public static string GetExternalStorageDirectory()
    {
        try
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.os.Environment");
            // getExternalStorageDirectory is a static Java method, hence CallStatic. The
            // java.io.File it returns is turned into a path string by getPath.
            AndroidJavaObject externalStorageDirectory = androidJavaClass.CallStatic<AndroidJavaObject>("getExternalStorageDirectory");

            string sPath = externalStorageDirectory.Call<string>("getPath");
            return sPath;
           
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "Error in GetExternalStorageDirectory:" + e.ToString());
            return string.Empty;
        }
    }

    public static string GetDownloadCacheDirectory()
    {
        try
        {
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("android.os.Environment");
            // Same pattern, reading the static download cache directory as a File and then its
            // path.
            AndroidJavaObject externalStorageDirectory = androidJavaClass.CallStatic<AndroidJavaObject>("getDownloadCacheDirectory");

            string sPath = externalStorageDirectory.Call<string>("getPath");
            return sPath;

        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "Error in GetDownloadCacheDirectory:" + e.ToString());
            return string.Empty;
        }
    }

    /// <summary>
    /// 安装apk文件
    /// </summary>
    public static bool InstallAPK(string sPath)
    {
        try
        {
            AndroidJavaClass intent = new AndroidJavaClass("android.content.Intent");
            String intentACTION_VIEW = intent.GetStatic<string>("ACTION_VIEW");
            int FLAG_ACTIVITY_NEW_TASK = intent.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            // An ACTION_VIEW intent carrying the APK's file Uri and the package-archive MIME type
            // asks the system to open the installer for that file.
            AndroidJavaObject intent_install = new AndroidJavaObject("android.content.Intent", new object[] { intentACTION_VIEW });

            //获得下载好的apk文件  
            AndroidJavaObject apkFile = new AndroidJavaObject("java.io.File", new object[] { sPath });
            // setDataAndType returns the intent itself, so it is called with an object result type
            // and the result is dropped.
            intent_install.Call<AndroidJavaObject>("setDataAndType", new object[] { (new AndroidJavaClass("android.net.Uri")).CallStatic<AndroidJavaObject>("fromFile", new object[] { apkFile }), "application/vnd.android.package-archive" });
  
            // 安装新的程序    
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The intent is started from Unity's current activity. True only means no call threw,
            // not that installation happened.
            jo.Call("startActivity", intent_install);                                  //启动这个Activity

            return true;
        }
        catch (Exception e)
        {
            String strInfo = "Error:" + e.Message + " -- " + e.StackTrace;
            Debug.LogError(TAG + strInfo);
            return false;
        }
    }

    /// <summary>
    /// 请求某个权限
    /// </summary>
    public static bool GetPermission(string sPermission)
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
            int state1 = new AndroidJavaClass("android.content.pm.PackageManager").GetStatic<int>("PERMISSION_GRANTED");
            // This only checks the named permission for this app's bundle identifier against
            // PERMISSION_GRANTED. It shows no request dialog.
            int state = pm.Call<int>("checkPermission", sPermission, Application.bundleIdentifier);
            if(state1 == state)
            {
                // 权限允许
                return true;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "Error in GetPermission:" + sPermission + ",," + e.ToString());
        }
        // False covers both a permission that is not granted and any failure in the Java calls.
        return false;
    }

    /// <summary>
    /// 获取android版本号
    /// </summary>
    public static string GetSystemVersion()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("android.os.Build$VERSION");
            // Build.VERSION is a nested Java class, hence the $ in its name. RELEASE is a static
            // string field.
            string version = jc.GetStatic<string>("RELEASE");
            return version;
        }
        catch (Exception)
        {
        }
        // Returns an empty string when the call fails, for example off Android. Unlike the other
        // methods, nothing is logged.
        return string.Empty;
    }
}
