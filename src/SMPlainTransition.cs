using UnityEngine;
using System.Collections;

/// <summary>
/// The simplest scene change transition possible.
/// </summary>
[AddComponentMenu("Scripts/SceneManager/Plain Transition")]
public class SMPlainTransition : SMTransition
{
	protected override IEnumerator DoTransition ()
	{
		// The scene loads one frame after the transition starts.
		yield return 0;

		Application.LoadLevel(screenId);
	}
	
	/// <summary>
	/// There is no timed effect, so it reports done at once.
	/// </summary>
	protected override bool Process (float elapsedTime)
	{
		return false;
	}
}
