/*
 * Shows a toast whose text and entry animation come from the latest ToastContext. Show(content,
 * style) pops the current context and pushes a new ToastContext; OnEnter then reloads content and
 * style from ToastContext.Instance, hides the tip and starts the animation for the style. Each
 * animation moves the BG's scale or alpha, or the view's scale, toward a target by a fixed
 * fraction per frame. It reveals the tip once the value is within 0.01 of the target. bgAlpha is
 * read in InitOnce and serves as the fade target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

using ZendaRa.StrategyGameKit;

public class Toast : BaseView
{
	/// <summary>
	/// 弹框显示内容
	/// </summary>
	public Text content;
	public ToastStyle toastStyle;


	public Text tip;

	/// <summary>
	/// The BG's alpha in the view, read once, so a fade that was cut short does not lower it.
	/// </summary>
	float bgAlpha;

	public void Show(string content,ToastStyle toastStyle)
	{
		this.content.text = content;
		this.toastStyle = toastStyle;

		Singleton<ContextManager>.Instance.Pop();
		Singleton<ContextManager>.Instance.Push(new ToastContext(content,toastStyle));
	}
	public void Show(string content)
	{
		this.content.text = content;
	}

	private void NormalToast()
	{
		tip.gameObject.SetActive (true);
	}

	private void JumpToast()
	{
		StartCoroutine ("JumpToastAnim");
	}

	private void FadeToast()
	{
		StartCoroutine ("FadeToastAnim");
	}

	private void DigitalToast()
	{
		StartCoroutine ("DigitalToastAnim");
	}

	private void ScrollToast()
	{
		StartCoroutine ("ScrollToastAnim");
	}
		



	IEnumerator ScrollToastAnim()
	{
		float lerpScaleX = 0;

		Transform bg = transform.Find ("BG");

		// Halving the gap each frame gives 0, 0.5, 0.75 and so on; the value is within 0.01 of 1
		// after 7 frames, ending near 0.992.
		while (Mathf.Abs (lerpScaleX - 1f) > 0.01f) {

			lerpScaleX = Mathf.Lerp (lerpScaleX, 1f, 0.5f);

			bg.localScale = new Vector3 (lerpScaleX, 1, 1);

			yield return null;
		}

		tip.gameObject.SetActive (true);
	}

	IEnumerator DigitalToastAnim()
	{
		float lerpScaleY = 0;

		Transform bg = transform.Find ("BG");

		while (Mathf.Abs (lerpScaleY - 1f) > 0.01f) {

			lerpScaleY = Mathf.Lerp (lerpScaleY, 1f, 0.5f);

			bg.localScale = new Vector3 (1, lerpScaleY, 1);

			yield return null;
		}
		tip.gameObject.SetActive (true);
	}

	IEnumerator FadeToastAnim()
	{
		float lerpAlpha = 0;

		Image bg = transform.Find ("BG").GetComponent<Image>();

		float finalAlpha = bgAlpha;

		// Each frame removes 30% of the remaining gap, so a bgAlpha of 0.8 takes 13 frames. A
		// bgAlpha of 0 skips the loop entirely.
		while (Mathf.Abs (lerpAlpha - finalAlpha) > 0.01f) {

			lerpAlpha = Mathf.Lerp (lerpAlpha, finalAlpha, 0.3f);

			bg.color = new Color (bg.color.r, bg.color.g, bg.color.b, lerpAlpha);

			yield return null;
		}
		tip.gameObject.SetActive (true);
	}

	IEnumerator JumpToastAnim()
	{
		float lerpScale = 0.5f;
		// Eases from 0.5 toward an overshoot of 1.1, then back toward 1 with a faster 0.7 factor:
		// about 6 frames to reach 1.09, then 2 frames to reach 1.008, before the snap to exactly
		// 1.
		while (Mathf.Abs (lerpScale - 1.1f) > 0.01f) {

			lerpScale = Mathf.Lerp (lerpScale, 1.1f, 0.5f);

			transform.localScale = Vector3.one * lerpScale;

			yield return null;
		} 
		while (Mathf.Abs (lerpScale - 1f) > 0.01f) {

			lerpScale = Mathf.Lerp (lerpScale, 1f, 0.7f);



			transform.localScale = Vector3.one * lerpScale;

			yield return null;
		} 

		lerpScale = 1;
		transform.localScale = Vector3.one * lerpScale;

		tip.gameObject.SetActive (true);
	}
	//=================================================biz========================================================

	public override void OnEnter(BaseContext context)
	{
		base.OnEnter(context);

		gameObject.SetActive(true);

		Init();

		// Any style value not listed here starts nothing, which leaves the tip hidden by Init.
		switch (toastStyle) {
		case ToastStyle.NONE:
			NormalToast ();
			break;
		case ToastStyle.JUMP:
			JumpToast ();
			break;
		case ToastStyle.FADE:
			FadeToast ();
			break;
		case ToastStyle.DIGITAL:
			DigitalToast ();
			break;
		case ToastStyle.SCROLL:
			ScrollToast ();
			break;
		}
	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);

		// Hides rather than destroys, so the same view and its bgAlpha serve later toasts.
		gameObject.SetActive(false);
	}

	public override void OnPause(BaseContext context)
	{
		base.OnPause(context);
        //进程切换时直接报错的话会引起bug问题。
	}

	public override void OnResume(BaseContext context)
	{
		base.OnResume(context);
	}


	public override void InitOnce()
	{
		bgAlpha = transform.Find ("BG").GetComponent<Image>().color.a;
	}

	void Init()
	{
		// Reads the last constructed context, which overrides the fields that Show may have just
		// set.
		content.text = ToastContext.Instance.content;
		toastStyle = ToastContext.Instance.toastStyle;

		if(tip != null)
			tip.gameObject.SetActive (false);
	}
}
