/*
 * Turns a text asset of "name：content" lines into dialog units and plays them through the
 * CharacterDialog panel. Parse puts the leftmost named character on screen on the left side and
 * every other speaker on the right. SetRT points the camera under each side's first speaker at
 * that side's portrait texture and detaches it. When the dialog completes, those cameras are
 * parented back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogParser {

	public static void Dialog(TextAsset textAsset,AudioClip[] clips, GameObject[] characters,Action<string> onTalkStart, Action<string> onTalkEnd, Action onComplete){
		var units = Parse (textAsset, characters);
		var dialog = CharacterDialog.Instance;
		KeyValuePair<GameObject,Camera> _left = SetRT(units, characters, CharacterDialog.Direction.Left, dialog.LeftRt);
		KeyValuePair<GameObject,Camera> _right = SetRT(units, characters, CharacterDialog.Direction.Right, dialog.RightRt);
		dialog.onTalkStart = onTalkStart;
		dialog.onTalkEnd = onTalkEnd;
		// StartDialog has already typed the first line by the time onComplete is assigned, which
		// is fine because onComplete is only read when the dialog ends.
		dialog.StartDialog (units,clips).onComplete = delegate {
			// When the dialog ends, each portrait camera is parented back under its character,
			// before onComplete, so a dialog that it starts finds the cameras again.
			if (_left.Key && _left.Value) {
				_left.Value.transform.parent = _left.Key.transform;
			}
			if (_right.Key && _right.Value) {
				_right.Value.transform.parent = _right.Key.transform;
			}
			if (onComplete != null) {
				onComplete ();
			}
		};
	}

	/// <summary>
	/// Uses only the first unit on this side. It returns a default pair, with a null key, when no
	/// unit or matching character exists, and the completion check treats that as nothing to
	/// restore.
	/// </summary>
	private static KeyValuePair<GameObject, Camera> SetRT(CharacterDialog.DialogUnit[] units, GameObject[] characters, CharacterDialog.Direction direction, RenderTexture rt){
		var unit = Array.Find (units, x => x.dir == direction);
		if (unit == null) {
			return new KeyValuePair<GameObject, Camera> ();
		}
		GameObject character = Array.Find (characters, x => x.name == unit.characterName);
		if (character == null) {
			return new KeyValuePair<GameObject, Camera> ();
		}
		var cam = character.GetComponentInChildren<Camera> (true);
		cam.targetTexture = rt;
		cam.gameObject.SetActive (true);
		cam.transform.parent = null;
		return new KeyValuePair<GameObject, Camera> (character,cam);
	}

	public static CharacterDialog.DialogUnit[] Parse(TextAsset textAsset, GameObject[] characters){
		// Empty lines, such as the one after a trailing newline, are skipped.
		var lines = textAsset.text.Split (new string[]{ "\n" }, StringSplitOptions.RemoveEmptyEntries);
		var units = new CharacterDialog.DialogUnit[lines.Length];
		var list = new List<GameObject> ();
		for (int i = 0; i < lines.Length; i++) {
			string str = lines [i];
			// Each line must contain the full-width colon "："; the name ends at the first one, and
			// any later colon stays in the content.
			string[] strs = str.Split (new string[]{ "：" }, 2, StringSplitOptions.None);
			var unit = new CharacterDialog.DialogUnit ();
			unit.characterName = strs [0];
			unit.content = strs [1];
			var character = Array.Find (characters, x => x.name == strs [0]);
			if (character && !list.Contains (character)) {
				list.Add (character);
			}
			units [i] = unit;
		}
		GameObject left = null;
		GameObject right = null;
		// The characters are ranked by the screen x of their position as seen from the main
		// camera.
		float leftX = float.MaxValue, rightX = float.MinValue;
		foreach (var item in list) {
			Vector3 v = Camera.main.WorldToScreenPoint (item.transform.position);
			if (leftX > v.x) {
				leftX = v.x;
				left = item;
			}
			if (rightX < v.x) {
				rightX = v.x;
				right = item;
			}
		}
		// For example, with A at x 100, C at 250 and B at 400, only A's lines go left, and both B
		// and C go right. If only one character matches, all its lines go left and the right side
		// has no unit.
		for (int i = 0; i < units.Length; i++) {
			var unit = units [i];
			if (unit.characterName == left.name) {
				unit.dir = CharacterDialog.Direction.Left;
			} else {
				unit.dir = CharacterDialog.Direction.Right;
			}
		}
		return units;
	}
}
