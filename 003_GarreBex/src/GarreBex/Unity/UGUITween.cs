/*
 * Runs linear UI animations on a single MonoBehaviour that is created on first use and kept in a
 * static field. Each public static entry point forwards to a private Impl method. That method
 * checks the target, then either drops earlier same-kind tweens on it (Force variants) or refuses
 * if one is still running. It then writes the start value at once, stamps the start time and
 * queues a Tween subclass in the shared list. FixedUpdate steps every queued tween by its
 * elapsed-time ratio; past 1 a tween marks itself complete, fires its callback once and is swept
 * out.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

namespace GarreBex.Unity
{
	/// <summary>
	/// UGUI 缓动动画
	/// </summary>
	public sealed class UGUITween : MonoBehaviour
	{

		#region 字段


		/// <summary>
		/// Cached component behind Instance; every static method goes through Instance, so all of
		/// them share one tween list.
		/// </summary>
		private static UGUITween instance;

		/// <summary>
		/// 对象
		/// </summary>
		public static UGUITween Instance
		{
			// Created lazily on first access. Unity's overloaded == treats a destroyed component
			// as null, so after the host is destroyed the next access fetches or adds a new one,
			// and that one starts with an empty list.
			get
			{
				if (instance == null) {
					UGUITween.instance = Unity3DUtility.GetOrAddComponent<UGUITween> (null);
				}

				return instance;
			}
		}

		//UI Tween list
		private List<Tween> tweens = new List<Tween>();

		#endregion


		#region 静态方法


		#region 平移

		/// <summary>
		/// Non-forced moves return null without calling onComplete when the start equals the
		/// target, or when a move is already running on this RectTransform. The Vector3 arguments
		/// reach DoMoveImpl's Vector2 parameters, so z is dropped.
		/// </summary>
		public static Tween DoMove (RectTransform rectTransform, Vector3 srcAnchoredPosition, Vector3 desAnchoredPostion, float time, Action onComplete)
		{
			return UGUITween.Instance.DoMoveImpl (rectTransform, srcAnchoredPosition, desAnchoredPostion, time, onComplete, false);
		}

		/// <summary>
		/// Forced: any running move on the same RectTransform is dropped without its callback, and
		/// the new move starts even when start and target are equal.
		/// </summary>
		public static Tween ForceDoMove (RectTransform rectTransform, Vector3 srcAnchoredPosition, Vector3 desAnchoredPostion, float time, Action onComplete)
		{
			return UGUITween.Instance.DoMoveImpl (rectTransform, srcAnchoredPosition, desAnchoredPostion, time, onComplete, true);
		}

		/// <summary>
		/// Starts from the current anchoredPosition, so it is skipped when the node already sits at
		/// the target.
		/// </summary>
		public static Tween DoMove (RectTransform rectTransform, Vector3 desAnchoredPostion, float time, Action onComplete)
		{
			return UGUITween.Instance.DoMoveImpl (rectTransform, rectTransform.anchoredPosition, desAnchoredPostion, time, onComplete, false);
		}

		/// <summary>
		/// 强制移动
		/// </summary>
		/// <returns>The do move.</returns>
		/// <param name="rectTransform">Rect transform.</param>
		/// <param name="desAnchoredPostion">Des anchored position.</param>
		/// <param name="time">Time.</param>
		/// <param name="onComplete">On complete.</param>
		public static Tween ForceDoMove (RectTransform rectTransform, Vector3 desAnchoredPostion, float time, Action onComplete)
		{
			// Forced, so it still queues when the node is already at the target and completes
			// after time has passed.
			return UGUITween.Instance.DoMoveImpl (rectTransform, rectTransform.anchoredPosition, desAnchoredPostion, time, onComplete, true);
		}

		#endregion


		#region doing


		/// <summary>
		/// Each Euler component is interpolated on its own, so the turn is not the shortest way
		/// round. From z 350 to z 10 it turns back through 180, sweeping 340 degrees. AngleTween
		/// and RotationTween are separate kinds, so one of each may run on the same node at once.
		/// </summary>
		public static Tween DoAngle (RectTransform rectTransform, Vector3 srcLocalEulerAngle, Vector3 desLocalEulerAngle, float time, Action onComplete)
		{
			return UGUITween.Instance.DoAngleImpl (rectTransform, srcLocalEulerAngle, desLocalEulerAngle, time, onComplete, false);
		}

		public static Tween ForceDoAngle (RectTransform rectTransform, Vector3 srcLocalEulerAngle, Vector3 desLocalEulerAngle, float time, Action onComplete)
		{
			return UGUITween.Instance.DoAngleImpl (rectTransform, srcLocalEulerAngle, desLocalEulerAngle, time, onComplete, true);
		}

		public static Tween DoAngle (RectTransform rectTransform, Vector3 desLocalEulerAngle, float time, Action onComplete)
		{
			// localEulerAngles reads back in the 0 to 360 range. A node showing 270 asked to go to
			// -90 is not equal to its target, so it makes a full 360 spin and ends in the same
			// pose.
			return UGUITween.Instance.DoAngleImpl (rectTransform, rectTransform.localEulerAngles, desLocalEulerAngle, time, onComplete, false);
		}

		public static Tween ForceDoAngle (RectTransform rectTransform, Vector3 desLocalEulerAngle, float time, Action onComplete)
		{
			return UGUITween.Instance.DoAngleImpl (rectTransform, rectTransform.localEulerAngles, desLocalEulerAngle, time, onComplete, true);
		}

		/// <summary>
		/// Quaternion overloads go to DoLocalRotationImpl, which uses Quaternion.Lerp and so
		/// follows the shorter arc between the two orientations.
		/// </summary>
		public static Tween DoAngle (RectTransform rectTransform, Quaternion srcLocalRotation, Quaternion desLocalRotation, float time, Action onComplete)
		{
			return UGUITween.Instance.DoLocalRotationImpl (rectTransform, srcLocalRotation, desLocalRotation, time, onComplete, false);
		}

		public static Tween ForceDoAngle (RectTransform rectTransform, Quaternion srcLocalRotation, Quaternion desLocalRotation, float time, Action onComplete)
		{
			return UGUITween.Instance.DoLocalRotationImpl (rectTransform, srcLocalRotation, desLocalRotation, time, onComplete, true);
		}

		public static Tween DoAngle (RectTransform rectTransform, Quaternion desLocalRotation, float time, Action onComplete)
		{
			// Starts from the node's current localRotation.
			return UGUITween.Instance.DoLocalRotationImpl (rectTransform, rectTransform.localRotation, desLocalRotation, time, onComplete, false);
		}

		public static Tween ForceDoAngle (RectTransform rectTransform, Quaternion desLocalRotation, float time, Action onComplete)
		{
			return UGUITween.Instance.DoLocalRotationImpl (rectTransform, rectTransform.localRotation, desLocalRotation, time, onComplete, true);
		}


		#endregion


		#region 缩放

		/// <summary>
		/// Scale tween. Non-forced calls return null when start equals target or a scale tween
		/// already runs on this node.
		/// </summary>
		public static Tween DoScale (RectTransform rectTransform, Vector3 srcLocalScale, Vector3 desLocalScale, float time, Action onComplete)
		{
			return UGUITween.Instance.DoScaleImpl (rectTransform, srcLocalScale, desLocalScale, time, onComplete, false);
		}

		public static Tween ForceDoScale (RectTransform rectTransform, Vector3 srcLocalScale, Vector3 desLocalScale, float time, Action onComplete)
		{
			return UGUITween.Instance.DoScaleImpl (rectTransform, srcLocalScale, desLocalScale, time, onComplete, true);
		}

		/// <summary>
		/// 缩放
		/// </summary>
		/// <returns>The do scale.</returns>
		/// <param name="rectTransform">缩放对象.</param>
		/// <param name="desLocalScale">缩放倍数.</param>
		/// <param name="time">时间.</param>
		/// <param name="onComplete">完成回调.</param>
		public static Tween DoScale (RectTransform rectTransform, Vector3 desLocalScale, float time, Action onComplete)
		{
			return UGUITween.Instance.DoScaleImpl (rectTransform, rectTransform.localScale, desLocalScale, time, onComplete, false);
		}

		/// <summary>
		/// 强制缩放
		/// </summary>
		/// <returns>The do scale.</returns>
		/// <param name="rectTransform">缩放对象.</param>
		/// <param name="desLocalScale">缩放倍数.</param>
		/// <param name="time">时间.</param>
		/// <param name="onComplete">完成回调.</param>
		public static Tween ForceDoScale (RectTransform rectTransform, Vector3 desLocalScale, float time, Action onComplete)
		{
			return UGUITween.Instance.DoScaleImpl (rectTransform, rectTransform.localScale, desLocalScale, time, onComplete, true);
		}

		#endregion


		#region 颜色


		/// <summary>
		/// 改变颜色
		/// </summary>
		/// <returns>The color.</returns>
		/// <param name="graphic">动作对象.</param>
		/// <param name="srcColor">初始颜色.</param>
		/// <param name="desColor">改变后颜色.</param>
		/// <param name="time">动作时间.</param>
		/// <param name="onComplete">动作完成调用.</param>
		public static Tween DoColor (Graphic graphic, Color srcColor, Color desColor, float time, Action onComplete)
		{
			// The graphic is set to srcColor as soon as the tween is queued, not on the first
			// step.
			return UGUITween.Instance.DoColorImpl (graphic, srcColor, desColor, time, onComplete, false);
		}


		/// <summary>
		/// Takes each graphic's current color as its start, then hands off to the overload below.
		/// The color arrays must line up with graphics index by index.
		/// </summary>
		public static Tween[] DoColor (Graphic[] graphics, Color[] desColors, float time, Action onComplete)
		{
			Color[] srcColors = Array.ConvertAll<Graphic, Color> (graphics, x => x.color);
			return UGUITween.DoColor (graphics, srcColors, desColors, time, onComplete);
		}

		/// <summary>
		/// graphics must be non-empty, and srcColors and desColors must be at least as long, or the
		/// indexing throws. Each graphic is set to its start color and then tweened from it. Only
		/// the first tween carries onComplete; the rest get null, so the callback fires once. An
		/// entry is null where a start already matches its target or a color tween is running; if
		/// that happens to the first entry, onComplete is never called.
		/// </summary>
		public static Tween[] DoColor (Graphic[] graphics, Color[] srcColors, Color[] desColors, float time, Action onComplete)
		{
			Tween[] tweens = new Tween[graphics.Length];

			Graphic graphic = graphics [0];
			Color srcColor = srcColors [0];
			Color desColor = desColors [0];
			graphic.color = srcColor;
			tweens [0] = UGUITween.DoColor (graphic, desColor, time, onComplete);
			for (int i = 1; i < graphics.Length; ++i) {
				graphic = graphics [i];
				srcColor = srcColors [i];
				desColor = desColors [i];
				graphic.color = srcColor;
				tweens [i] = UGUITween.DoColor (graphic, desColor, time, null);
			}

			return tweens;
		}

		/// <summary>
		/// Forced color tween: an earlier ColorTween on this graphic is dropped without its
		/// callback.
		/// </summary>
		public static Tween ForceDoColor (Graphic graphic, Color srcColor, Color desColor, float time, Action onComplete)
		{
			return UGUITween.Instance.DoColorImpl (graphic, srcColor, desColor, time, onComplete, true);
		}

		/// <summary>
		/// 改变颜色
		/// </summary>
		/// <returns>The color.</returns>
		/// <param name="graphic">动作对象.</param>
		/// <param name="desColor">改变后颜色.</param>
		/// <param name="time">动作时间.</param>
		/// <param name="onComplete">动作完成调用.</param>
		public static Tween DoColor (Graphic graphic, Color desColor, float time, Action onComplete)
		{
			// Starts from graphic.color at call time.
			return UGUITween.Instance.DoColorImpl (graphic, graphic.color, desColor, time, onComplete, false);
		}

		public static Tween ForceDoColor (Graphic graphic, Color desColor, float time, Action onComplete)
		{
			return UGUITween.Instance.DoColorImpl (graphic, graphic.color, desColor, time, onComplete, true);
		}

		#endregion


		#region 透明度

		/// <summary>
		/// The target color is built from the graphic's current color by AddAlpha. This goes
		/// through the non-forced DoColor, so a fade on a Graphic shares the ColorTween slot: a
		/// running color tween blocks the fade, and the reverse.
		/// </summary>
		public static Tween DoFade (Graphic graphic, float desAlpha, float time, Action onComplete)
		{
			if (graphic == null) {
				return null;
			}

			return UGUITween.DoColor (graphic, graphic.color.AddAlpha (desAlpha), time, onComplete);
		}

		public static Tween ForceDoFade (Graphic graphic, float desAlpha, float time, Action onComplete)
		{
			if (graphic == null) {
				return null;
			}

			return UGUITween.ForceDoColor (graphic, graphic.color.AddAlpha (desAlpha), time, onComplete);
		}

		/// <summary>
		/// Both ends are derived from the color at call time, and the graphic jumps to the start
		/// color at once.
		/// </summary>
		public static Tween DoFade (Graphic graphic, float srcAlpha, float desAlpha, float time, Action onComplete)
		{
			if (graphic == null) {
				return null;
			}

			return UGUITween.DoColor (graphic, graphic.color.AddAlpha (srcAlpha), graphic.color.AddAlpha (desAlpha), time, onComplete);
		}

		public static Tween ForceDoFade (Graphic graphic, float srcAlpha, float desAlpha, float time, Action onComplete)
		{
			if (graphic == null) {
				return null;
			}

			return UGUITween.ForceDoColor (graphic, graphic.color.AddAlpha (srcAlpha), graphic.color.AddAlpha (desAlpha), time, onComplete);
		}


		/// <summary>
		/// RectTransform fades act on a CanvasGroup instead of a Graphic, so everything under the
		/// node fades together. They are tracked apart from color tweens. This overload starts from
		/// alpha 0, not the current alpha.
		/// </summary>
		public static Tween DoFade (RectTransform rectTransform, float desAplha, float time, Action onComplete)
		{
			return UGUITween.Instance.DoFadeImpl (rectTransform, desAplha, time, onComplete, false);
		}

		public static Tween DoFade (RectTransform rectTransform, float srcAlpha, float desAplha, float time, Action onComplete)
		{
			return UGUITween.Instance.DoFadeImpl (rectTransform, srcAlpha, desAplha, time, onComplete, false);
		}

		public static Tween ForceDoFade (RectTransform rectTransform, float desAplha, float time, Action onComplete)
		{
			return UGUITween.Instance.DoFadeImpl (rectTransform, desAplha, time, onComplete, true);
		}

		public static Tween ForceDoFade (RectTransform rectTransform, float srcAlpha, float desAplha, float time, Action onComplete)
		{
			return UGUITween.Instance.DoFadeImpl (rectTransform, srcAlpha, desAplha, time, onComplete, true);
		}

		#endregion


		#region 大小

		/// <summary>
		/// Size goes through SetSizeWithCurrentAnchors on both axes, so anchors stay as they are
		/// and only width and height change.
		/// </summary>
		public static Tween DoSize (RectTransform rectTransform, Vector2 srcSize, Vector2 desSize, float time, Action onComplete)
		{
			return UGUITween.Instance.DoSizeImpl (rectTransform, srcSize, desSize, time, onComplete, false);
		}

		public static Tween ForceDoSize (RectTransform rectTransform, Vector2 srcSize, Vector2 desSize, float time, Action onComplete)
		{
			return UGUITween.Instance.DoSizeImpl (rectTransform, srcSize, desSize, time, onComplete, true);
		}

		#endregion


		#region 文字清空

		/// <summary>
		/// Nothing visible happens for time seconds; then the text is set to null and onComplete
		/// runs. force drops an earlier clear on the same Text.
		/// </summary>
		public static Tween DoTextClear (Text text, float time, Action onComplete, bool force)
		{
			return UGUITween.Instance.DoTextClearImpl (text, time, onComplete, force);
		}

		#endregion


		#region 移除


		/// <summary>
		/// Drops one tween without its completion step or callback, so the animated property keeps
		/// whatever value it last reached.
		/// </summary>
		public static void RemoveTween (Tween tween)
		{
			if (tween == null) {
				return;
			}

			if (UGUITween.Instance == null) {
				return;
			}

			UGUITween.Instance.tweens.Remove (tween);
		}


		/// <summary>
		/// 移除某节点的一些动画
		/// </summary>
		/// <param name="rectTransform">节点</param>
		public static void RemoveTween (RectTransform rectTransform)
		{
			if (rectTransform == null) {
				return;
			}

			if (UGUITween.Instance == null) {
				return;
			}


			// Matches move, Euler, quaternion, scale and size tweens on this node. Fades are keyed
			// by the node's CanvasGroup and text clears by a Text, so neither is matched here and
			// they keep running.
			UGUITween.Instance.tweens.RemoveAll (x => x is TranslateTween && ((TranslateTween)x).rectTransform == rectTransform);
			UGUITween.Instance.tweens.RemoveAll (x => x is AngleTween && ((AngleTween)x).rectTransform == rectTransform);
			UGUITween.Instance.tweens.RemoveAll (x => x is RotationTween && ((RotationTween)x).rectTransform == rectTransform);
			UGUITween.Instance.tweens.RemoveAll (x => x is ScaleTween && ((ScaleTween)x).rectTransform == rectTransform);
			UGUITween.Instance.tweens.RemoveAll (x => x is SizeTween && ((SizeTween)x).rectTransform == rectTransform);
		}


		/// <summary>
		/// Removes color tweens only, which also covers fades started on a Graphic, since those are
		/// color tweens.
		/// </summary>
		public static void RemoveTween (Graphic graphic)
		{
			if (graphic == null) {
				return;
			}

			if (UGUITween.Instance == null) {
				return;
			}

			UGUITween.Instance.tweens.RemoveAll (x => x is ColorTween && ((ColorTween)x).graphic == graphic);
		}

		public static void RemoveAllTweens ()
		{
			if (UGUITween.Instance == null) {
				return;
			}

			// Every kind is removed; no completion step or callback runs for any of them.
			UGUITween.Instance.tweens.Clear ();
		}


		#endregion



		#endregion


		#region 成员方法


		/// <summary>
		/// 移动节点
		/// </summary>
		/// <param name="rectTransform"></param>
		/// <param name="desAnchoredPostion">目标位置</param>
		/// <param name="time">移动耗时</param>
		/// <param name="onComplete">完成回调</param>
		private Tween DoMoveImpl (RectTransform rectTransform, Vector2 srcPosition, Vector2 desPosition, float time, Action onComplete, bool forceMove)
		{
			if (rectTransform == null) {
				return null;
			}

			// A forced call skips both checks below; the old move it drops never reaches its
			// callback.
			if (forceMove) {
				//强制执行移除之前的
				tweens.RemoveAll (x => x is UGUITween.TranslateTween && ((UGUITween.TranslateTween)x).rectTransform == rectTransform);
			} else {
				// When not forced and the start is already the target, nothing starts, null is
				// returned and onComplete is never called.
				if (srcPosition == desPosition) {
					return null;
				}

				// A refused request logs an error and returns null, and the running move carries
				// on untouched.
				if (IsRunning (x => x is TranslateTween && ((TranslateTween)x).rectTransform == rectTransform)) {
					Debug.LogError ("Tween Repetition! Type : DoTranslate, Object : " + rectTransform);
					return null;
				}
			}

			TranslateTween tween = new TranslateTween ();
			tween.rectTransform = rectTransform;
			tween.totalTime = time;
			tween.srcPosition = srcPosition;
			tween.desPosition = desPosition;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// The start is written at once so the node does not show its old position until the
			// first FixedUpdate step.
			tween.rectTransform.anchoredPosition = srcPosition;
			tweens.Add (tween);

			return tween;
		}

		/// <summary>
		/// 旋转节点
		/// </summary>
		/// <param name="rectTransform">旋转的节点</param>
		/// <param name="srcAngle">起始角度</param>
		/// <param name="desAngle">目标角度</param>
		/// <param name="time">旋转时间</param>
		/// <param name="onComplete">旋转完成回调</param>
		/// <returns>The do rotation implimentation.</returns>
		private Tween DoAngleImpl (RectTransform rectTransform, Vector3 srcAngle, Vector3 desAngle, float time, Action onComplete, bool forceAngle)
		{
			if (rectTransform == null) {
				return null;
			}

			if (forceAngle) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.AngleTween && ((UGUITween.AngleTween)x).rectTransform == rectTransform);
			} else {
				// Unity's Vector3 == treats nearly equal vectors as equal, so a start that is
				// almost at the target also starts nothing.
				if (srcAngle == desAngle) {
					return null;
				}

				if (IsRunning (x => x is AngleTween && ((AngleTween)x).rectTransform == rectTransform)) {
					Debug.LogError ("Tween Repetition! Type : DoAngle, Object : " + rectTransform);
					return null;
				}
			}

			AngleTween tween = new AngleTween ();
			tween.rectTransform = rectTransform;
			tween.totalTime = time;
			tween.srcAngle = srcAngle;
			tween.desAngle = desAngle;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// Euler start applied at once, as with moves.
			tween.rectTransform.localEulerAngles = srcAngle;
			tweens.Add (tween);

			return tween;
		}

		private Tween DoLocalRotationImpl (RectTransform rectTransform, Quaternion srcLocalRotation, Quaternion desLocalRotation, float time, Action onComplete, bool forceLocalRotation)
		{
			if (rectTransform == null) {
				return null;
			}

			if (forceLocalRotation) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.RotationTween && ((UGUITween.RotationTween)x).rectTransform == rectTransform);
			} else {
				if (srcLocalRotation == desLocalRotation) {
					return null;
				}

				if (IsRunning (x => x is RotationTween && ((RotationTween)x).rectTransform == rectTransform)) {
					Debug.LogError ("Tween Repetition! Type : DoRotation, Object : " + rectTransform);
					return null;
				}
			}

			RotationTween tween = new RotationTween ();
			tween.rectTransform = rectTransform;
			tween.totalTime = time;
			tween.srcLocalRotation = srcLocalRotation;
			tween.desLocalRotation = desLocalRotation;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// Rotation start applied at once, as with moves.
			tween.rectTransform.localRotation = srcLocalRotation;
			tweens.Add (tween);

			return tween;
		}



		private Tween DoScaleImpl (RectTransform rectTransform, Vector3 srcScale, Vector3 desScale, float time, Action onComplete, bool forceScale)
		{
			if (rectTransform == null) {
				return null;
			}

			if (forceScale) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.ScaleTween && ((UGUITween.ScaleTween)x).rectTransform == rectTransform);
			} else {
				if (srcScale == desScale) {
					return null;
				}

				if (IsRunning (x => x is ScaleTween && ((ScaleTween)x).rectTransform == rectTransform)) {
					Debug.LogError ("Tween Repetition! Type : DoScale, Object : " + rectTransform);
					return null;
				}
			}

			ScaleTween tween = new ScaleTween ();
			tween.rectTransform = rectTransform;
			tween.totalTime = time;
			tween.srcScale = srcScale;
			tween.desScale = desScale;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// Scale start applied at once, as with moves.
			tween.rectTransform.localScale = srcScale;
			tweens.Add (tween);

			return tween;
		}

		/// <summary>
		/// 改变颜色
		/// </summary>
		/// <returns>The color implimentation.</returns>
		/// <param name="graphic">动作对象.</param>
		/// <param name="desColor">Des color.</param>
		/// <param name="time">Time.</param>
		/// <param name="onComplete">On complete.</param>
		private Tween DoColorImpl (Graphic graphic, Color srcColor, Color desColor, float time, Action onComplete, bool forceColor)
		{
			if (graphic == null) {
				return null;
			}

			if (forceColor) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.ColorTween && ((UGUITween.ColorTween)x).graphic == graphic);
			} else {
				if (srcColor == desColor) {
					return null;
				}

				if (IsRunning (x => x is ColorTween && ((ColorTween)x).graphic == graphic)) {
					Debug.LogError ("Tween Repetition! Type : DoColor, Object : " + graphic);
					return null;
				}
			}

			ColorTween tween = new ColorTween ();
			tween.graphic = graphic;
			tween.srcColor = srcColor;
			tween.desColor = desColor;
			tween.totalTime = time;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// The color start is applied immediately, so even a forced tween with equal ends snaps
			// the graphic to srcColor.
			tween.graphic.color = srcColor;
			tweens.Add (tween);

			return tween;
		}

		private Tween DoSizeImpl (RectTransform rectTransform, Vector2 srcSize, Vector2 desSize, float time, Action onComplete, bool forceSize)
		{
			if (rectTransform == null) {
				return null;
			}

			if (forceSize) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.SizeTween && ((UGUITween.SizeTween)x).rectTransform == rectTransform);
			} else {
				if (srcSize == desSize) {
					return null;
				}

				if (IsRunning (x => x is SizeTween && ((SizeTween)x).rectTransform == rectTransform)) {
					Debug.LogError ("Tween Repetition! Type : DoSize, Object : " + rectTransform);
					return null;
				}
			}

			SizeTween tween = new SizeTween ();
			tween.rectTransform = rectTransform;
			tween.totalTime = time;
			tween.srcSize = srcSize;
			tween.desSize = desSize;
			tween.startTime = Time.time;
			tween.onComplete = onComplete;
			// Both axes are set to srcSize before queueing, so width and height begin together.
			tween.rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, srcSize.x);
			tween.rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, srcSize.y);
			tweens.Add (tween);

			return tween;
		}

		private Tween DoFadeImpl (RectTransform rectTransform, float desAplha, float time, Action onComplete, bool forceFade)
		{
			// Always starts from alpha 0. A visible panel faded to 1 first drops to 0 and then
			// rises. A non-forced fade to 0 is refused, because the start then equals the target.
			return DoFadeImpl (rectTransform, 0.0f, desAplha, time, onComplete, forceFade);
		}

		private Tween DoFadeImpl (RectTransform rectTransform, float srcAlpha, float desAlpha, float time, Action onComplete, bool forceFade)
		{
			if (rectTransform == null) {
				return null;
			}

			// Fades are keyed by this CanvasGroup, not by the RectTransform.
			CanvasGroup canvasGroup = rectTransform.GetOrAddComponent<CanvasGroup> ();
			// Alpha is set before any check. A refused fade therefore still leaves the group at
			// srcAlpha, and the test below compares srcAlpha with desAlpha.
			canvasGroup.alpha = srcAlpha;

			if (forceFade) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.FadeTween && ((UGUITween.FadeTween)x).canvasGroup == canvasGroup);
			} else {
				if (canvasGroup.alpha == desAlpha) {
					return null;
				}

				if (IsRunning (x => x is FadeTween && ((FadeTween)x).canvasGroup == canvasGroup)) {
					// Logged only in the editor; in builds the refusal is silent.
					if (Application.isEditor) {
						Debug.LogError ("UGUITween.FadeTween Repetition! Object : " + canvasGroup);
					}
					return null;
				}
			}

			// While fading, the group still catches raycasts but is not interactable. This stops
			// clicks from reaching elements underneath or the panel itself mid-fade. A refused fade
			// leaves both as they were.
			canvasGroup.blocksRaycasts = true;
			canvasGroup.interactable = false;

			FadeTween tween = new FadeTween ();
			tween.canvasGroup = canvasGroup;
			tween.totalTime = time;
			tween.srcAlpha = srcAlpha;
			tween.desAlpha = desAlpha;
			tween.startTime = Time.time;
			// Wraps the caller's callback. After the last step the group's flags follow the
			// target: desAlpha 0 leaves it ignoring raycasts and not interactable. Any other
			// target, say 0.5, makes it raycast-blocking and interactable. Mathf.Approximately
			// lets a tiny float error near 0 still count as 0.
			tween.onComplete = () => {
				if (Mathf.Approximately (desAlpha, 0f)) {
					canvasGroup.blocksRaycasts = false;
					canvasGroup.interactable = false;
				} else {
					canvasGroup.blocksRaycasts = true;
					canvasGroup.interactable = true;
				}
				onComplete.InvokeGracefully ();
			};
			tweens.Add (tween);

			return tween;
		}


		/// <summary>
		/// Does the text clear impl.
		/// </summary>
		/// <returns>The text clear impl.</returns>
		/// <param name="text">Text.</param>
		/// <param name="time">Time.</param>
		/// <param name="onComplete">如果成功执行并且完成播放将会立即调用回调.</param>
		/// <param name="force">强制当前如果包含将移除.</param>
		private Tween DoTextClearImpl (Text text, float time, Action onComplete, bool force)
		{
			if (text == null) {
				return null;
			}

			// There is no equality check: a clear always queues unless another clear on this Text
			// is running and force is off.
			if (force) {
				//强制执行则先移除之前的
				tweens.RemoveAll (x => x is UGUITween.TextClearTween && ((UGUITween.TextClearTween)x).text == text);
			} else if (IsRunning (x => x is TextClearTween && ((TextClearTween)x).text == text)) {
				if (Application.isEditor) {
					Debug.LogError ("UGUITween.TextClearTween Repetition! From Object : " + text);
				}
				return null;
			}

			TextClearTween tween = new TextClearTween ();
			tween.text = text;
			tween.totalTime = time;
			tween.startTime = Time.time;
			// There is no start write, so the text stays as it is until completion.
			tween.onComplete = onComplete;
			tweens.Add (tween);

			return tween;
		}


		#region

		/// <summary>
		/// Driven by the fixed step, so progress is sampled at the physics rate rather than per
		/// rendered frame, and nothing advances while Time.timeScale is 0.
		/// </summary>
		private void FixedUpdate ()
		{
			// ForEach walks a copy, so completion callbacks may add or remove tweens: added ones
			// wait until the next step, and removed ones do not run. Finished tweens are dropped
			// only after every tween has run.
			if (tweens.Count == 0)
				return;

			tweens.ForEach (tweens.Contains, x => x.Run ());

			// A replacement tween started from a completion callback is not complete, so this
			// sweep keeps it while dropping the finished one.
			tweens.RemoveAll (x => x.isComplete);
		}

		/// <summary>
		/// Whether a tween that match picks is still running. A finished one waiting to be dropped
		/// does not count, so its completion callback can start the next tween of its kind.
		/// </summary>
		private bool IsRunning (Predicate<Tween> match)
		{
			return tweens.Exists (x => !x.isComplete && match (x));
		}

		#endregion


		#endregion


		#region 缓动效果类




		private class TranslateTween : Tween
		{
			public RectTransform rectTransform;
			public Vector3 srcPosition;
			public Vector3 desPosition;

			protected override void RunImpl ()
			{
				// Vector3.Lerp clamps its ratio to 0..1, so the step where Radio first passes 1
				// writes exactly desPosition; the Vector3 result loses z on assignment.
				rectTransform.anchoredPosition = Vector3.Lerp (srcPosition, desPosition, Radio);
			}
		}
		private class AngleTween : Tween
		{
			public RectTransform rectTransform;
			public Vector3 srcAngle;
			public Vector3 desAngle;

			protected override void RunImpl ()
			{
				// Components move independently with the same clamp, so the last step lands
				// exactly on desAngle.
				rectTransform.localEulerAngles = Vector3.Lerp (srcAngle, desAngle, Radio);
			}
		}
		private class RotationTween : Tween
		{
			public RectTransform rectTransform;
			public Quaternion srcLocalRotation;
			public Quaternion desLocalRotation;

			protected override void RunImpl ()
			{
				// Quaternion.Lerp clamps and normalizes the result; its angular speed is not
				// constant across the turn.
				rectTransform.localRotation = Quaternion.Lerp (srcLocalRotation, desLocalRotation, Radio);
			}
		}
		private class ScaleTween : Tween
		{
			public RectTransform rectTransform;
			public Vector3 srcScale;
			public Vector3 desScale;

			protected override void RunImpl ()
			{
				rectTransform.localScale = Vector3.Lerp (srcScale, desScale, Radio);
			}
		}
		private class ColorTween : Tween
		{
			public Graphic graphic;
			public Color srcColor;
			public Color desColor;

			protected override void RunImpl ()
			{
				// Color.Lerp blends every channel, alpha included.
				graphic.color = Color.Lerp (srcColor, desColor, Radio);
			}
		}
		private class SizeTween : Tween
		{
			public RectTransform rectTransform;
			public Vector2 srcSize;
			public Vector2 desSize;

			protected override void RunImpl ()
			{
				// The size is interpolated once and then applied to width and height in turn.
				Vector2 size = Vector2.Lerp (srcSize, desSize, Radio);
				rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, size.x);
				rectTransform.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, size.y);
			}
		}
		private class FadeTween : Tween
		{
			public CanvasGroup canvasGroup;
			public float srcAlpha;
			public float desAlpha;

			protected override void RunImpl ()
			{
				// Only alpha changes per step; the raycast and interactable flags were set when
				// the fade started and are changed again only by the completion wrapper.
				canvasGroup.alpha = Mathf.Lerp (srcAlpha, desAlpha, Radio);
			}
		}
		/// <summary>
		/// Text Clear Tween.
		/// </summary>
		private class TextClearTween : Tween
		{
			public Text text;

			protected override void RunCompleteImpl ()
			{
				// Runs once at completion, before onComplete.
				text.text = null;
			}
		}


		/// <summary>
		/// Tween 
		/// </summary>
		public abstract class Tween
		{

			/// <summary>
			/// 开始时间
			/// </summary>
			public float startTime;
			/// <summary>
			/// 总共时间
			/// </summary>
			public float totalTime;
			/// <summary>
			/// 结束回调
			/// </summary>
			public Action onComplete;
			/// <summary>
			/// Set once by Run. FixedUpdate's sweep and IsRunning both read it.
			/// </summary>
			internal bool isComplete = false;

			public float Radio {
				get { 
					// Elapsed fraction of totalTime. With startTime 2.0 and totalTime 0.5,
					// Time.time 2.25 gives 0.5 (halfway), and 2.52 gives 1.04, which completes the
					// tween. The Lerp calls clamp values above 1.
					return (Time.time - startTime) / totalTime;
				}
			}

			public void Run ()
			{
				if (isComplete) {
					return;
				}

				// Stepping before the ratio test means the completing step still writes the
				// clamped target value.
				RunImpl ();

				// Strictly greater than 1, so a step landing exactly on totalTime writes the
				// target but completes one step later.
				if (Radio > 1) {
					isComplete = true;
					RunCompleteImpl ();
					// The callback is cleared before it is invoked, so it fires at most once even
					// if the callback causes Run to be called again.
					Action cp = onComplete;
					onComplete = null;
					cp.InvokeGracefully ();
				}
			}

			/// <summary>
			/// Per-step hook; empty here, which TextClearTween relies on to change nothing until
			/// the end.
			/// </summary>
			protected virtual void RunImpl ()
			{

			}

			/// <summary>
			/// Completion hook, run after isComplete is set and before the callback.
			/// </summary>
			protected virtual void RunCompleteImpl ()
			{

			}
		}

		#endregion
	}

}
