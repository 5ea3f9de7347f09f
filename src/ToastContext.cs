/*
 * Carries a toast's text and style to the Toast view; each new instance replaces the static
 * Instance that Toast.Init reads.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

using ZendaRa.StrategyGameKit;

public class ToastContext : BaseContext 

{
	public static ToastContext Instance;
	public string content;
	public ToastStyle toastStyle;

	public ToastContext(string content,  ToastStyle toastStyle) : base(Singleton<UIManager>.Instance.GetUIType("Toast"))
	{
		Instance = this;
		this.content = content;
		this.toastStyle = toastStyle;
	}
}
