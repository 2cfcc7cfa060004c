/*
 * Keeps one highlighted button among every Button under this object, itself and inactive ones
 * included. Awake registers OnBtnClick on each button, reads the normal and highlighted sprite and
 * colour from the first one, and, if defaultHighlight is set, highlights that first button.
 * OnBtnClick, also reached through Select, writes the highlight straight to the clicked button's
 * Image and the normal look to the others, choosing colour or sprite by the clicked button's
 * transition.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// 实现按钮组 只有最后点击的按钮高亮
    /// </summary>
    public class ButtonGroup : MonoBehaviour
    {
        private Button[] btns;
        private Sprite sprite_normal;
        private Sprite sprite_highlight;
        private Color color_normal;
        private Color color_highlight;
        [SerializeField]
        private bool defaultHighlight = true;

        void Awake()
        {
            btns = GetComponentsInChildren<Button>(true);
            Array.ForEach(btns, x => x.AddListener(OnBtnClick));

            // The first button is the template for every button's looks, so at least one Button
            // must be found or this indexing throws.
            sprite_normal = btns[0].GetComponent<Image>().sprite;
            sprite_highlight = btns[0].spriteState.highlightedSprite;
            color_normal = btns[0].GetComponent<Image>().color;
            color_highlight = btns[0].colors.highlightedColor;

            if (defaultHighlight != false)
            {
                OnBtnClick(btns[0]);
            }    
        }

        /// <summary>
        /// 选中某个按钮
        /// </summary>
        /// <param name="btn"></param>
        public void Select(Button btn)
        {
            int index = Array.FindIndex(btns, x => x == btn);
            if (index >= 0)
            {
                OnBtnClick(btns[index]);
            }
        }
        void OnBtnClick(Button btn)
        {
            foreach (Button b in btns)
            {
                switch (btn.transition)
                {
                    case Selectable.Transition.ColorTint:
                        b.GetComponent<Image>().color = b == btn ? color_highlight : color_normal;
                        break;
                    case Selectable.Transition.SpriteSwap:
                        b.GetComponent<Image>().sprite = b == btn ? sprite_highlight : sprite_normal;
                        break;
                }
            }
        }
    }
}
