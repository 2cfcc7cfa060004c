/*
 * Takes screenshots of a screen region or of what a camera sees and passes the result to a
 * callback as a Texture2D or a Sprite, or saves a screen region as a PNG file. The static methods
 * forward to one lazily created ScreenShotBehaviour component. Screen captures run as coroutines
 * that wait for the end of the frame, so their callback comes later. Camera captures render the
 * camera on the spot, so their callback runs before CameraShot returns. Regions are in pixels,
 * with (capx, capy) as the bottom-left corner.
 */
using GarreBex.Unity;
using System.Collections;
using UnityEngine;
using System;

namespace GarreBex.Unity
{
    /// <summary>
    /// 截图帮助类
    /// </summary>
    public static partial class ScreenShotHelper
    {
        /// <summary>
        /// 摄像机截图
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="capx"></param>
        /// <param name="capy"></param>
        /// <param name="capWidth"></param>
        /// <param name="capHeight"></param>
        /// <param name="action"></param>
        public static void CameraShot(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetCameraTex(camera, capx, capy, capWidth, capHeight, action);
        }

        /// <summary>
        /// 摄像机截图
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="capx"></param>
        /// <param name="capy"></param>
        /// <param name="capWidth"></param>
        /// <param name="capHeight"></param>
        /// <param name="action"></param>
        public static void CameraShot(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetCameraTex(camera, capx, capy, capWidth, capHeight, action);
        }

        /// <summary>
        /// 屏幕截屏并保存为PNG文件
        /// </summary>
        public static void Shot(int capx, int capy, int capWidth, int capHeight, string path = null)
        {
            // path names a folder; the file name comes from the time of capture.
            ScreenShotBehaviour.GetBehaviour().SaveScreen(capx, capy, capWidth, capHeight, path);
        }

        /// <summary>
        /// 获取截图Sprite
        /// </summary>
        /// <param name="action"></param>
        public static void Shot(int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetScreenSprite(capx, capy, capWidth, capHeight, action);
        }
        /// <summary>
        /// 截屏返回Texture2D
        /// </summary>
        /// <param name="capx"></param>
        /// <param name="capy"></param>
        /// <param name="capWidth"></param>
        /// <param name="capHeight"></param>
        /// <param name="action"></param>
        public static void Shot(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetScreenTex(capx, capy, capWidth, capHeight, action);
        }

        #region Private

        /// <summary>
        /// 截图类
        /// </summary>
        private partial class ScreenShotBehaviour : MonoBehaviour
        {
            private static ScreenShotBehaviour instance;

            /// <summary>
            /// Unity's null test is true for a destroyed instance too, so a new object and
            /// component are created in that case.
            /// </summary>
            internal static ScreenShotBehaviour GetBehaviour()
            {
                if (instance == null)
                {
                    var go = new GameObject("ScreenShotBehaviour");
                    instance = go.AddComponent<ScreenShotBehaviour>();
                }
                return instance;
            }

            internal void SaveScreen(int capx, int capy, int capWidth, int capHeight, string path)
            {
                // The file is named after Time.time, so a capture 12.5 seconds into play is
                // written as 12.5.png in path, or in Application.dataPath when path is null.
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, tex =>
                {
                    var bytes = tex.EncodeToPNG();
                    // Only the encoded bytes are needed, so the texture is destroyed before
                    // writing.
                    Destroy(tex);
                    System.IO.File.WriteAllBytes((path == null ? Application.dataPath : path) + "/" + Time.time + ".png", bytes);
                }));
            }

            internal void GetScreenSprite(int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, tex =>
                {
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner.
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    action.InvokeGracefully(sprite);
                }));
            }

            internal void GetScreenTex(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, action));
            }

            ///摄像机截图
            internal void GetCameraTex(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
            {
                GetCameraTex(camera, capx, capy, capWidth, capHeight, tex =>
                {
                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    action.InvokeGracefully(sprite);
                });
            }

            ///摄像机截图
            internal void GetCameraTex(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                // With no camera given and no main camera, the capture is skipped and the action
                // is not called.
                if (camera == null)
                    camera = Camera.main;

                if (camera == null)
                    return;
                var tex = CaptureCamera(camera, new Rect(capx, capy, capWidth, capHeight));
                action.InvokeGracefully(tex);
            }

            private Texture2D CaptureCamera(Camera camera, Rect rect)
            {
                // The camera renders the whole screen, so rect picks the same part of it as a screen
                // capture does.
                RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
                //设置摄像机的target为自定义的RenderTexture  
                camera.targetTexture = rt;
                //强制渲染  
                camera.Render();

                //激活RenderTexture并渲染给自定义的RenderTexture
                RenderTexture.active = rt;

                // The texture is the size of rect, truncated to whole pixels, with no alpha and no
                // mipmaps; ReadPixels copies rect from the active RenderTexture into its corner at
                // (0, 0).
                Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                //读像素
                screenShot.ReadPixels(rect, 0, 0);
                // Apply uploads the read pixels so the texture can be drawn.
                screenShot.Apply();

                //清除，防止影响之后游戏正常渲染
                camera.targetTexture = null;
                //重置当前激活的RenderTexture
                RenderTexture.active = null;
                GameObject.Destroy(rt);
                return screenShot;
            }

            /// <summary>
            ///  获取截图
            /// </summary>
            /// <param name="capx"></param>
            /// <param name="capy"></param>
            /// <param name="capWidth"></param>
            /// <param name="capHeight"></param>
            /// <param name="action"></param>
            /// <returns></returns>
            private IEnumerator GetScreenShot(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                // The screen holds the finished frame only after all rendering is done, hence the
                // wait before reading.
                yield return new WaitForEndOfFrame();

                // This texture has mipmaps; ReadPixels leaves them alone and Apply then rebuilds
                // them from the read pixels.
                var tex = new Texture2D(capWidth, capHeight, TextureFormat.RGB24, true);
                tex.ReadPixels(new Rect(capx, capy, capWidth, capHeight), 0, 0, false);

                tex.Apply();
                // The texture goes to the callback, which owns it from here; of the screen paths,
                // only SaveScreen destroys it.
                action.InvokeGracefully(tex);
            }
        }

        #endregion
    }
}
