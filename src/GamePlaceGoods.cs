/*
 * Runs a tap-to-place scene. On start it jumps the root animation to frame 1 to record each child
 * PopItem's target pose, then returns to frame 0 and unlocks the sprites. Each frame it raycasts
 * new touches, matches the hit collider's name suffix to an unused item in that collider's group,
 * pops that item to its target and counts it. Once every item is used, it waits one second and
 * moves to the next scene.
 */
using UnityEngine;
using System.Collections;

public class GamePlaceGoods : GameBase {
	public FlashMovieClip rootAnim;
	public PopItem[]			popItems;
	public FlashSoundEventHandler soundEventHandler;

	private int usedCount = 0;
	private int baktimer = 0;

	void Start () {
		popItems = GetComponentsInChildren<PopItem>(true);
		print ("popitems: "+popItems.Length);
		// Frame 1 holds the items in their placed poses.
		rootAnim.gotoAndStop(1);
		foreach(PopItem p in popItems) {
			p.destinationPosition = p.transform.position;
			p.destinationRotation = p.transform.rotation.eulerAngles;
		}
		rootAnim.gotoAndStop(0);

		foreach(PopItem p in popItems) {
			FlashSprite fs = p.GetComponent<FlashSprite>();
			fs.lockPosition = false;
			fs.lockRotation = false;
		}

		StartSceneMusic("",true);

		STFAnalytics.LogEvent("Scene 30 - place goods");
		
		
		if(Main.main!=null) {	
			Main.main.curGameScene= this;
		}

	}
	
	public override void GotoNextScene() {
		Main.main.BackArrowHide();
		Main.main.JumpToScene("040_counter");
	}
	public override void GotoPreviousScene() {
		Main.main.BackArrowHide();
		Main.main.JumpToScene("020_shopOutside");
	}

	void Update () {
		baktimer++;
		// Only the exact tenth frame matches, so the arrow is shown once.
		if (baktimer == 10) {
			Main.main.BackArrowShow();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) GotoPreviousScene();
		int numInputPoints = Utils.GetNumInputPoints();
		
		for(int inputPointIndex = 0; inputPointIndex < numInputPoints; inputPointIndex++) {
			bool down = Utils.GetInputPointDown(inputPointIndex);
			if(!down) continue;
			
			Vector2 point = Utils.GetInputPoint(inputPointIndex);
			
			Ray ray = Camera.mainCamera.ScreenPointToRay(point);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			
			bool found = false;
			foreach(RaycastHit hit in hits) {
				print ("hit: "+hit.collider.name);
				// Drops the first three characters, so collider names need at least three.
				string fam = hit.collider.name.Substring(3);
				PopItemGroup grp = hit.collider.gameObject.GetComponent<PopItemGroup>();
				foreach(PopItem pi in grp.items) {
					// At most one item is placed per touch.
					if(pi.family==fam && !pi.used) {
						soundEventHandler.SoundEventReceived("click"+pi.family, null);
						pi.PopItemToDestination();
						pi.used = true;
						usedCount++;
						found = true;
						break;
					}
				}
				if(found) {
					break;
				}
			}
		}

		if(usedCount == popItems.Length) {
			StartCoroutine("FinishSequence");
			// Raising the count past any item total keeps this check from matching again, so the
			// coroutine starts only once.
			usedCount=99999999;
		}
	}

	IEnumerator FinishSequence() {
		yield return new WaitForSeconds(1f);
		GotoNextScene();
	}
}
