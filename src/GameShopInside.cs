/*
 * Runs the food-making scene as a state machine stepped once per frame in Update. It picks three
 * distinct customer scenes, loads them additively, waits until every window has been touched, and
 * then serves the customers one at a time. For each order, the speech bubble shows a random food
 * and the menu offers one layer at a time. FoodFlyToAssembly clones the tapped menu item and
 * stacks it onto buildParent. The coroutines hand control back by setting state, so Update only
 * idles in foodFlyaraound and orderFinished. popLastAssembledItem undoes the top piece while
 * mayUndo is set, and FinishOrder gives the stack to the front customer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The makefood game.
/// </summary>
public class GameShopInside : GameBase
{
	/// <summary>
	/// The list of available character movieclips
	/// </summary>
	public string[] availableCharacters;
	/// <summary>
	/// The insideshop movieclip
	/// </summary>
	public FlashMovieClip insideShop;
	/// <summary>
	/// The active characters.
	/// </summary>
	public List<BuyingCharacter> activeCharacters;
	
	/// <summary>
	/// The game state.
	/// </summary>
	enum eGameState
	{
		/// <summary>
		/// Update mostly moves through these in declared order. popLastAssembledItem and
		/// FoodFlyToAssembly return to prepareRound, and FinishOrder returns to
		/// charactersApproaching while customers remain.
		/// </summary>
		init,
		initCharacters,
		initCharacters2,
		openWindows,
		charactersApproaching,
		presentOrder,
		prepareRound,
		selectMenuFoodPiece,
		foodFlyaraound,
		orderFinished,
	}
	
	eGameState state = eGameState.init;
	/// <summary>
	/// The windows hilite gameobjects.
	/// </summary>
	public AnimationOnTouch[] windows;
	/// <summary>
	/// The speech bubble object.
	/// </summary>
	public FlashMovieClip speechBubble;
	/// <summary>
	/// The menu.
	/// </summary>
	public MenuBar menu;
	/// <summary>
	/// The speechbubble contents.
	/// </summary>
	public FoodConfigurator speechBubbleFood;
	/// <summary>
	/// The grabbing arm.
	/// </summary>
	public FlashMovieClip grabArm;
	/// <summary>
	/// The grabpoint
	/// </summary>
	public Transform grabPoint;
	/// <summary>
	/// The product done hilite.
	/// </summary>
	public FlashMovieClip productDoneHilite;
	/// <summary>
	/// The build root.
	/// </summary>
	public Transform buildRoot;
	/// <summary>
	/// Transform the next piece is parented to: buildRoot for the first piece, then the
	/// mc_stackplace child of the top piece, so each piece hangs under the one below it.
	/// buildLocation caches its world position.
	/// </summary>
	private Transform buildParent;
	private Vector3 buildLocation;
	/// <summary>
	/// Seconds left before leaving presentOrder; set to 2 when an order appears.
	/// </summary>
	private float timeCountDown = 0.0f;
	/// <summary>
	/// Index of the food layer being chosen, counting from 0 up to speechBubbleFood.layerCount.
	/// </summary>
	private int foodBuildStep;
	private List<FlashMovieClip> shadowBank = new List<FlashMovieClip>();
	private int curCharacterId;
	/// <summary>
	/// The shadow source.
	/// </summary>
	public FlashMovieClip shadowSource;
	/// <summary>
	/// The rearest mc.
	/// </summary>
	public FlashMovieClip rearestMC;
	/// <summary>
	/// The finger help.
	/// </summary>
	public FlashMovieClip fingerHelp;
	private int fingerHelpId = 0;
	/// <summary>
	/// The confetti child.
	/// </summary>
	public Confetti confettiChild;
	/// <summary>
	/// Character list
	/// </summary>
	private List<string> charlist = new List<string>();
	/// <summary>
	/// The build list.
	/// </summary>
	private List<FlashMovieClip> buildList = new List<FlashMovieClip>();
	/// <summary>
	/// May we undo the last piece placement.
	/// </summary>
	[HideInInspector]
	public bool mayUndo = false;
	private int loadCount = 0;
	private int findCount = 0;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// The menu stays inactive until the first order is shown in charactersApproaching.
		menu.active = false;
		STFAnalytics.LogEvent("Scene 40 - make food");
	}
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		base.Awake();
		if (Main.main != null)
			Main.main.curGameScene = this;
	}
	/// <summary>
	/// Gotos the next scene.
	/// </summary>
	public override void GotoNextScene()
	{
		Main.main.JumpToScene("050_cleanupInsideShop");
	}
	/// <summary>
	/// Gotos the previous scene.
	/// </summary>
	public override void GotoPreviousScene()
	{
		Main.main.JumpToScene("030_placeGoodsInsideShop");
	}
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Escape leaves for the previous scene whatever the current state.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GotoPreviousScene();
		}
		switch (state)
		{
			case eGameState.init:
				state = eGameState.initCharacters;
				speechBubble.gotoAndStop("off");
				speechBubbleFood.gameObject.SetActive(false);
				Camera.mainCamera.GetComponent<CameraAngles>().GoToPosition(0, 4.0f);
				//show the build default location
				buildLocation = buildRoot.transform.position;
				buildParent = buildRoot;
				buildLocation = buildParent.position;
				// The done highlight and the shadow stay hidden until the first placed piece and
				// FinishOrder bring them in.
				productDoneHilite.gameObject.SetActive(false);
				shadowSource.alpha = 0;
				break;
			case eGameState.initCharacters: 
				// Draws random names until three distinct ones are held, so availableCharacters
				// needs at least three distinct names or this loop never ends.
				while(charlist.Count < 3)
				{
					string who = availableCharacters[UnityEngine.Random.Range(0, availableCharacters.Length)];
					if(charlist.IndexOf(who) < 0)
						charlist.Add(who);
				}
				// The loaded scenes are looked up by name in initCharacters2, on a later Update.
				Application.LoadLevelAdditive(charlist[0]);
				Application.LoadLevelAdditive(charlist[1]);
				Application.LoadLevelAdditive(charlist[2]);
				
			      	state = eGameState.initCharacters2;
				break;
			
			case eGameState.initCharacters2: 
				// List order is serving order: index 0 is always the customer being served, and
				// FinishOrder removes it when they leave.
				activeCharacters = new List<BuyingCharacter>();
				activeCharacters.Add(FindCharacter(charlist[0]));
				activeCharacters.Add(FindCharacter(charlist[1]));
				activeCharacters.Add(FindCharacter(charlist[2]));
				// Depth goes 50, 60 and 70 for the first, second and third customer.
				float z = 50;
				//iterate every child and set the depth
				foreach (BuyingCharacter bc in activeCharacters)
				{
					FlashMovieClip fmc = bc.GetComponent<FlashMovieClip>();
					fmc.gotoAndStop(0);
				
					Vector3 pos = fmc.mother.transform.position;
					pos.z = z;
					z+=10.0f;
					fmc.mother.transform.position = pos;
				}
				state = eGameState.openWindows;
				break;

			case eGameState.openWindows:
				if (Main.main != null)
				{
					
					Main.main.BackArrowShow();
				}
				// Advances only once every entry in windows reports touched; an empty array passes
				// at once.
				bool allopen = true;
				foreach(AnimationOnTouch aot in windows)
				{
					if(!aot.touched)
						allopen = false;
				}
				if(allopen)
				{
					state = eGameState.charactersApproaching;
					StartSceneMusic("", true);
				}
				break;
			
				
			case eGameState.charactersApproaching:
				//find the first character to move
				int closest = 4;
				foreach(BuyingCharacter bc in activeCharacters)
				{
					if(bc.destinationPosition == 0)
						continue;
					//find the lowest
					if(bc.destinationPosition < closest)
						closest = bc.destinationPosition;
				}
				
				//try the cleverness
				foreach(BuyingCharacter bc in activeCharacters)
				{
					if(bc.state == BuyingCharacter.eCharacterState.notYetVisible || bc.state == BuyingCharacter.eCharacterState.idle)
					{
						// The customer walks to one place below closest, so with 3 taken it goes
						// to 2, and with none taken it goes to 3. Only the first idle or hidden
						// customer in list order is sent per pass.
						bc.WalkToPosition(closest == 0 ? 3 : closest - 1);
						break;
					}
					// An approaching customer holds back everyone behind it until it arrives.
					if(bc.state == BuyingCharacter.eCharacterState.approaching)
						break;
					// There is no break after this branch, so a later idle customer can still be
					// sent walking in the same pass.
					if(bc.state == BuyingCharacter.eCharacterState.readyToOrder)
					{
						state = eGameState.presentOrder;
						speechBubbleFood.GenerateRandomFood();
						speechBubble.play("start", false, false);
						speechBubbleFood.gameObject.SetActive(true);
						Vector3 initScale = speechBubbleFood.transform.localScale;
						// Shrinks the food to 0.05, then tweens it back to its own scale over 0.4
						// s after a 0.3 s delay.
						speechBubbleFood.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
						iTween.ScaleTo(speechBubbleFood.gameObject, iTween.Hash("scale", initScale, "time", 0.4f, "delay", 0.3f));
						menu.active = true;
						timeCountDown = 2.0f;
					}
				}
				break;
			case eGameState.presentOrder:
				// Leaves only when the bubble animation has ended and the 2 s countdown has run
				// out; the countdown keeps running while the bubble plays.
				timeCountDown -= Time.deltaTime;
				if(speechBubble.isPlaying)
					break;
				if(timeCountDown > 0.0f)
					break;
				Camera.mainCamera.GetComponent<CameraAngles>().GoToPosition(1, 4.0f);
				foodBuildStep = 0;
				state = eGameState.prepareRound;
				buildParent = buildRoot;
				buildLocation = buildParent.position;
				break;
				
			case eGameState.prepareRound:
				// One round runs per layer of the ordered food; once foodBuildStep reaches
				// layerCount the order is done.
				if(foodBuildStep < speechBubbleFood.layerCount)
				{
					menu.SetSubsetActive(foodBuildStep, 3, speechBubbleFood);
					menu.curchar = activeCharacters[0];
					menu.mayClick = true;
					state = eGameState.selectMenuFoodPiece;
				}
				else
				{
						state = eGameState.orderFinished;
						menu.SetSubsetActive(foodBuildStep, 0, speechBubbleFood);
						activeCharacters[0].AttentionSide(0);
						StartCoroutine("FinishOrder");
				}
				break;
				
			case eGameState.selectMenuFoodPiece:
				// Polled every frame; mayClick is cleared at once so a second tap cannot start
				// another flight.
				FlashMovieClip selectedItem =	menu.HasSelectedItem();
				if(selectedItem != null)
				{
					menu.mayClick = false;
					StartCoroutine("FoodFlyToAssembly");
					state = eGameState.foodFlyaraound;
				}
				break;
				
			case eGameState.foodFlyaraound:
				break;
				
			case eGameState.orderFinished:
				break;
		
		}
	}
	/// <summary>
	/// Compares by reference against each piece placed in the current order.
	/// </summary>
	public bool isAnAssembledItem(FlashMovieClip fmc)
	{
		foreach(FlashMovieClip item in buildList)
		{
			if(item == fmc)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Aborts the last piece.
	/// </summary>
	public void popLastAssembledItem()
	{
		print ("POP!");
		// Undo is refused while a piece is flying or an order is finishing, since both coroutines
		// clear mayUndo, and also when nothing is stacked.
		if(! mayUndo || buildList.Count == 0)
			return;
		FlashMovieClip flying = buildList[buildList.Count - 1];
		buildList.RemoveAt(buildList.Count - 1);
		//fly it away...
		Vector3 dest = flying.transform.position + new Vector3(0.0f, 1000.0f, 0.0f);
		iTween.MoveTo(flying.gameObject, iTween.Hash("position", dest, "time", 0.6f));
		// Stepping back one layer and returning to prepareRound reopens the menu for that same
		// layer.
		foodBuildStep--;
		state = eGameState.prepareRound;
		// The next piece must land on the new top piece, or on buildRoot once the stack is empty,
		// where the first-piece shadow is hidden too.
		if(buildList.Count > 0)
		{
			FlashMovieClip top = buildList[buildList.Count - 1];
			buildParent = top.transform.FindChild("mc_stackplace");		
			buildLocation = buildParent.position;
		}
		else
		{
			buildParent = buildRoot;
			buildLocation = buildParent.position;
			shadowSource.alpha = 0.0f;
		}
	}
	
	/// <summary>
	/// Finds a buying character
	/// </summary>
	/// <returns>
	/// The character.
	/// </returns>
	/// <param name='basename'>
	/// Basename.
	/// </param>
	private BuyingCharacter FindCharacter(string basename)
	{
		print ("FindCharacter Character " + basename);
		// With basename "X" the object looked up is "FlashAnimation_040_Counter_X_animation"; the
		// BuyingCharacter is taken from it or its children.
		GameObject animationRoot = GameObject.Find("FlashAnimation_040_Counter_"+ basename + "_animation");
		print ("Attempt at finding it: " + "FlashAnimation_040_Counter_"+ basename + "_animation   " + animationRoot);
		BuyingCharacter bc = animationRoot.GetComponentInChildren<BuyingCharacter>();
		print ("bc found and return: " + bc);
		return bc;
	}
	
	private IEnumerator FinishOrder()
	{
		mayUndo = false;
		menu.curchar = null;
		speechBubble.play("stop", false, false);
		speechBubbleFood.gameObject.SetActive(false);
		activeCharacters[0].state = BuyingCharacter.eCharacterState.finished;
		yield return new WaitForSeconds(1.3f); //magic time number: speechbubble close duration(0.5s) + NO food in the box (0.7s)
		FlashMovieClip fmc = activeCharacters[curCharacterId].GetComponent<FlashMovieClip>();
		Transform handPos = fmc.transform.FindChild("spr_refAllFood");
		
		// Every later piece sits under buildList[0] through the mc_stackplace chain, so moving or
		// reparenting the base piece carries the whole stack. This needs at least one placed
		// piece.
		productDoneHilite.transform.position = buildList[0].transform.position;
		
		buildList[0].transform.parent = productDoneHilite.transform; buildList[0].displayInMovieclip = null;
		productDoneHilite.gameObject.SetActive(true);
		
		// The target is the camera's x, 100 units below its y, at the highlight's own depth.
		Vector3 cent = Camera.mainCamera.transform.position; cent.z = productDoneHilite.transform.position.z; cent.y -= 100.0f;
		iTween.MoveTo(productDoneHilite.gameObject, iTween.Hash("position", cent, "time", 0.4f));
		
		productDoneHilite.play("grow", false, false); productDoneHilite.playQueued("loop", false, false);
		
		confettiChild.Reset();
		// Confetti shows only when the built stack matches the ordered food.
		bool isConformingProduct = speechBubbleFood.IsFoodTheSame(buildList);
		confettiChild.gameObject.SetActive(isConformingProduct);
		while(productDoneHilite.isPlaying)
		{
			// Fades the first-piece shadow at 10 alpha per second while the highlight plays.
			if(shadowSource.alpha > 0)
				shadowSource.alpha -= Time.deltaTime * 10;
			
			yield return null;
		}
		
		shadowSource.alpha = 0;
		productDoneHilite.play("shrink", false, false);
		while(productDoneHilite.isPlaying)
		{
			yield return null;
		}
		
		// The stack returns to the highlight's parent before the highlight is hidden, so it stays
		// visible.
		buildList[0].gameObject.transform.parent = productDoneHilite.transform.parent;
		productDoneHilite.gameObject.SetActive(false);
		fmc.play("produkt done", false, false);
		while(fmc.isPlaying)
		{
			yield return null;
		}
		fmc.gotoAndStop("get produkt");
		
		// The stack flies to the customer's spr_refAllFood point and shrinks to 0.6 over 0.4 s,
		// matching the wait below.
		iTween.MoveTo(buildList[0].gameObject, iTween.Hash("position", handPos.position, "time", 0.4f));
		iTween.ScaleTo(buildList[0].gameObject, iTween.Hash("scale", new Vector3(0.6f, 0.6f, 0.6f), "time", 0.4f));
		yield return new WaitForSeconds(0.4f);
		
		buildList[0].gameObject.transform.parent = rearestMC.transform;buildList[0].displayInMovieclip = null;
		fmc.play("get produkt", false, false);
		Camera.mainCamera.GetComponent<CameraAngles>().GoToPosition(0, 8.0f);
		
		fmc.playQueued("walkOut", false, false);
		// The stack is pinned to the hand every frame while the character plays "get produkt" and
		// then "walkOut".
		while(fmc.isPlaying)
		{
			buildList[0].transform.position = handPos.transform.position;
			yield return null;
		}
		
		// The served customer leaves the list, so the next one becomes index 0.
		activeCharacters.RemoveAt(0);
		
		//kill everything!
		while(buildList.Count > 0)
		{
			GameObject.Destroy(buildList[buildList.Count - 1].gameObject);
			buildList.RemoveAt(buildList.Count - 1);
		}
		// After the last customer the scene moves on; otherwise the queue resumes.
		if(activeCharacters.Count == 0)
		{
			GotoNextScene();
		}
		else
		{
			state = eGameState.charactersApproaching;
		}
	}
	
	/// <summary>
	/// Foods the fly to assembly.
	/// </summary>
	/// <returns>
	/// The fly to assembly.
	/// </returns>
	private IEnumerator FoodFlyToAssembly()
	{
		// Undo stays off until the piece has landed and the step has advanced.
		mayUndo = false;
		// The flying piece is a clone of the selected menu item, parented under buildParent and
		// started at the item's position.
		FlashMovieClip replica = ((GameObject)Instantiate(menu.HasSelectedItem().gameObject)).GetComponent<FlashMovieClip>();
		replica.gameObject.SetActive(true);
		replica.meshGeneration = FlashMovieClip.eMeshGenerationType.includeInParent;
		//reparent
		replica.transform.parent = buildParent;
		replica.transform.position = menu.HasSelectedItem().transform.position;
		//itween to destination
		iTween.MoveTo(replica.gameObject, iTween.Hash("position", (buildLocation + new Vector3(0.0f, 40.0f, 0.0f)), "time", 0.5));
		iTween.MoveTo(replica.gameObject, iTween.Hash("position", buildLocation, "time", 0.4, "delay", 0.5));
		//generate all childs meshes
		replica.generateCompleteSubhiearcy(false);
		FlashMovieClip previousBrick = null;
		if(buildList.Count > 0)
		{
			previousBrick = buildList[buildList.Count - 1];
		}
	
		buildList.Add(replica);
		yield return new WaitForSeconds(0.2f);
		//update the child parts of the build object
		if(previousBrick)
		{
			// On the piece below, sprites named spr_dupfront are shown only when the new piece's
			// spr_refRequireFrontDups child is active.
			replica.gotoAndStop((int)replica.curFrame);
			Transform reqdups = replica.transform.FindChild("spr_refRequireFrontDups");
			foreach(FlashSprite fs in previousBrick.spriteChildren)
			{
				if(fs.name.StartsWith("spr_dupfront", StringComparison.Ordinal))
				{
					fs.visible = reqdups.gameObject.activeSelf;
				}
			}
			
		}
		yield return new WaitForSeconds(0.3f);
		FlashSoundEventHandler fsh = insideShop.transform.parent.GetComponent<FlashSoundEventHandler>();
		fsh.SoundEventReceived("brickassemble", null);
		if(buildList.Count == 1) //first brick, show shadow to prepare the player for later steps
		{
			// The shadow copies the base piece's frame and scale at the stack point. Alpha is 1 -
			// time/0.7, so it climbs from about 0.29 toward 1 over 0.5 s.
			shadowSource.transform.position = buildLocation;
			shadowSource.transform.localScale = replica.transform.localScale;
			shadowSource.gotoAndStop((int)replica.curFrame);
			shadowSource.alpha = 0;
			float time = 0.5f;
			while(time > 0.0f)
			{
				yield return null;
				shadowSource.alpha = 1.0f - (time/0.7f);
			
				time -= Time.deltaTime;
			}
			
			
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
		}
		// The next piece stacks on this one's mc_stackplace.
		buildParent = replica.transform.FindChild("mc_stackplace");
		buildLocation = buildParent.position;
		yield return null;
		// Returning to prepareRound with the step advanced opens the menu for the next layer.
		state = eGameState.prepareRound;
		foodBuildStep++;
		mayUndo = true;
	}
}
