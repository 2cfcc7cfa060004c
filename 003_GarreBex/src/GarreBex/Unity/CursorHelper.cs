/*
 * Keeps the current cursor texture and its name as static state. SetCursor records a texture and
 * applies it with the hotspot at the top-left corner, and SetCursorTexOnly only records it.
 * SetCursorName overwrites the name alone, so name can differ from the texture's own name.
 */
using UnityEngine;

namespace GarreBex.Unity
{
    public class CursorHelper
    {        
        #region  Static
        public static string name { get; private set; }

        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture2D)
        {
            // Passing the same texture again skips both the record and the Cursor.SetCursor call.
            if (current != texture2D)
            {
                current = texture2D;
                // A null or destroyed texture records an empty name through Unity's object truth
                // test.
                name = texture2D ? texture2D.name : "";
                Cursor.SetCursor(texture2D, Vector2.zero, CursorMode.Auto);
            }
        }

        public static void SetCursorTexOnly(Texture2D texture2D)
        {
            if (current != texture2D)
            {
                current = texture2D;
                name = texture2D ? texture2D.name : "";                
            }
        }

        public static void SetCursorName(string name)
        {
            CursorHelper.name = name;
        }
        #endregion
    }
}
