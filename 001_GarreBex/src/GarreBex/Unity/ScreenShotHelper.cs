/*
 * Captures a screen region through a coroutine on a helper MonoBehaviour and writes it as a PNG
 * file.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace GarreBex.Unity
{
    public static partial class ScreenShotHelper
    {
        public static void Shot(int capx, int capy, int capWidth, int capHeight, string fileName, string path = null)
        {
            ScreenShotBehaviour.GetBehaviour().SaveScreen(capx, capy, capWidth, capHeight, path, fileName);
        }

        private partial class ScreenShotBehaviour : MonoBehaviour
        {
            internal void SaveScreen(int capx, int capy, int capWidth, int capHeight, string path, string fileName)
            {
                StartCoroutine(GetScreenShot(capx, capy, capWidth, capHeight, tex =>
                {
                    byte[] bytes = tex.EncodeToPNG();
                    // With path null the file goes under Application.dataPath, so fileName "shot"
                    // becomes Application.dataPath/shot.png, and the extension is always appended.
                    File.WriteAllBytes((path ?? Application.dataPath) + "/" + fileName + ".png", bytes);
                }));
            }
        }
    }
}
