// Stands in for the android/java classes UtilAndoird reaches: android.os.Build$VERSION,
// android.os.Environment, java.io.File, android.net.Uri, android.content.Intent and the
// PackageManager. The phone's storage folders lie in the app's data folder.
using System.IO;
using UnityEngine;

namespace AndroidPhone
{
    public class BuildVersion
    {
        /// <summary>
        /// Fixed at "10", where Build.VERSION.RELEASE reports the phone's own Android release.
        /// </summary>
        public static string RELEASE = "10";
    }

    public class AndroidEnvironment
    {
        public static JavaFile getExternalStorageDirectory()
        {
            return new JavaFile(Path.Combine(Application.persistentDataPath, "storage"));
        }

        public static JavaFile getDownloadCacheDirectory()
        {
            return new JavaFile(Path.Combine(Application.persistentDataPath, "cache"));
        }
    }

    public class JavaFile
    {
        private readonly string m_sPath;

        public JavaFile(string sPath)
        {
            m_sPath = sPath;
        }

        public string getPath()
        {
            return m_sPath;
        }
    }

    public class AndroidUri
    {
        private readonly string m_sUri;

        private AndroidUri(string sUri)
        {
            m_sUri = sUri;
        }

        public static AndroidUri fromFile(JavaFile file)
        {
            return new AndroidUri("file://" + file.getPath());
        }

        public override string ToString()
        {
            return m_sUri;
        }
    }

    public class Intent
    {
        public const string ACTION_VIEW = "android.intent.action.VIEW";
        public const int FLAG_ACTIVITY_NEW_TASK = 0x10000000;

        private readonly string m_sAction;
        private AndroidUri m_Data;
        private string m_sType;

        public Intent(string sAction)
        {
            m_sAction = sAction;
        }

        public Intent setDataAndType(AndroidUri data, string sType)
        {
            m_Data = data;
            m_sType = sType;
            return this;
        }

        public override string ToString()
        {
            return m_sAction + " " + m_Data + " " + m_sType;
        }
    }

    // The user granted the app every permission it asks for.
    public class PackageManager
    {
        public const int PERMISSION_GRANTED = 0;

        public int checkPermission(string sPermission, string sPackage)
        {
            // Both arguments are ignored; Android's checkPermission gives PERMISSION_DENIED, -1,
            // for a permission that is not granted.
            return PERMISSION_GRANTED;
        }
    }
}
