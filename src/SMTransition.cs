using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the scene change transitions. It starts on its own: the effect covers the old scene
/// (Opening), the scene screenId is loaded (Loading), the effect uncovers the new scene
/// (Closing), and the object is destroyed. Process draws one frame of the effect.
/// </summary>
public class SMTransition : MonoBehaviour
{
	public enum State
	{
		Opening,
		Loading,
		Closing,
	}

	public State state;

	/// <summary>
	/// Name of the scene to load. The object must outlive the old scene (DontDestroyOnLoad).
	/// </summary>
	public string screenId;

	protected IEnumerator Start ()
	{
		yield return StartCoroutine (DoTransition ());
		Destroy (gameObject);
	}

	/// <summary>
	/// Calls Process with the seconds elapsed in the phase, once a frame, until it returns false.
	/// Unscaled time is used so a slowed or paused game still changes scene.
	/// </summary>
	protected virtual IEnumerator DoTransition ()
	{
		state = State.Opening;
		float elapsedTime = 0f;
		while (Process (elapsedTime))
		{
			yield return 0;
			elapsedTime += Time.unscaledDeltaTime;
		}

		state = State.Loading;
		Application.LoadLevel (screenId);
		yield return 0;

		state = State.Closing;
		elapsedTime = 0f;
		while (Process (elapsedTime))
		{
			yield return 0;
			elapsedTime += Time.unscaledDeltaTime;
		}
	}

	/// <summary>
	/// Shows the effect at elapsedTime seconds into the current phase and returns whether the
	/// phase goes on.
	/// </summary>
	protected virtual bool Process (float elapsedTime)
	{
		return false;
	}
}
