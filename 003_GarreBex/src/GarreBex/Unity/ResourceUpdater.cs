/*
 * Brings a local resource folder in line with a server copy by comparing two version lists.
 * UpdateResources stores the paths and starts a chain of callbacks: the local version file is
 * fetched and parsed, then the server one, then the entries missing locally or with a different
 * version string are collected, and each is downloaded in its own coroutine and written to disk.
 * The three dictionaries are state shared across these callbacks. The last file written rewrites
 * the local version file from the server list before the completion callback runs. Every step runs
 * as a coroutine on this component, so the work spans frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    /// 资源更新管理器
    /// </summary>
    public class ResourceUpdater : MonoBehaviour
    {
        #region 变量

        private string VERSION_FILE = "version.txt";                                             //版本控制文件名
        private string LOCAL_RES_URL;                                                            //本地资源地址
        private string SERVER_RES_URL = "http://localhost/Res/";                                 //服务器资源的地址
        private string SERVER_RES_PATH = "http://localhost/Res/ResAssets";                       //服务器资源地址
        private string LOCAL_RES_PATH;                                                           //本地资源地址

        private Dictionary<string, string> localResVersions;                                     //本地资源列表
        private Dictionary<string, string> serverResVersions;                                    //服务器资源列表
        private Dictionary<string, bool> needDownResources;                                      //需要下载的资源列表，bool为true表示新资源，false表示要更新的资源
#endregion

        private void Awake()
        {
            // The engine refuses Application.dataPath in a field initializer, so the local
            // defaults are set here.
            LOCAL_RES_URL = Application.dataPath + "/Res/";
            LOCAL_RES_PATH = Application.dataPath + "/Res/ResAssets";
        }

        /// <summary>
        /// 启动资源更新
        /// </summary>
        /// <param name="versionFile">版本文件名</param>
        /// <param name="localResourceUrl">本地资源文件地址</param>
        /// <param name="localResourcePath">本地资源文件地址</param>
        /// <param name="serverResourceUrl">服务器资源文件地址</param>
        /// <param name="serverResourcePath">服务器资源地址</param>
        /// <param name="onResourceUpdateComplete">更新完成</param>
        public void UpdateResources(string versionFile, string localResourceUrl, string localResourcePath,
            string serverResourceUrl, string serverResourcePath, System.Action onResourceUpdateComplete)
        {
            VERSION_FILE = versionFile;
            LOCAL_RES_URL = localResourceUrl;
            LOCAL_RES_PATH = localResourcePath;
            SERVER_RES_URL = serverResourceUrl;
            SERVER_RES_PATH = serverResourcePath;
            // Fresh dictionaries on each call, so a new run does not inherit entries from an
            // earlier one.
            localResVersions = new Dictionary<string, string>();
            serverResVersions = new Dictionary<string, string>();
            needDownResources = new Dictionary<string, bool>();

            // Each step starts a coroutine and continues only from its callback, so the server
            // list is read only after the local one is parsed, and the comparison runs only once
            // both are filled.
            LoadLocalVersion(() =>
            {
                LoadServerVersion(() =>
                {
                    FindNewResources(() => { DownLoadResources(onResourceUpdateComplete); });
                });
            });
        }

        /// <summary>
        /// 读取本地配置文件
        /// </summary>
        /// <param name="onLoadComplete">读取完成事件</param>
        private void LoadLocalVersion(System.Action onLoadComplete)
        {
            StartCoroutine(DownLoad(LOCAL_RES_URL + VERSION_FILE, (localVersion) =>
            {
                ParseVersionFile(localVersion.text, localResVersions);
                onLoadComplete();
            }));
        }

        /// <summary>
        /// 读取服务器版本信息
        /// </summary>
        /// <param name="onLoadComplete">读取完成事件</param>
        private void LoadServerVersion(System.Action onLoadComplete)
        {
            StartCoroutine(DownLoad(SERVER_RES_URL + VERSION_FILE, (serverVersion) =>
            {
                ParseVersionFile(serverVersion.text, serverResVersions);
                onLoadComplete();
            }));
        }

        /// <summary>
        /// 寻找是否存在新的资源
        /// </summary>
        /// <param name="onFindComplete">查找完成事件</param>
        private void FindNewResources(System.Action onFindComplete)
        {
            // Only server entries are walked, so files listed only locally are left alone.
            // Example: server {a:2, b:1} and local {a:1} give a→false (update) and b→true (new); a
            // matching version adds nothing.
            foreach (var serverResVersionPair in serverResVersions)
            {
                var fileName = serverResVersionPair.Key;
                var version = serverResVersionPair.Value;
                if (!localResVersions.ContainsKey(fileName))
                {
                    needDownResources.Add(fileName, true);
                }
                else
                {
                    string localVersion;
                    localResVersions.TryGetValue(fileName, out localVersion);
                    // Versions are compared as plain strings, so "1" and "1.0" count as different.
                    if (!version.Equals(localVersion))
                    {
                        needDownResources.Add(fileName, false);
                    }
                }
            }

            if (onFindComplete != null)
            {
                onFindComplete();
            }
        }

        /// <summary>
        /// 开始下载资源
        /// </summary>
        /// <param name="onUpdateComplete">更新完成事件</param>
        private void DownLoadResources(System.Action onUpdateComplete)
        {
            // With nothing to fetch, the callback runs at once and the local version file is not
            // rewritten.
            if (needDownResources.Count == 0)
            {
                onUpdateComplete();
                return;
            }

            foreach (var needDownRes in needDownResources)
            {
                var _fileName = needDownRes.Key;
                var isNew = needDownRes.Value;

                //如果是更新文件就先删除本地的
                if (!isNew)
                {
                    // The name is appended with no separator added, so any separator must come
                    // from the path or from the name in the version file.
                    var localFile = LOCAL_RES_PATH + _fileName;
                    if (File.Exists(localFile))
                    {
                        File.Delete(localFile);
                    }
                }
                // _fileName is declared inside the loop body, so each callback keeps the name of
                // the file it requested.
                StartCoroutine(DownLoad(SERVER_RES_PATH + _fileName, (www) =>
                {
                    // A failed download saves nothing, so the version file is not marked up to
                    // date and the next run fetches it again.
                    if (string.IsNullOrEmpty(www.error))
                    {
                        CreateLocalResource(_fileName, www.bytes, onUpdateComplete);
                    }
                }));
            }
        }

        /// <summary>
        /// 创建本地资源
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="data">文件数据</param>
        /// <param name="onUpdateComplete">更新完成事件</param>
        private void CreateLocalResource(string fileName, byte[] data, System.Action onUpdateComplete)
        {
            var filePath = LOCAL_RES_PATH + fileName;
            FileStream fs = new FileStream(filePath, FileMode.Create);
            fs.Write(data, 0, data.Length);
            fs.Flush();
            fs.Close();
            // Removing entries here does not disturb the foreach in DownLoadResources, because a
            // callback runs only when its coroutine resumes on a later frame, after that loop has
            // finished. The count acts as a countdown, and the write that empties it triggers the
            // finishing steps.
            needDownResources.Remove(fileName);
            if (needDownResources.Count == 0)
            {
                //更新本地配置文件
                UpdateLocalVersionFile();
                onUpdateComplete();
            }
        }

        /// <summary>
        /// 重建本地配置文件
        /// </summary>
        private void UpdateLocalVersionFile()
        {
            // Written where LoadLocalVersion reads it, whether the local URL is a file:// URL or a plain path.
            var versionFile = new System.Uri(LOCAL_RES_URL + VERSION_FILE).LocalPath;
            if (File.Exists(versionFile))
            {
                File.Delete(versionFile);
            }
            var sb = new StringBuilder();
            foreach (var serverResVersion in serverResVersions)
            {
                // Each line is name,version plus a newline, the shape ParseVersionFile reads, so
                // the next run finds every server entry up to date.
                sb.Append(serverResVersion.Key).Append(",").Append(serverResVersion.Value).Append("\n");
            }

            FileStream fs = new FileStream(versionFile, FileMode.Create);
            var data = Encoding.UTF8.GetBytes(sb.ToString());
            fs.Write(data, 0, data.Length);
            fs.Flush();
            fs.Close();
        }

        /// <summary>
        /// 解析版本文件
        /// </summary>
        /// <param name="content">文件内容</param>
        /// <param name="dict">内容字典</param>
        private void ParseVersionFile(string content, Dictionary<string, string> dict)
        {
            if (content == null || content.Length == 0)
            {
                return;
            }
            // Example: "a.ab,3\nb.ab,1\n" gives {a.ab:3, b.ab:1}; the empty piece after the final
            // newline splits into one part and is skipped, as is any line with a second comma. A
            // "\r" before the newline stays on the version string.
            var files = content.Split('\n');
            foreach (var file in files)
            {
                var fileInfo = file.Split(',');
                if (fileInfo != null && fileInfo.Length == 2)
                {
                    // A name listed twice makes Add throw, which stops the parse and the callback
                    // chain.
                    dict.Add(fileInfo[0], fileInfo[1]);
                }
            }
        }

        /// <summary>
        /// 下载协程
        /// </summary>
        /// <param name="url">下载地址</param>
        /// <param name="finishFun">下载结束回调方法 </param>
        /// <returns>IEnumerator</returns>
        private IEnumerator DownLoad(string url, System.Action<UnityEngine.WWW> finishFun)
        {
            var www = new UnityEngine.WWW(url);
            // Yielding the WWW suspends the coroutine until the request ends, whether it succeeds
            // or fails.
            yield return www;
            if (finishFun != null)
            {
                // The callback gets the WWW even on error, and it must read text or bytes before
                // returning, because the object is disposed right after.
                finishFun(www);
            }
            www.Dispose();
        }
    }
}
