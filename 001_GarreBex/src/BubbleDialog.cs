/*
 * Shows a child canvas as a speech bubble with the configured text. A click plays the configured
 * clip, and once a timer set to the clip's length runs out it destroys the canvas and runs the
 * caller's action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BubbleDialog : MonoBehaviour
{
	private Canvas canvas;

	[SerializeField]
	private string content;

	[SerializeField]
	private AudioClip audioClip;

	private void Start()
	{
		this.canvas = base.GetComponentInChildren<Canvas>(true);
		this.canvas.Hide();
	}

	public void StopBobbing()
	{
		UnityEngine.Object.Destroy(this.canvas.gameObject);
	}

	public void StartBobing()
	{
		// The canvas is cached in Start. Before that, or once StopBobbing has destroyed it,
		// Unity's null comparison is true and the call does nothing.
		if (this.canvas == null)
		{
			return;
		}
		this.canvas.Show();
		this.canvas.GetComponentInChildren<Text>(true).text = this.content;
	}

    public void OnClick(Action action)
	{
		if (this.canvas == null)
		{
			return;
		}
		AudioManager.PlaySound(this.audioClip, false);
		DllWraper.Timer(this.audioClip.length, delegate
		{
			this.StopBobbing();
			action.InvokeGracefully();
		});
	}
}
