/*
 * Plays a scripted conversation in a single UI dialog panel. A caller sets the talk handlers and
 * then calls StartDialog. Init shows the current speaker's name on the left or right head, fires
 * onTalkStart and starts a typewriter coroutine. The coroutine plays the line's clip, reveals the
 * text and sets isContentShown. After that, a mouse click that is not over UI calls Next, which
 * moves to the next unit or hides the panel and fires onComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterDialog : MonoBehaviour {

	private static CharacterDialog instance;
	/// <summary>
	/// Returns a CharacterDialog already in the scene if there is one. Otherwise it creates the
	/// panel from the prefab under the "CommonUI" child of the main canvas, copies the prefab's
	/// rotation and scale, and centres it horizontally.
	/// </summary>
	public static CharacterDialog Instance{
		get{ 
			if (instance == null) {
				instance = FindObjectOfType<CharacterDialog> ();
			}
			if (instance == null) {
				var prefab = Resources.Load<GameObject> ("Prefabs/Dialog Panel");
				var panel = GameObject.Instantiate(prefab, GetMainCanvas.transform.Find("CommonUI"));
				panel.transform.localEulerAngles = prefab.transform.localEulerAngles;
				panel.transform.localScale = prefab.transform.localScale;
				var rt = panel.transform as RectTransform;
				rt.anchoredPosition = new Vector2 (0f, rt.anchoredPosition.y);
				instance = panel.GetComponent<CharacterDialog> ();
			}
			return instance;
		}
	}

	#region attributes
	/// <summary>
	/// Returns the first root canvas in screen-space overlay mode, or null if the scene has none.
	/// </summary>
	public static Canvas GetMainCanvas{
		get{ 
			return Array.Find (GameObject.FindObjectsOfType<Canvas> (), delegate(Canvas x) {
				return x.renderMode == RenderMode.ScreenSpaceOverlay && x.rootCanvas == x ;
			});
		}
	}

	[SerializeField] private RectTransform left;
	[SerializeField] private RectTransform right;
	[SerializeField] private Text text_content;

	/// <summary>
	/// Uses the first RawImage under the left head, including inactive ones, and gives null if its
	/// texture is not a RenderTexture.
	/// </summary>
	public RenderTexture LeftRt{
		get{ 
			return left.GetComponentInChildren<RawImage> (true).texture as RenderTexture;
		}
	}
	public RenderTexture RightRt{
		get{ 
			return right.GetComponentInChildren<RawImage> (true).texture as RenderTexture;
		}
	}
	#endregion

	private DialogUnit[] units;
	private AudioClip[] clips;
	private AudioSource source;
	private int index;

	/// <summary>
	/// Keeps the starting background sprite so ResetBg can restore it after ChangeBg.
	/// </summary>
	private void Start(){
		sprite_srcBg = this.GetComponent<Image> ().sprite;
	}

	private bool isContentShown;
	/// <summary>
	/// A click only advances once the current line is fully typed, and clicks on UI elements are
	/// ignored.
	/// </summary>
	private void Update(){
		if (isContentShown && Input.GetMouseButtonDown (0) && (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ())) {
			Next ();
		}
	}

	/// <summary>
	/// A null name hides the whole head, so only the speaker's side is visible.
	/// </summary>
	private void SetHead(RectTransform rect,string characterName){
		rect.GetComponentInChildren<Text> (true).text = characterName;
		rect.gameObject.SetActive (characterName != null);
	}

	/// <summary>
	/// Resets the scale to one because Next hides the panel by scaling it to zero.
	/// </summary>
	public CharacterDialog StartDialog(DialogUnit[] units,AudioClip[] clips){
		this.transform.localScale = Vector3.one;
		this.units = units;
		this.clips = clips;
		this.index = 0;
		Init ();
		return this;
	}

	private Sprite sprite_srcBg;
	public void ChangeBg(Sprite sprite){
		this.GetComponent<Image> ().sprite = sprite;
	}

	public void ResetBg(){
		this.GetComponent<Image> ().sprite = sprite_srcBg;
	}

	public enum Direction{
		Left,
		Right
	}
	public class DialogUnit{
		public Direction dir;
		public string characterName;
		public string content;
		public override string ToString ()
		{
			return "dir: "+dir+"; characterName: "+characterName+"; content: "+content;
		}
	}

	/// <summary>
	/// Units past the end of the clip array get a null clip, so they use frame-based pacing.
	/// </summary>
	private void Init(){
		var current = units [index];
		if (current.dir == Direction.Left) {
			SetHead (left, current.characterName);
			SetHead (right, null);
		} else {
			SetHead (left, null);
			SetHead (right, current.characterName);
		}
		if (onTalkStart != null) {
			onTalkStart (current.characterName);
		}
		AudioClip clip = index < clips.Length ? clips [index] : null;
		isContentShown = false;
		StartCoroutine (ContentTypewriter (current.characterName, current.content, clip));
	}

	public Action<string> onTalkStart;
	public Action<string> onTalkEnd;

	/// <summary>
	/// Each step waits 0.1 seconds when a clip exists, otherwise three frames. The AudioSource is
	/// created once and then reused for every line.
	/// </summary>
	private IEnumerator ContentTypewriter(string characterName,string text, AudioClip clip){
		int _index = 1;
		// Text before "<a" is typed one character at a time, up to the whole line. At the character
		// before that marker, the index jumps to the end so the tag is never shown half typed.
		int _startIndex = text.IndexOf ("<a");
		float _time = clip != null ? clip.length : 0f;
		float _unitTime = _startIndex > 0 ? _time / _startIndex : _time / text.Length;
		if (source == null) {
			source = new GameObject ().AddComponent<AudioSource> ();
		}
		source.clip = clip;
		source.Play ();
		while (_index <= text.Length) {
			text_content.text = "　　" + text.Substring (0, _index);
			if (clip == null) {
				yield return new WaitForEndOfFrame ();
				yield return new WaitForEndOfFrame ();
				yield return new WaitForEndOfFrame ();
			} else {
				yield return new WaitForSeconds (0.1f);
			}
			// For example, with "<a" at index 5, prefixes of length 1 to 4 are shown and then the
			// whole text. If the marker is at index 0 or missing, this test never matches and
			// every character is typed.
			if (_index == _startIndex - 1) {
				_index = text.Length;
			} else {
				_index++;
			}
		}
		if (onTalkEnd != null) {
			onTalkEnd (characterName);
		}
		isContentShown = true;
	}

	private void Next(){
		index++;
		if (index < units.Length) {
			Init ();
		} else {
			this.transform.localScale = Vector3.zero;
			// The talk handlers are cleared before the callback, so one that starts the next
			// dialog keeps the handlers it sets.
			onTalkStart = null;
			onTalkEnd = null;
			if (onComplete != null) {
				// onComplete is cleared before it is invoked, so a handler that sets a new
				// onComplete keeps it.
				var a = onComplete;
				onComplete = null;
				a ();
			}
		}

	}

	public Action onComplete;


}
