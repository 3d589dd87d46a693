using UnityEngine;

/// <summary>
/// The back arrow in the corner: a tap goes to the current scene's previous scene.
/// </summary>
public class BackArrow : MonoBehaviour
{
	public void SetVisible(bool visible)
	{
		gameObject.SetActive(visible);
	}

	void OnMouseDown()
	{
		Main.main.curGameScene.GotoPreviousScene();
	}
}
