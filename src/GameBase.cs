using UnityEngine;

/// <summary>
/// Base of every scene script: the scene's music, going to the next and previous scene, and bringing in Main's
/// scene when a scene is opened directly.
/// </summary>
public abstract class GameBase : MonoBehaviour
{
	public string music;

	public abstract void GotoNextScene();

	public abstract void GotoPreviousScene();

	protected void Awake()
	{
		// Opened directly: Main is not there yet, so its scene (index 0) is loaded alongside and skips the splash.
		if (Main.main == null)
		{
			Main.isLoadedFromScene = true;
			Application.LoadLevelAdditive(0);
		}
	}

	/// <summary>
	/// Plays the named music, or this scene's music when the name is empty.
	/// </summary>
	protected void StartSceneMusic(string name, bool loop)
	{
		if (Main.main != null)
			Main.main.PlayMusic(name == string.Empty ? music : name, loop);
	}

	protected void StopSceneMusic()
	{
		if (Main.main != null)
			Main.main.StopMusic();
	}
}
