/*
 * Implements a selectable button whose clickable area follows its Image's visible pixels and that
 * raises onClick on each pointer click.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Image))]
	public class IrregularButton : Selectable, IPointerClickHandler
	{
		[FormerlySerializedAs("onClick")]
		[SerializeField]
		private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();
		
		protected override void Awake ()
		{
			base.Awake ();
			// Raycasts then hit only pixels with alpha of at least 0.1, so clicks pass through
			// transparent parts; Unity needs the sprite texture to be readable for this.
			GetComponent<Image>().alphaHitTestMinimumThreshold = 0.1f;
		}
		public void OnPointerClick (PointerEventData eventData)
		{
			// Fires for any pointer button, with no time limit.
			if (m_OnClick != null)
				m_OnClick.Invoke ();
		}
	}
}
