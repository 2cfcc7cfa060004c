/*
 * Builds URL strings for Unity's persistent data and streaming assets folders, adding the
 * file-scheme prefix that each platform branch uses.
 */
namespace GarreBex.Unity
{
    using UnityEngine;

    public class UrlUtils
    {

        /// <summary>
        /// persistentDataPath 路径
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                //获取当前平台。根据不同平台设置路径前缀。
                RuntimePlatform mPlatform = Application.platform;
                // Only iOS and Android take the two-slash prefix; every other platform takes
                // three.
                if (mPlatform == RuntimePlatform.IPhonePlayer || mPlatform == RuntimePlatform.Android)
                    return "file://" + Application.persistentDataPath;

                return "file:///" + Application.persistentDataPath;
            }
        }

        /// <summary>
        /// streamingAssetsPath 路径
        /// </summary>
        public static string streamingAssetsPath
        {
            get
            {
                //获取当前平台。根据不同平台设置路径前缀。
                RuntimePlatform mPlatform = Application.platform;

                if (mPlatform == RuntimePlatform.IPhonePlayer)
                    return "file://" + Application.persistentDataPath;

                // On Android, streamingAssetsPath is already a jar:file URL into the APK, so it
                // gets no extra scheme, only the trailing slash.
                if (mPlatform == RuntimePlatform.Android)
                    return Application.streamingAssetsPath + "/";

                return "file://" + Application.streamingAssetsPath + "/";
            }
        }
    }
}
