/*
 * Wraps UnityWebRequest in coroutines so callers can fetch text, files, textures, asset bundles
 * and audio clips, or post multipart forms, and get the outcome through a callback. Each public
 * method only starts a coroutine on this component. The coroutine builds the request, yields until
 * it finishes, checks the network and HTTP error flags, then hands a result to the callback.
 * Requests run on whichever instance the method is called on, and the static Instance property
 * lazily creates a hosting GameObject, so pending coroutines stop when that object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public class SimpleWebRequest : UnityEngine.MonoBehaviour
{
    //单例
    static SimpleWebRequest instance;
    /// <summary>
    /// Lazily creates a GameObject named after the full type name and attaches this component the
    /// first time it is read. OnDestroy resets the backing field, so a later read builds a new host
    /// object.
    /// </summary>
    public static SimpleWebRequest Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new UnityEngine.GameObject(typeof(SimpleWebRequest).FullName);
                instance = go.AddComponent<SimpleWebRequest>();
            }
            return instance;
        }
    }


    /// <summary>
    /// ：通过GET请求获取JSON数据返回字符串
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void Get(string url, Action<string> actionResult)
    {
        // Uses the two-argument overload, which always sends a GET and disposes the request
        // through a using block, unlike the DownloadString path.
        StartCoroutine(GetStringCoroutine(url, actionResult));
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void DownloadFile(string url, string saveFilePathAndName, Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(DownloadFileCoroutine(url, saveFilePathAndName, actionResult));
    }

    /// <summary>
    /// 普通get请求下载文本
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void DownloadString(string url, Action<string> actionResult)
    {
        // Passing null form data makes the coroutine build a plain request instead of a POST.
        DownloadString(url, null, actionResult);
    }

    /// <summary>
    /// 下载文本，可带参数
    /// </summary>
    /// <param name="url"></param>
    /// <param name="lstformData"></param>
    /// <param name="actionResult"></param>
    public void DownloadString(string url, List<IMultipartFormSection> lstformData, Action<string> actionResult)
    {
        StartCoroutine(GetStringCoroutine(url, lstformData, actionResult));
    }

    /// <summary>
    /// ：获取Texture
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void DownloadTexture(string url, Action<UnityEngine.Texture2D> actionResult)
    {
        StartCoroutine(GetTextureCoroutine(url, actionResult));
    }

    /// <summary>
    /// ：获取AssetBundle文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    public void DownloadAssetBundle(string url, Action<float> onProgress, Action<UnityEngine.AssetBundle> actionResult)
    {
        StartCoroutine(GetAssetBundleCoroutine(url, onProgress, actionResult));
    }

    /// <summary>
    /// 请求声音文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="actionResult"></param>
    /// <param name="audioType"></param>
    public void DownloadAudioClip(string url, Action<UnityEngine.AudioClip> actionResult, UnityEngine.AudioType audioType = UnityEngine.AudioType.WAV)
    {
        StartCoroutine(GetAudioClipCoroutine(url, actionResult, audioType));
    }

    /// <summary>
    /// Post请求，可带form-data参数
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="lstformData"></param>
    public void Post(string serverURL, List<IMultipartFormSection> lstformData)
    {
        // No callback is passed, so the response is dropped once the request completes.
        StartCoroutine(_PostOnly(serverURL, lstformData, null));
    }

    /// <summary>
    /// Post请求，可带form-data参数，可带回调
    /// </summary>
    /// <param name="serverURL"></param>
    /// <param name="lstformData"></param>
    /// <param name="actionResult"></param>
    public void Post(string serverURL, List<IMultipartFormSection> lstformData, Action<string> actionResult)
    {
        StartCoroutine(_Post(serverURL, lstformData, actionResult));
    }

    /// <summary>
    /// 上传文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="fileName"></param>
    /// <param name="data"></param>
    /// <param name="actionResult"></param>s
    public void UploadImg(string url, string fileName, byte[] data, Action<string> actionResult)
    {
        //表单形式上传
        List<IMultipartFormSection> formData = new List<IMultipartFormSection>();

        //添加文件类型
        formData.Add(new MultipartFormFileSection(fileName, data));

        //POST方式上传文件
        Instance.Post(url, formData, actionResult);
    }

    //通过GET方式获取JSON数据
    IEnumerator GetStringCoroutine(string url, Action<string> actionResult)
    {
        using (UnityWebRequest _request = UnityWebRequest.Get(url))
        {
            // The buffer handler keeps the whole response in memory so its text can be read after
            // the yield.
            DownloadHandlerBuffer _downloadHandler = new DownloadHandlerBuffer();
            _request.downloadHandler = _downloadHandler;

            yield return _request.SendWebRequest();

            // On a network or HTTP error the callback receives an empty string, which a caller
            // cannot tell apart from an empty response body.
            string _str = string.Empty;
            if (!_request.isNetworkError && !_request.isHttpError)
            {
                _str = _downloadHandler.text;
            }

            if (actionResult != null)
            {
                actionResult(_str);
            }
        }
    }

    IEnumerator DownloadFileCoroutine(string url, string saveFilePathAndName, Action<UnityWebRequest> actionResult)
    {
        using (UnityWebRequest _request = new UnityWebRequest(url, "GET"))
        {
            // DownloadHandlerFile writes the body straight to the given path instead of buffering
            // it in memory.
            _request.downloadHandler = new DownloadHandlerFile(saveFilePathAndName);
            yield return _request.SendWebRequest();

            // The callback gets the request itself so the caller can inspect error and status. The
            // request is disposed when the using block ends, so it must not be kept after the
            // callback returns.
            if (actionResult != null)
            {
                actionResult(_request);
            }
        }
    }

    //下载文本，可带参数的方式
    IEnumerator GetStringCoroutine(string url, List<IMultipartFormSection> lstformData, Action<string> actionResult)
    {
        // Without form data a bare UnityWebRequest is made, which defaults to GET and has no
        // download handler until one is set below. With form data, UnityWebRequest.Post encodes
        // the sections as a multipart POST.
        UnityWebRequest _request = null;
        if (lstformData == null)
        {
            _request = new UnityWebRequest(url);
        }
        else
        {
            _request = UnityWebRequest.Post(url, lstformData);
        }

        DownloadHandlerBuffer _downloadHandler = new DownloadHandlerBuffer();
        _request.downloadHandler = _downloadHandler;

        yield return _request.SendWebRequest();

        string _str = string.Empty;
        if (!_request.isNetworkError && !_request.isHttpError)
        {
            _str = _downloadHandler.text;
        }

        if (actionResult != null)
        {
            actionResult(_str);
        }

        // This overload disposes by hand rather than with using, so disposal happens only when the
        // coroutine runs through to this line after the callback.
        _request.Dispose();
    }

    //通过GET方式获取Texture类型的数据
    IEnumerator GetTextureCoroutine(string url, Action<UnityEngine.Texture2D> actionResult)
    {
        using (UnityWebRequest _request = new UnityWebRequest(url))
        {
            // Passing true makes the texture readable, so its pixel data stays accessible from
            // script after upload.
            DownloadHandlerTexture _downloadTexture = new DownloadHandlerTexture(true);
            _request.downloadHandler = _downloadTexture;

            yield return _request.SendWebRequest();

            // The callback always runs, receiving null when the request failed.
            UnityEngine.Texture2D _tex = null;
            if (!_request.isNetworkError && !_request.isHttpError)
            {
                _tex = _downloadTexture.texture;
            }

            if (actionResult != null)
            {
                actionResult(_tex);
            }
        }
    }

    //通过GET方式获取AssetBundle
    IEnumerator GetAssetBundleCoroutine(string url, Action<float> onProgress, Action<UnityEngine.AssetBundle> actionResult)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {

            // A CRC of 0 tells Unity to skip the checksum check on the downloaded bundle.
            DownloadHandlerAssetBundle _handler =
                new DownloadHandlerAssetBundle(request.url, 0);
            request.downloadHandler = _handler;

            // The request is started without yielding on it, so the loop below can report progress
            // once per frame.
            request.SendWebRequest();

            while (!request.isDone)
            {
                onProgress.InvokeGracefully(request.downloadProgress);
                yield return null;
            }

            // Reported once more after completion because the loop exits without reporting the
            // final progress value.
            onProgress.InvokeGracefully(request.downloadProgress);

            // On failure the error is only logged and actionResult is never called, so a caller
            // waiting on it gets no signal.
            if (request.isNetworkError || request.isHttpError)
                UnityEngine.Debug.Log(request.error);
            else
            {
                if (actionResult != null)
                {
                    actionResult(_handler.assetBundle);
                }
            }
        }
    }

    //下载声音文件
    IEnumerator GetAudioClipCoroutine(string url, Action<UnityEngine.AudioClip> actionResult, UnityEngine.AudioType audioType = UnityEngine.AudioType.WAV)
    {
        // GetAudioClip sets up a handler that decodes the response as the given audioType, which
        // is WAV unless the caller passes another.
        using (UnityWebRequest _request = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            yield return _request.SendWebRequest();

            // As with asset bundles, a failed request invokes no callback.
            if (!_request.isNetworkError && !_request.isHttpError)
            {
                if (actionResult != null)
                {
                    actionResult(DownloadHandlerAudioClip.GetContent(_request));
                }
            }
        }
    }

    //一个简单的Post方法,主要演示Post在Unity中的用法
    IEnumerator _PostOnly(string serverURL, List<IMultipartFormSection> lstformData, Action<UnityWebRequest> actionResult)
    {
        // The callback receives the whole request, but the public Post overload passes null, so
        // nothing reads the response.
        using (UnityWebRequest _request = UnityWebRequest.Post(serverURL, lstformData))
        {
            yield return _request.SendWebRequest();

            if (actionResult != null)
            {
                actionResult(_request);
            }
        }
    }

    //post请求数据并返回结果字符串
    IEnumerator _Post(string serverURL, List<IMultipartFormSection> lstformData, Action<string> actionResult)
    {
        using (UnityWebRequest _request = UnityWebRequest.Post(serverURL, lstformData))
        {
            // This buffer replaces the download handler set up by UnityWebRequest.Post, so the
            // body text can be read after completion.
            DownloadHandlerBuffer downloadHandler = new DownloadHandlerBuffer();
            _request.downloadHandler = downloadHandler;
            yield return _request.SendWebRequest();

            // The error flags are not checked here, so the callback gets whatever body text the
            // handler holds, whether or not the request succeeded.
            if (actionResult != null)
            {
                actionResult(downloadHandler.text);
            }
        }
    }

    IEnumerator UploadByPutCoroutine(string url, byte[] contentBytes, Action<bool> actionResult, string contentType = "multipart/form-data")
    {
        using (UnityWebRequest _request = new UnityWebRequest())
        {
            var _uploader = new UploadHandlerRaw(contentBytes);
            _request.uploadHandler = _uploader;

            yield return _request.SendWebRequest();

            bool _result = true;
            if (_request.isNetworkError || _request.isHttpError)
            {
                UnityEngine.Debug.Log(_request.error);
                _result = false;
            }

            if (actionResult != null)
            {
                actionResult(_result);
            }
        }
    }

    /// <summary>
    /// Stopping the coroutines keeps pending requests from resuming and firing callbacks after
    /// destruction. Nulling the static field lets Instance create a replacement.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
        instance = null;
    }
}
