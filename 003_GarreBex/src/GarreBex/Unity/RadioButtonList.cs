/*
 * Builds a group of mutually exclusive buttons from a list of names by cloning btnPrefab once per
 * name under the prefab's own parent. Every clone starts with the normal sprite and colours. A
 * click makes that clone the current button with the highlight style, while the previous one goes
 * back to normal. ActiveBtns adds the caller's callback, which receives the button text, and
 * preselects defaultSelectIndex. The prefab is only a template and is not part of the group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GarreBex.Unity
{
    public class RadioButtonList : MonoBehaviour
    {
        #region UnitySerializeField

        [UnityEngine.SerializeField]
        private Sprite normalSprite;

        [UnityEngine.SerializeField]
        private Sprite highlightSprite;

        [UnityEngine.SerializeField]
        private Color normalSpriteColor;

        [UnityEngine.SerializeField]
        private Color highlightSpriteColor;

        [UnityEngine.SerializeField]
        private Color normalTextColor;

        [UnityEngine.SerializeField]
        private Color highlightTextColor;

        [UnityEngine.SerializeField]
        private string[] names;

        [UnityEngine.SerializeField]
        private GameObject btnPrefab;

        [UnityEngine.SerializeField]
        private int defaultSelectIndex;

        #endregion

        #region  Public

        public string CurrentValue
        {
            // Returns an empty string when nothing is selected; otherwise it returns the text of
            // the first Text under the selected button, inactive ones included.
            get { return currentBtn == null ? "" : currentBtn.GetComponentInChildren<Text>(true).text; }
        }

        #endregion

        #region Unity

        private void Awake()
        {
            // Serialized names build the buttons at Awake, so an instance set up in the Inspector
            // needs only ActiveBtns(onClick) afterwards.
            if (names != null && names.Length != 0)
            {
                InitBtns(names);
            }
        }

        #endregion

        #region Internal

        public void InitBtns(string[] names)
        {
            // Null or empty input leaves the existing buttons and names untouched.
            if (names == null || names.Length == 0)
            {
                return;
            }
            this.names = names;

            btns = new Button[names.Length];

            for(int index=0;index<names.Length;index++)
            {
                string name = names[index];
                // Instantiated without a parent, which is why the clone is then placed under the
                // prefab's parent and given the prefab's local scale.
                GameObject cloneBtn = GameObject.Instantiate(btnPrefab);                
                cloneBtn.SetParent(btnPrefab.GetParent());
                cloneBtn.SetLocalScale(btnPrefab.GetLocalScale());
                cloneBtn.name = name;
                cloneBtn.GetComponentInChildren<Text>(true).text = name;
                // The clone is shown whatever the prefab's active state is.
                cloneBtn.Show();
                Button btn = cloneBtn.GetComponent<Button>();
                Normal(btn);
                // btn is declared inside the loop, so each listener captures its own button. This
                // listener is added before any RegisterClickEvent listener, so on a click the
                // selection updates before the caller's callback runs.
                btn.onClick.AddListener(() => { SetCurrentBtn(btn); });
                btns[index] = btn;
            }
        }

        public virtual void ActiveBtns(string[] names, Action<string> onClick)
        {
            InitBtns(names);            
            ActiveBtns(onClick);
        }

        /// <summary>
        /// Requires btns to have been filled by InitBtns, either from Awake or from the other
        /// overload.
        /// </summary>
        public virtual void ActiveBtns(Action<string> onClick)
        {
            Array.ForEach(btns, x => { RegisterClickEvent(x, onClick); });
            // An out-of-range index such as -1 leaves nothing selected and skips the initial
            // callback; otherwise the callback fires once immediately with that button's text.
            if (defaultSelectIndex >= 0 && defaultSelectIndex < btns.Length)
            {
                Button btn = btns[defaultSelectIndex];
                SetCurrentBtn(btn);
                onClick.InvokeGracefully(btn.GetText().text);
            }
        }

        protected virtual void RegisterClickEvent(Button button,Action<string> onClick)
        {
            button.onClick.AddListener(() => { onClick.InvokeGracefully( button.GetText ().text); });
        }

        /// <summary>
        /// Passing the current button again resets it to normal and then re-highlights it, so it
        /// stays selected; passing null clears the selection.
        /// </summary>
        private void SetCurrentBtn(Button button)
        {
            if (currentBtn != null)
            {
                Normal(currentBtn);
            }
            currentBtn = button;
            if (button != null)
            {
                Highlight(button);
            }
        }

        /// <summary>
        /// Requires an Image on the button itself and a Text beneath it; Normal and Highlight set
        /// the same three properties, so each fully overrides the other.
        /// </summary>
        private void Normal(Button btn)
        {
            btn.GetComponent<Image>().sprite = normalSprite;
            btn.GetComponent<Image>().color = normalSpriteColor;
            btn.GetComponentInChildren<Text>(true).color = normalTextColor;
        }

        private void Highlight(Button btn)
        {
            btn.GetComponent<Image>().sprite = highlightSprite;
            btn.GetComponent<Image>().color = highlightSpriteColor;
            btn.GetComponentInChildren<Text>(true).color = highlightTextColor;
        }

        #endregion

        #region Data

        private Button[] btns;
        private Button currentBtn;

        #endregion
    }
}
