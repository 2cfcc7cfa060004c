using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    /// Static entry point. Every call is routed through one hidden MonoBehaviour so that screen
    /// captures can run as coroutines from static code.
    /// </summary>
    public static class ScreenShotHelper
    {
        /// <summary>
        /// 截取摄像机图像到图片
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

        public static void CameraShot(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetCameraTex(camera, capx, capy, capWidth, capHeight, action);
        }


        public static void Shot(int capx, int capy, int capWidth, int capHeight, string fileName, string path = null)
        {
            ScreenShotBehaviour.GetBehaviour().SaveScreen(capx, capy, capWidth, capHeight, path, fileName);
        }

        public static void Shot(int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetScreenSprite(capx, capy, capWidth, capHeight, action);
        }

        public static void Shot(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
        {
            ScreenShotBehaviour.GetBehaviour().GetScreenTex(capx, capy, capWidth, capHeight, action);
        }

        private class ScreenShotBehaviour : MonoBehaviour
        {
            static ScreenShotBehaviour instance;
            /// <summary>
            /// Creates the host GameObject on first use. A destroyed host, such as one removed by a
            /// scene load, compares equal to null in Unity and is recreated here.
            /// </summary>
            internal static ScreenShotBehaviour GetBehaviour()
            {
                if (instance == null)
                {
                    instance = new GameObject("ScreenShotBehaviour").AddComponent<ScreenShotBehaviour>();
                }
                return instance;
            }

            internal void SaveScreen(int capx, int capy, int capWidth, int capHeight, string path, string fileName)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, tex =>
                {
                    byte[] bytes = tex.EncodeToPNG();
                    // With no path, the file goes to Application.dataPath. For example, path
                    // "C:/out" with fileName "a" writes "C:/out/a.png", replacing any existing
                    // file.
                    File.WriteAllBytes((path ?? Application.dataPath) + "/" + fileName + ".png", bytes);
                }));
            }

            internal void GetScreenSprite(int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, tex =>
                {
                    // A zero pivot puts the sprite's origin at its bottom-left corner.
                    Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    action.InvokeGracefully(sprite);
                }));
            }

            /// <summary>
            /// 获取屏幕图像
            /// </summary>
            /// <param name="capx"></param>
            /// <param name="capy"></param>
            /// <param name="capWidth"></param>
            /// <param name="capHeight"></param>
            /// <param name="action"></param>
            internal void GetScreenTex(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, action));
            }

            /// <summary>
            /// 截取摄像机图像
            /// </summary>
            /// <param name="camera"></param>
            /// <param name="capx"></param>
            /// <param name="capy"></param>
            /// <param name="capWidth"></param>
            /// <param name="capHeight"></param>
            /// <param name="action"></param>
            internal void GetCameraTex(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Sprite> action)
            {
                GetCameraTex(camera, capx, capy, capWidth, capHeight, tex =>
                 {
                     Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                     action.InvokeGracefully(sprite);
                 });
            }

            /// <summary>
            /// A null camera falls back to Camera.main. If there is no main camera either, the
            /// callback is never invoked.
            /// </summary>
            internal void GetCameraTex(Camera camera, int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                if (camera == null)
                {
                    camera = Camera.main;
                }
                if (camera == null)
                {
                    return;
                }
                // Camera capture completes synchronously in this call, unlike screen capture,
                // which waits for the end of the frame.
                Texture2D tex = CaptureCamera(camera, new Rect(capx, capy, capWidth, capHeight));
                action.InvokeGracefully(tex);
            }

            /// <summary>
            /// 截取摄像机内容
            /// </summary>
            /// <param name="camera"></param>
            /// <param name="rect"></param>
            /// <returns></returns>
            private Texture2D CaptureCamera(Camera camera, Rect rect)
            {
                // The render target is sized to the capture rect. A depth of 0 requests no depth
                // buffer.
                RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);
                camera.targetTexture = rt;
                camera.Render();
                RenderTexture.active = rt;

                Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
                screenShot.ReadPixels(rect, 0, 0);
                screenShot.Apply();

                // Point the camera back at the screen and clear the active target before
                // destroying rt, so that neither keeps referring to the destroyed texture.
                camera.targetTexture = null;
                RenderTexture.active = null;
                Destroy(rt);
                return screenShot;
            }

            private IEnumerator GetScreenShot(int capx, int capy, int capWidth, int capHeight, Action<Texture2D> action)
            {
                // ReadPixels on the screen needs the frame to be fully rendered. Reading before
                // the end of the frame would return an incomplete image.
                yield return new WaitForEndOfFrame();
                // A new texture is created on every capture and handed to the callback.
                Texture2D t = new Texture2D(capWidth, capHeight, UnityEngine.TextureFormat.RGB24, true);
                t.ReadPixels(new Rect(capx, capy, capWidth, capHeight), 0, 0, false);
                t.Apply();
                action.InvokeGracefully(t);
            }
        }
    }
}
