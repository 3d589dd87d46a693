/*
 * Drives the outside-shop intro as a chain of taps. state says which object a tap may hit, and
 * each matching hit starts a named coroutine. That coroutine sets state to busy, plays animations,
 * then sets the next waiting state. The path runs from the splash and sunrise through picking one
 * of three food buttons, opening the parasol and opening the door, to bringing in the delivery,
 * which jumps to the inside scene. While waiting for the parasol, door or delivery tap, an idle
 * coroutine replays a hint animation every 2 s until state changes. Going back stops the running
 * sequences and resets everything to the splash.
 */
using System.Collections;
using UnityEngine;

public class GameShopOutside : GameBase
{
	public string musicB;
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
		splash      = 1,
		night       = 2,
		sunrise     = 3,
		pressbtn    = 4,
		pressshopdoor = 5,
		pressparasol = 6,
		pressdeliverys = 7,
	};
	/// <summary>
	/// busy blocks all taps; only the waiting states react in Update.
	/// </summary>
	private eShopOutsideState state = eShopOutsideState.splash;
	private bool isGoingPrev = false;
  //----------------------------------	
  public override void GotoNextScene()
  {
	Main.main.BackArrowHide();
	Main.main.JumpToScene("030_placeGoodsInsideShop");
  }
  //----------------------------------
  public override void GotoPreviousScene()
  {
	// we actualy goto splash screen now
	if (state == eShopOutsideState.splash)
		return;
	
	// Back does nothing on the splash or while a return is already under way.
	if (!isGoingPrev)
  		StartCoroutine("ReturnToSplash");
  }
   //----------------------------------
  private IEnumerator ReturnToSplash()
  {
	StopSceneMusic();
	
	isGoingPrev = true;
  	
	 // Stops the running sequences so none can push the state forward again after the reset.
	 StopCoroutine("IntroductionSequence");
	 StopCoroutine("PressCakeIceBurgerButtonSequence");
	 StopCoroutine("OpenDoorAndShopSequence");
	 StopCoroutine("BringInDeliveriesSequence");
	 // The loader covers the 0.4 s before the reset.
	 Main.main.ShowLoader();
    yield return new WaitForSeconds(0.4f);
    // The idle hint loops are not stopped above; they end once ResetScene sets state to splash.
    ResetScene();
    Main.main.HideLoader();
    Main.main.BackArrowHide();
	
	isGoingPrev = false;
  }
  
	private void Start()
	{
		ResetScene();
		STFAnalytics.LogEvent("Scene 20 - Outside shop");
		
    	if (Main.main != null)
			Main.main.curGameScene = this;
	}

	void ResetScene()
	{
		mcSplash.gameObject.SetActive(true);
		mcSplash.gotoAndStop("in");
		isParasolOpen = false;
		isSignOut = false;
		isFoodSelected = false;
		areGroceriesDelivered = false;

		mcParasol.gotoAndStop("lukket");
		mcSky.gotoAndStop("nat");
		roofSign.gotoAndStop("start");
		mcSignInFrontOfShop.gotoAndStop("lukket");
		mcDelivery.gotoAndStop("notthere");
		mcSignInFrontOfShop.gotoAndStop("closed");
		
		state = eShopOutsideState.splash;
		mcFoodButtons[0].gotoAndStop(0);
		mcFoodButtons[1].gotoAndStop(0);
		mcFoodButtons[2].gotoAndStop(0);

		// show more garmes
		crossPromotionController.Instance.show();
	}

	private IEnumerator StartGame()
	{
		mcSplash.play("fadeout", false, false);
		while(mcSplash.isPlaying)
		{
			yield return null;
		}
		// Set just before IntroductionSequence, which switches to busy at once.
		state = eShopOutsideState.night;
		StartCoroutine("IntroductionSequence");
	}
	
	private IEnumerator IntroductionSequence()
	{
		StartSceneMusic(music, false);
		
		state = eShopOutsideState.busy;
		// A 2 s pause, then the sunrise; the buttons appear 0.3 s apart, and taps are accepted
		// only after the third has appeared.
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
		state = eShopOutsideState.pressbtn;
		Main.main.BackArrowShow();

		yield return new WaitForSeconds(2.0f);
		// The second music track starts looping 2 s after the buttons become tappable.
		StartSceneMusic(musicB, true);
	}

	private IEnumerator PressCakeIceBurgerButtonSequence(FlashMovieClip selectedBtn)
	{
		state = eShopOutsideState.busy;
		selectedBtn.play("click", false, false);
		yield return new WaitForSeconds(0.3f);
		// selid becomes the chosen button's index and is then used as the frame for every
		// FlashMovieClip in the roof sign. Example: the third button gives frame 2.
		int selid = -1;
		int idx = 0;
		foreach(FlashMovieClip fmc in mcFoodButtons)
		{
			if(fmc != selectedBtn)
			{
				fmc.play("fadeout", false, false);
				yield return new WaitForSeconds(0.2f);
			}
			else
			{
				selid = idx;
			}
			idx++;
		}
		yield return new WaitForSeconds(0.2f);
		selectedBtn.play("disappear", false, false);
		yield return new WaitForSeconds(0.7f);
		FlashMovieClip[] slist = roofSign.GetComponentsInChildren<FlashMovieClip>();
		foreach(FlashMovieClip sgn in slist)
		{
			sgn.gotoAndStop(selid);
		}
		roofSign.play("start", false, false);
		// Set before the idle loop starts, since that loop runs only while state stays
		// pressparasol.
		state = eShopOutsideState.pressparasol;

		StartCoroutine("PressParasolIdleSequence");
	}

	private IEnumerator PressParasolIdleSequence()
	{
		// Checked after each hint play and 2 s wait, so the loop can end up to one cycle after the
		// parasol is tapped.
		while(state == eShopOutsideState.pressparasol)
		{
			mcParasol.play("lukket", false, false);
			while(mcParasol.isPlaying)
			{
				yield return null;
			}
			yield return new WaitForSeconds(2); 
		}
	}

	private IEnumerator OpenDoorAndShopSequence()
	{
		state = eShopOutsideState.busy;
		mcDoor.play("open", false, false);
		while(mcDoor.isPlaying)
		{
			yield return null;
		}
		mcDelivery.play("carappar", false, false);
		while(mcDelivery.isPlaying)
		{
			yield return null;
		}
		mcSignInFrontOfShop.play("open", false, false);
		while(mcSignInFrontOfShop.isPlaying)
		{
			yield return null;
		}
		mcDelivery.play("carappear", false, false);
		while(mcDelivery.isPlaying)
		{
			yield return null;
		}
		state = eShopOutsideState.pressdeliverys;

		StartCoroutine("PressDeliveryIdleSequence");
	}

	private IEnumerator PressDoorIdleSequence()
	{
		while(state == eShopOutsideState.pressshopdoor)
		{
			mcDoor.play("closed", false, false);
			while(mcDoor.isPlaying)
			{
				yield return null;
			}
			yield return new WaitForSeconds(2); 
		}
	}

	private IEnumerator BringInDeliveriesSequence()
	{
		state = eShopOutsideState.busy;
		Main.main.BackArrowHide();
		mcDelivery.play("intoshop", false, false);
		while(mcDelivery.isPlaying)
		{
			yield return null;
		}
		GotoNextScene();
	}
	private IEnumerator PressDeliveryIdleSequence()
	{
		while(state == eShopOutsideState.pressdeliverys)
		{
			mcDelivery.play("idle", false, false);
			while(mcDelivery.isPlaying)
			{
				yield return null;
			}
			yield return new WaitForSeconds(2); 
		}
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GotoPreviousScene();
		}
		
		int numTouches = Utils.GetNumInputPoints();
		for (int i = 0; i < numTouches; ++i)
    	{
			if (!Utils.GetInputPointDown(i)) continue;
			
			Vector2 finger = Utils.GetInputPoint(i);
			Ray rayTouch = Camera.mainCamera.ScreenPointToRay(finger);
			
			// While cross promotion is active, any new touch ends this frame's handling.
			if (CrossPromotionSettings.isActive)
				return;
			
                        // Each collider on the ray is checked against the current state. The
                        // button, door and delivery sequences set busy before their first yield,
                        // so later hits in the same list are ignored.
                        RaycastHit[] hits = Physics.RaycastAll(rayTouch);
                        foreach (RaycastHit rayhit in hits)
                        {
				print ("HIT PRESS: " + rayhit.collider.name);
				
				switch(state)
				{
				case eShopOutsideState.splash:
					// Starting needs the tap on mc_btnStartAnim while Main is itself in its splash
					// state.
					if(rayhit.collider.gameObject.name == "mc_btnStartAnim" && Main.main.state == Main.eFenlatiaGameState.splash)
					{
						crossPromotionController.Instance.hide();
						StartCoroutine("StartGame");
					}
					break;
				case eShopOutsideState.pressbtn:
					//which button did we hit?
					if(rayhit.collider.gameObject == mcFoodButtons[0].gameObject)
					{
						//enable cake and ice
						FoodConfigurator.SetFoodSubset(0);
						StartCoroutine("PressCakeIceBurgerButtonSequence", mcFoodButtons[0]);
					}
					else if(rayhit.collider.gameObject == mcFoodButtons[1].gameObject)
					{
						FoodConfigurator.SetFoodSubset(2);
						StartCoroutine("PressCakeIceBurgerButtonSequence", mcFoodButtons[1]);
					}
					else if(rayhit.collider.gameObject == mcFoodButtons[2].gameObject)
					{
						FoodConfigurator.SetFoodSubset(1);
						StartCoroutine("PressCakeIceBurgerButtonSequence", mcFoodButtons[2]);
					}
					break;
				case eShopOutsideState.pressparasol:
					if(rayhit.collider.gameObject == mcParasol.gameObject)
					{
						// Changing state here ends PressParasolIdleSequence on its next check and
						// starts the door hint.
						state = eShopOutsideState.pressshopdoor;
						mcParasol.play("open", false, false);
						StartCoroutine("PressDoorIdleSequence");
					}
					break;
				case eShopOutsideState.pressshopdoor:
					//open the door;
					if(rayhit.collider.gameObject == mcDoor.gameObject)
					{
						StartCoroutine("OpenDoorAndShopSequence");
					}
					break;
				case eShopOutsideState.pressdeliverys:
					if(rayhit.collider.gameObject == mcDelivery.gameObject)
					{
						StartCoroutine("BringInDeliveriesSequence");
					}
					break;
				};
			}
		}
	}
}
