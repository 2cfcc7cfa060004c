/*
 * Groups four serializable colours, one per interaction state, all starting as black, so they can
 * appear as a nested field in the Inspector.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	[System.Serializable]
	public class ColorGroup {
		public Color normal = Color.black;
		public Color highLighted = Color.black;
		public Color pressed = Color.black;
		public Color disabled = Color.black;
	}
}
