using UnityEngine;

/// <summary>
/// Transition that overlays the screen with an opaque texture to create a fading effect.
/// </summary>
[AddComponentMenu("Scripts/SceneManager/Fade Transition")]
public class SMFadeTransition : SMTransition
{
	/// <summary>
	/// Texture to use for the fade. It should be fully opaque.
	/// </summary>
	public Texture overlayTexture;

	/// <summary>
	/// Duration of the effect (in seconds).
	/// </summary>
	public float duration = 1f;
	
	/// <summary>
	/// Progress of the fade on a [0, 1] lerp scale.
	/// </summary>
	private float progress;

	void Awake ()
	{
		if (overlayTexture == null)
		{
			Debug.LogError("Overlay texture is missing");
		}		
	}
	
	/// <summary>
	/// Closing runs time backwards, so the overlay goes from opaque to clear. With duration 1,
	/// elapsed 0.25 gives progressTime 0.75.
	/// </summary>
	protected override bool Process (float elapsedTime)
	{
		// Invert the interpolation if we're fading out.
		float progressTime = elapsedTime;
		if (state == State.Closing)
		{
			progressTime = duration - progressTime;
		}

		progress = SMTransitionUtils.SmoothProgress(0f, duration, progressTime);

		// Returns true while the effect is still within its duration.
		return elapsedTime < duration;
	}
	
	// Updated as needed based on screen resolution changes and other events. This is where all our actions will take place.
	public void OnGUI() {
		
      	GUI.depth = 0; // we want the overlay to be rendered before everything else
  	
		// Save and restore the GUI color so the alpha set here does not tint other OnGUI drawing.
		Color defaultColor = GUI.color;
  		// Apply the current progress to the graphics
      	GUI.color = new Color(1, 1, 1, progress);
      	
      	// Draw the overlay, filling the screen
      	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTexture);
      	
      	//restore color
      	GUI.color = defaultColor;
   }
	
}
