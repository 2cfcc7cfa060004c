/*
 * Implements a selectable button that raises onClick only when the left mouse button is pressed
 * and then released within 1.2 seconds. OnPointerDown records the press time, OnPointerUp checks
 * the elapsed time, and Press fires only while the component is active and interactable.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	public class FixedButton : Selectable,IPointerDownHandler,IPointerUpHandler
	{
		private float downTime;
		private bool isDown = false;
		
        /// <summary>
        /// FormerlySerializedAs lets values saved under the name onClick load into m_OnClick.
        /// </summary>
        [FormerlySerializedAs("onClick")]
        [SerializeField]
        private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();
		protected FixedButton()
		{}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			// Further presses are ignored while one is held, so the press time stays at the first
			// press.
			if(isDown)
			{
				return;
			}
			downTime = Time.time;
			isDown=true;
		}
		 public override void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            // For example, a press at 3.0 s and a release at 4.0 s fires, while a release at 4.5 s
            // does not; isDown is cleared either way, so the next press starts fresh.
            if(isDown && Time.time-downTime<1.2f)
			{
				Press();
			}
			isDown=false;
        }
		
        private void Press()
        {
            // These checks run at release, so disabling the button while it is held cancels the
            // click.
            if (!IsActive() || !IsInteractable())
                return;           
            m_OnClick.Invoke();
        }	
        public Button.ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
	}

}
