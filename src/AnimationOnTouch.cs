using UnityEngine;

/// <summary>
/// The first touch plays the clip and sends TouchAnimation to the scripts above it.
/// </summary>
public class AnimationOnTouch : MonoBehaviour
{
	public bool touched = false;

	void OnMouseDown()
	{
		if (touched)
			return;
		touched = true;
		GetComponent<FlashMovieClip>().play(string.Empty);
		gameObject.SendMessageUpwards("TouchAnimation", SendMessageOptions.DontRequireReceiver);
	}
}
