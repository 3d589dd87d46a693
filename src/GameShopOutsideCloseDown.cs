/*
 * Runs the closing scene. Start resets the flags and waits in closedownitems, and each
 * TouchAnimation call counts one touch. The fourth call starts ShutdownForNight, which hides the
 * back arrow, starts the outro music, plays the sunset and then returns to the outside scene.
 * Escape goes back to the cleanup scene and stops the shutdown if it is running.
 */
using System.Collections;
using UnityEngine;

public class GameShopOutsideCloseDown : GameBase
{
	public FlashMovieClip mcAnim;//reserved for main animation clip
	public FlashMovieClip mcParasol;
	public FlashMovieClip[] mcFoodButtons;
	public FlashMovieClip mcSky;
	public FlashMovieClip mcSignInFrontOfShop;
	public FlashMovieClip mcDelivery;
	public FlashMovieClip mcDoor;
	public FlashMovieClip roofSign;
	public FlashMovieClip mcWindow;
	public FlashMovieClip mcSplash;

	private bool isParasolOpen = false;
	private bool isSignOut = false;
	private bool isFoodSelected = false;
	private bool areGroceriesDelivered = false;

	private string selectedFood;

	public enum eShopOutsideState
	{
		busy        = 0,
		closedownitems = 1,
	};
	private eShopOutsideState state = eShopOutsideState.closedownitems;

	private int touchCount = 0;
	
  //----------------------------------	
  public override void GotoNextScene()
  {
	Main.main.JumpToScene("020_shopOutside");
  }
  //----------------------------------
  public override void GotoPreviousScene()
  {
	StopCoroutine("ShutdownForNight");
	Main.main.JumpToScene("050_cleanupInsideShop");
  }
  
	private void Start()
	{
		isParasolOpen = false;
		isSignOut = false;
		isFoodSelected = false;
		areGroceriesDelivered = false;
    	state = eShopOutsideState.closedownitems; 
		STFAnalytics.LogEvent("Scene 60 - shut down");
    	if (Main.main != null)
			Main.main.curGameScene = this;
	}

	private IEnumerator IntroductionSequence()
	{
		state = eShopOutsideState.busy;
		yield return new WaitForSeconds(2); 
				
		mcSky.play("solopgang", false, false);
		while(mcSky.isPlaying)
		{
			yield return null;
		}
		mcFoodButtons[0].play("appear", false, false);
		yield return new WaitForSeconds(0.3f);
		mcFoodButtons[1].play("appear", false, false);
		yield return new WaitForSeconds(0.3f);
		mcFoodButtons[2].play("appear", false, false);
		yield return new WaitForSeconds(0.3f);
	}

	
	void TouchAnimation()
	{
		touchCount++;
		// Only the count of exactly 4 starts the shutdown, so later calls do not start it again.
		if (touchCount == 4)
		{
			StartCoroutine("ShutdownForNight");
		}
	}
	private IEnumerator ShutdownForNight()
	{
		Main.main.BackArrowHide();
		// A 1.4 s pause, then the outro music, 1.6 s more, then the sunset; the scene changes 2 s
		// after the sunset ends.
		yield return new WaitForSeconds(1.4f);
		StartSceneMusic("outro", false);
		yield return new WaitForSeconds(1.6f);
		mcSky.play("solnedgang", false, false);
		while(mcSky.isPlaying)
		{
			
			yield return null;
		}
		
		yield return new WaitForSeconds(2);
		GotoNextScene();
	}
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GotoPreviousScene();
		}
	}
}
