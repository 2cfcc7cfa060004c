/*
 * Serializable set of sprites for a control's normal, highlighted, pressed and disabled states.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    [System.Serializable]
    public struct SpriteGroup {
        public Sprite normal;
        public Sprite highLighted;
        public Sprite pressed;
        public Sprite disabled;
    }
}
