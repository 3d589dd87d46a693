using UnityEngine;

/// <summary>
/// Confetti over a finished product.
/// </summary>
public class Confetti : MonoBehaviour
{
	public void Reset()
	{
		GetComponent<FlashMovieClip>().play(string.Empty);
	}
}
