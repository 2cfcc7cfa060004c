/*
 * Editor debug helpers: the log methods join their arguments into one string and pass it to
 * Unity's Debug.Log, LogWarning or LogError, and the draw methods put a rectangle outline or a
 * filled ellipse on screen with GUI.DrawTexture. Each Debug and GUI call sits behind the
 * logOnlyEditor check, and the Component overloads reach that check through the params overloads.
 * Null values print as "null" through the private ToString. Drawing keeps static state: one 1x1
 * texture reused for outlines, and a list of ellipse textures cached by radii and colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace UnityEngine
{
    /// <summary>
    /// 调试辅助工具
    /// </summary>
    public static class Debuger
    {
        /// <summary>
        /// While true, the logging and drawing methods return at once when Application.isEditor is
        /// false; set it to false to keep output in player builds.
        /// </summary>
        public static bool logOnlyEditor = true;


        /// <summary>
        /// Created once on first DrawWireframe and reused; each call colours it anew.
        /// </summary>
        private static Texture2D wireframeTex;

        #region Log
        /// <summary>
        /// 打印LOG信息
        /// </summary>
        /// <param name="component"></param>
        /// <param name="objs"></param>
        /// <returns></returns>
        public static void Log(this Component component, params object[] objs)
        {
            // A null component logs nothing. Otherwise the three strings go to the params Log
            // overload, which runs the editor check and joins them with " , ", giving e.g. path ,
            // type , LogContent: [ a,b ].
            if (component == null)
                return;

            Log(component.GetHierarchyPath(true),
                component.GetType().FullName,
                "LogContent: [ " + GetLogString(",", objs) + " ]"
            );
        }
        public static void LogWarning(this Component component, params object[] objs)
        {
            if (component == null)
                return;

            LogWarning(component.GetHierarchyPath(true),
                component.GetType().FullName,
                "LogContent: [ " + GetLogString(",", objs) + " ]"
            );
        }
        public static void LogError(this Component component, params object[] objs)
        {
            if (component == null)
                return;

            LogError(component.GetHierarchyPath(true),
               component.GetType().FullName,
               "LogContent: [ " + GetLogString(",", objs) + " ]"
           );
        }
        /// <summary>
        /// 打印LOG信息
        /// </summary>
        /// <param name="args"></param>
        public static void Log(params object[] args)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            Debug.Log(GetLogString(" , ", args));
        }

        public static void LogWarning(params object[] args)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            Debug.LogWarning(GetLogString(" , ", args));
        }
        public static void LogError(params object[] args)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            Debug.LogError(GetLogString(" , ", args));
        }
        public static string GetLogString(string separator, params object[] args)
        {
            string logString = "";
            // The separator is appended after each argument and the last one is cut at
            // LastIndexOf. For example, (1, null) with " , " builds "1 , null , " and returns "1 ,
            // null". An empty array returns "". The loop reads args before the null test below, so
            // args must not be null.
            foreach (var arg in args)
            {
                logString += ToString(arg) + separator;
            }
            if (args != null && args.Length > 0)  //Remove Sep
                logString = logString.Substring(0, logString.LastIndexOf(separator));

            return logString;
        }

        public static void Log<T>(T[] buffer)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            // A null array is logged as an empty one, leaving only the header, such as "Int32[] :
            // ".
            buffer = buffer == null ? new T[0] : buffer;
            string logString = "";
            for (int i = 0; i < buffer.Length; i++)
            {
                logString += "[" + i.ToString() + "," + ToString(buffer[i]) + "] , ";
            }
            // The cut is at the last ",", which sits inside the trailing " , ", so a space
            // remains: {5, 7} builds "[0,5] , [1,7] , " and logs "Int32[] : [0,5] , [1,7] ".
            if (buffer != null && buffer.Length > 0)  //Remove Sep
                logString = logString.Substring(0, logString.LastIndexOf(","));
            Debug.Log(typeof(T).Name + "[] : " + logString);
        }

        public static void Log<T>(IList<T> buffer)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            buffer = buffer == null ? new T[0] : buffer;
            string logString = "";
            for (int i = 0; i < buffer.Count; i++)
            {
                logString += "[" + i.ToString() + "," + ToString(buffer[i]) + "] , ";
            }
            if (buffer != null && buffer.Count > 0)  //Remove Sep
                logString = logString.Substring(0, logString.LastIndexOf(","));
            Debug.Log("IList<" + typeof(T).Name + "> : " + logString);
        }
        public static void Log<TKey,TValue>(IDictionary<TKey,TValue> buffer)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            buffer = buffer == null ? new Dictionary<TKey, TValue>() : buffer;
            string logString = "";
            foreach (var pair in buffer)
            {
                logString += "[" + ToString(pair.Key) + "," + ToString(pair.Value) + "] , ";
            }
            // Cutting at " , " removes the whole trailing separator, so {a:1} logs "[a,1]". Pairs
            // appear in the dictionary's enumeration order.
            if (buffer != null && buffer.Count > 0)
                logString = logString.Substring(0, logString.LastIndexOf(" , "));
            Debug.Log("IDictionary<" + typeof(TKey).Name+"><"+typeof(TValue).Name+"> : " + logString);
        }

        private static string ToString(object obj)
        {
            if (obj == null)
                return "null";

            return obj.ToString();
        }
        #endregion

        #region Draw
        /// <summary>
        /// 绘制 线框
        /// </summary>
        /// <param name="screenRect"></param>
        /// <param name="color"></param>
        public static void DrawWireframe(Rect screenRect, Color color)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            if (wireframeTex == null)
            {
                wireframeTex = new Texture2D(1, 1);
            }
            // Coloured on every call, so each call draws in its own colour. The texture is 1x1, so
            // the only valid pixel is (0,0).
            wireframeTex.SetPixel(1, 1, color);
            // Apply uploads the new pixel to the texture used by the draws below. The four 1-pixel
            // strips flip y with Screen.height, so screenRect is read with y measured from the
            // bottom of the screen. With a height of 600 and a rect where y is 100 and height is
            // 50, the top edge is drawn at 450 and the bottom edge at 500. GUI draws only take
            // effect when run during OnGUI.
            wireframeTex.Apply();

            //Top
            GUI.DrawTexture(new Rect(screenRect.x, Screen.height - screenRect.y - screenRect.height, screenRect.width, 1), wireframeTex);
            //Down
            GUI.DrawTexture(new Rect(screenRect.x, Screen.height - screenRect.y, screenRect.width, 1), wireframeTex);
            //Left
            GUI.DrawTexture(new Rect(screenRect.x, Screen.height - screenRect.y - screenRect.height, 1, screenRect.height), wireframeTex);
            //Right
            GUI.DrawTexture(new Rect(screenRect.x + screenRect.width, Screen.height - screenRect.y - screenRect.height, 1, screenRect.height), wireframeTex);
        }


        /// <summary>
        /// 绘制 圆 的缓存数据
        /// </summary>
        public class CircleData
        {
            /// <summary>
            /// The texture does not depend on the centre, so an entry is matched on both radii
            /// (and, by DrawCircle, on its colour) wherever the circle is drawn.
            /// </summary>
            public Vector2 center;
            public int rx, ry;
            public Color color;
            public Texture2D texture;

            public bool isSame( Vector2 screenCenter ,int rx,int ry) 
            {
                return this.rx == rx && this.ry == ry;
            }
        }

        /// <summary>
        /// Entries are never removed, so each distinct radius pair and colour adds a texture that
        /// stays in memory.
        /// </summary>
        private static List<CircleData> circleDatas = new List<CircleData>();
        /// <summary>
        /// 绘制 圆
        /// </summary>
        /// <param name="screenCenter"></param>
        /// <param name="rx"></param>
        /// <param name="ry"></param>
        /// <param name="color"></param>
        public static void DrawCircle(Vector2 screenCenter, int rx, int ry , Color color)
        {
            if (logOnlyEditor && !Application.isEditor)
                return;

            // A zero radius would give a zero-width texture and a division by zero in the ellipse
            // test, so such a call draws nothing.
            if( rx == 0 || ry == 0)
            {
                return;
            }
            // 查找是否有可用的 缓存圆数据 
            CircleData hit = circleDatas.Find(x => x.isSame(screenCenter,rx,ry) && x.color == color);
            Texture2D texture = null;
            if (hit == null)  //没有的话 将 圆 绘制至 texture 中
            {
                // The texture is the ellipse's bounding box, 2rx by 2ry pixels, with its centre at
                // (rx, ry).
                texture = new Texture2D(rx * 2, ry * 2);

                Color transparent = new Color(0, 0, 0, 0);
                float tempY = 0f;
                //设置圆贴图
                for (int i = 0; i < texture.width; i++) //X
                {
                    for (int j = 0; j < texture.height; j++) //Y
                    {
                        float tempX = i - texture.width * 0.5f;
                        tempY = j - texture.height * 0.5f;
                        // Normalised ellipse test. With rx = ry = 2 the texture is 4x4: pixel
                        // (0,0) gives 4/4 + 4/4 = 2 and stays transparent, while pixel (2,1) gives
                        // 0 + 1/4 and takes the colour.
                        if (tempX * tempX / (rx * rx) + tempY * tempY / (ry * ry) <= 1)
                        {
                            texture.SetPixel(i, j, color);
                        }
                        else
                        {
                            texture.SetPixel(i, j, transparent);
                        }
                    }
                }
                // One Apply uploads all the SetPixel writes. The entry is then cached, so later
                // calls with the same radii and colour skip the pixel loop.
                texture.Apply();

                // 缓存 圆数据
                circleDatas.Add(new CircleData() { center = screenCenter, rx = rx, ry = ry, color = color, texture = texture });
            }
            else
            {
                // The draw below puts the texture's centre on screenCenter, with y flipped by
                // Screen.height: centre (100, 100) and radii 20 on a 600-high screen give the rect
                // (80, 480, 40, 40).
                texture = hit.texture;
            }

            //绘制贴图
            GUI.DrawTexture(new Rect(screenCenter.x - rx, Screen.height - screenCenter.y - ry, rx * 2, ry * 2), texture);
        }

    #endregion
    }
}
