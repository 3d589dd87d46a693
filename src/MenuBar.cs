/*
 * Food tray that slides in from the right edge of the screen. It lets the player drag one food
 * item at a time onto a build spot. Start builds a list where each index equals the animation
 * frame that item shows. ESetSubSetActive picks a random set of those items, flies the old ones
 * away and drops the new ones onto tray slots. Update handles picking, dragging and dropping while
 * active and mayClick are set. trayShadows is indexed in step with activeFoods, and their alpha
 * follows each item's height above its landing spot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuBar : MonoBehaviour
{

    public FlashMovieClip tray;

    public FlashMovieClip foodOrig;

    /// <summary>
    /// Indexed by frame number: the first FoodConfigurator.minFrame entries are null, and every
    /// later entry shows the frame equal to its index.
    /// </summary>
    public List<FlashMovieClip> food;

    public FlashMovieClip fingerHelp;

    /// <summary>
    /// Items currently on the tray; trayShadows[i] belongs to activeFoods[i], so both must stay in
    /// the same order.
    /// </summary>
    public List<FlashMovieClip> activeFoods;

    public Transform[] possiblePositions;

    public FlashMovieClip[] trayShadows;

    public int nbItemsInGroup = 10;

    public Transform buildPlace;

    private int fingerHelpId = 0;

    private bool trayEmpty = false;

    public bool mayClick = false;

    public GameShopInside mygsi;

    private FlashMovieClip clickedItem;

    private Vector3 grabOffset;

    private bool isDragging = false;

    private Plane dragPlane;

    private Utils.UtilTouch dragTouch;

    private Vector3 origPosition;

    private FlashMovieClip clickedItemTrayShadow;

    [HideInInspector]
    public BuyingCharacter curchar;

    private bool _act;

    public float xoff = 200.0f;
    /// <summary>
    /// Current slide offset from the right screen edge. It eases toward xoff each frame and starts
    /// at 400 so the bar begins off to the side.
    /// </summary>
    private float curXoff = 400.0f;

	// Use this for initialization
	void Start ()
    {

        food = new List<FlashMovieClip>();

        foodOrig.gotoAndStop(FoodConfigurator.curGroupName);


        // Padding with nulls makes food[i] line up with frame i. Take minFrame 5 and a group
        // sequence of frames 5 to 14: nbItemsInGroup is 14 - 5 + 1 = 10. The loop below clones
        // until there are 15 entries, so indices 5 to 14 hold clips.
        for (int i = 0; i < FoodConfigurator.minFrame; i++)
        {
            food.Add(null);
        }
        FlashMovieClip.MovieClipAnimationSequence foodSeq = foodOrig.getAnimationSequence(FoodConfigurator.curGroupName);
        nbItemsInGroup = foodSeq.endFrame - foodSeq.startframe + 1;

        food.Add(foodOrig);

        int itemNumber = 0;
        while (food.Count < nbItemsInGroup + FoodConfigurator.minFrame)
        {
            GameObject clonItem = (GameObject)Instantiate(foodOrig.gameObject);
            clonItem.transform.parent = foodOrig.transform.parent;
            FlashMovieClip fmc = clonItem.GetComponent<FlashMovieClip>();
            fmc.transform.localScale = foodOrig.transform.localScale;

            food.Add(fmc);
        }

        Vector3 orgpos = foodOrig.transform.position;
        float offset = 0;
        int rc = 0;
        for (int i = 0; i < food.Count; i++)
        {
            FlashMovieClip f = food[i];
            // Skips the null padding entries. itemNumber counts only real clips, so names run food
            // 0, food 1 and so on from index minFrame.
            if (f == null) continue;
            f.gotoAndStop(i);
            // With offset at 0, every item ends up at the original clip's position.
            f.transform.position = orgpos + new Vector3(rc * offset, 0,0);
            f.createBoxCollider();
            f.transform.localScale = foodOrig.transform.localScale;
            
            f.meshGeneration = FlashMovieClip.eMeshGenerationType.includeInParent;

            BoxCollider bc = f.GetComponent<BoxCollider>();
            
            Vector3 col = bc.center;
            // Moves the collider centre to 70% of its y offset, pulling the hit area toward the
            // item's pivot.
            col.y *= .7f;
            bc.center = col;


            f.name = "food " + itemNumber;
            itemNumber++;

            rc++;
            if (rc >= 1)
            {
                orgpos.y -= offset;
                rc = 0;
            }
            
        }
	    
	}

    /// <summary>
    /// Returns the clicked item only once the drag has ended. After a drop on the build spot it
    /// still returns that item, now hidden; after a rejected drop it returns null.
    /// </summary>
    public FlashMovieClip HasSelectedItem()
    {
        return isDragging ? null : clickedItem;
    }

	// Update is called once per frame
	void Update ()
    {
        // While inactive, nothing runs, not even the slide easing at the end of Update.
        if (!_act) return;

        if (mayClick)
        {

            
            if (!isDragging)
            {
                int n = Utils.GetNumInputPoints();
                for (int i = 0; i < n; i++)
                {
                    Vector2 pt = Utils.GetInputPoint(i);

                    Ray r = Camera.mainCamera.ScreenPointToRay(pt);

                    // Every collider along each input ray is tested, so an item can be picked even
                    // under other colliders.
                    RaycastHit[] rhits = Physics.RaycastAll(r);

                    foreach (RaycastHit rh in rhits)
                    {
                        for (int fi = 0; fi < activeFoods.Count; fi++)
                        {
                            FlashMovieClip fmc = activeFoods[fi];
                            if (rh.collider == fmc.collider)
                            {
                                // An item still moving under iTween cannot be grabbed; this
                                // returns from Update for the whole frame.
                                if (fmc.GetComponent<iTween>() != null) return;
                                clickedItem = fmc;
                                // The offset from the item's pivot to the touched point is kept so
                                // the item does not jump to centre on the finger while dragged.
                                grabOffset = rh.point - fmc.transform.position;

                                trayShadows[fi].gameObject.SetActive(false);
                                // Plane facing the camera along -z through the touched point. Drag
                                // rays are projected onto it so the item stays at that depth.
                                dragPlane = new Plane(new Vector3(0, 0, -1), rh.point);
                                dragTouch = Utils.GetTouch(i);
                                isDragging = true;

                                clickedItem.meshGeneration = FlashMovieClip.eMeshGenerationType.useSharedMesh;

                                origPosition = fmc.transform.position;

                                clickedItemTrayShadow = trayShadows[fi];
                                break;
                            }
                        }

                        if (clickedItem != null) break;
                        print("HIT: "+rh.collider.name);
                        FlashMovieClip touchedClip = rh.collider.GetComponent<FlashMovieClip>();
                        // A hit that is not a tray item but is one of the assembled items undoes
                        // the last assembled item.
                        if (mygsi.isAnAssembledItem(touchedClip))
                        {
                            mygsi.popLastAssembledItem();
                            break;
                        }
                    }
                }
            }

            else
            if (isDragging)
            {
                if (dragTouch.GetUp())
                {
                    print("Released it");

                    clickedItem.meshGeneration = FlashMovieClip.eMeshGenerationType.includeInParent;

                    Vector3 diff = (clickedItem.transform.position) - buildPlace.position;

                    // Drops more than 120 units to either side of buildPlace are rejected. With
                    // buildPlace x at 800, a drop at x 950 gives diff 150, so the item tweens
                    // back. A drop at 880 gives 80 and the item is accepted and hidden.
                    if (Mathf.Abs(diff.x) > 120)
                    {
                        iTween.MoveTo(clickedItem.gameObject, iTween.Hash("position", origPosition, "time", .5f));

                        clickedItem = null;
                        // The shadow restarts invisible and PutBackShadow fades it back in as the
                        // item returns.
                        clickedItemTrayShadow.alpha = 0;
                        clickedItemTrayShadow.gameObject.SetActive(true);
                        StartCoroutine("PutBackShadow");
                    }
                    else
                    {

                        clickedItem.gameObject.SetActive(false);
                    }
                    
                    
                    isDragging = false;
                    
                }

                else
                {
                    Vector2 pt = dragTouch.GetPoint();
                    Ray r = Camera.mainCamera.ScreenPointToRay(pt);

                    float dist;
                    // Distance along the ray to the drag plane; the hit point is origin plus
                    // direction times that distance.
                    dragPlane.Raycast(r, out dist);
                    Vector3 tpos = r.origin + (r.direction * dist);
                    tpos -= grabOffset;

                    clickedItem.transform.position = tpos;

                    // The character's attention switches only when the item crosses x 800 in
                    // either direction, so AttentionSide is called once per crossing, not every
                    // frame.
                    if (tpos.x > 800 && curchar.curside == 0)
                    {
                        curchar.AttentionSide(1);
                    }
                    else
                    if (tpos.x < 800 && curchar.curside == 1)
                    {
                        curchar.AttentionSide(0);
                    }

                }

            }
        }

        // Ray through the right screen edge at mid-height; its origin x is the world x of that
        // edge. The bar sits curXoff units to the right of it.
        Ray edgeRay = Camera.mainCamera.ScreenPointToRay(new Vector3(Camera.mainCamera.pixelWidth, Camera.mainCamera.pixelHeight / 2, 0));

        edgeRay.direction *= 10;
        Debug.DrawRay(edgeRay.origin, edgeRay.direction);
        Vector3 barPosition = transform.position;
        barPosition.x = edgeRay.origin.x + curXoff;
        transform.position = barPosition;
        // Each frame closes a fraction deltaTime * 20 of the gap to xoff. At 60 fps that is about
        // a third of the gap per frame.
        curXoff += (xoff-curXoff) * Time.deltaTime*20;

	}

    /// <summary>
    /// Fades each visible item's shadow by height until no active item has an iTween component
    /// left. Hidden items, such as ones dropped on the build spot, are skipped.
    /// </summary>
    IEnumerator PutBackShadow()
    {
        yield return new WaitForSeconds(.1f);
        bool landed = false;
        while (!landed)
        {
            landed = true;
            
            for (int i = 0; i < activeFoods.Count; i++)
            {
                FlashMovieClip ffood = activeFoods[i];
                if (!ffood.gameObject.activeInHierarchy) continue;
                FlashMovieClip sshad = trayShadows[i];
                sshad.gotoAndStop((int)ffood.curFrame);
                sshad.transform.localScale = ffood.transform.localScale;
                Vector3 delt = sshad.transform.position - ffood.transform.position;
                // Alpha falls linearly with vertical distance, clamped to 0 to 100. A 40-unit gap
                // gives alpha 0.6; 100 or more gives 0.
                delt.y = Mathf.Min(100, Mathf.Max(0, Mathf.Abs(delt.y)));
                float alph = 1 - delt.y / 100;
                sshad.alpha = alph;


                if (ffood.GetComponent<iTween>() != null)
                    landed = false;

            }

            yield return null;

        }
    }

    /// <summary>
    /// Setting it true slides the bar in to the screen edge (xoff 0); false slides it 400 units out
    /// to the right.
    /// </summary>
    public bool active
    {
        get { return _act; }
        set
        {
            _act = value;
            xoff = _act ? 0 : 400;
        }
    }

    /// <summary>
    /// Undo stays off until the coroutine has finished swapping the tray items, and the current
    /// selection is cleared first.
    /// </summary>
    public void SetSubsetActive(int foodStep, int nbVisible, FoodConfigurator mustContain)
    {

        mygsi.mayUndo = false;
        
        clickedItem = null;
        print("SET SUBSET ACTIVE: " + foodStep);
        StartCoroutine(ESetSubSetActive(foodStep, nbVisible,mustContain));
    }


    /// <summary>
    /// The old items fly up 1200 units, each 0.1 s later than the one before. Random.Range with int
    /// bounds 1 and 6 picks a sound suffix from 1 to 5.
    /// </summary>
    IEnumerator ESetSubSetActive(int foodStep,int nbVisible,FoodConfigurator mustContain)
    {
        float delayTiming = 0;
        FlashSoundEventHandler fse = GetComponent<FlashMovieClip>().mother.GetComponent<FlashSoundEventHandler>();
        for (int i=0;i<activeFoods.Count;i++)
        {
            FlashMovieClip fmc = activeFoods[i];

            Vector3 pos = fmc.transform.position;
            pos.y += 1200;
            iTween.MoveTo(fmc.gameObject, iTween.Hash("position", pos, "time", .7));

            fse.PlaySoundWithDelay("itemflyintoair" +Random.Range(1,6), delayTiming);

            
            delayTiming += .1f;

        }

        

        float tim = 0;
        // Shadows follow the rising items for the staggered fly-away time plus 0.4 s, then are
        // zeroed.
        while (tim < .4f+delayTiming)
        {
            tim+=Time.deltaTime;
            for (int i = 0; i < activeFoods.Count;i++)
            {

                    FlashMovieClip fmc = activeFoods[i];

                    FlashMovieClip sshad = trayShadows[i];

                Vector3 delt = sshad.transform.position - fmc.transform.position;
                    delt.y = Mathf.Min(100, Mathf.Max(0, Mathf.Abs(delt.y)));
                    float alph = 1 - delt.y / 100;
                    sshad.alpha = alph;
                    
            }
            
            yield return null;

        }

        for (int i = 0; i < activeFoods.Count; i++)
        {
            FlashMovieClip sshad = trayShadows[i];
            sshad.alpha = 0;

        }
        

        if (nbVisible > 0)
        {

            int destrow = 0;

            // The new list always starts with the brick the target recipe needs at this layer,
            // followed by nbVisible random picks, for nbVisible + 1 items in all.
            activeFoods = new List<FlashMovieClip>();
            int requiredBrickId = mustContain.GetBrickIdOnLayer(foodStep);
            activeFoods.Add(food[requiredBrickId]);
            for (int x = 0; x < nbVisible; x++)
            {

                bool alreadyUsed = true;
                int count = 0;
                FlashMovieClip candidate = null;
                // Retries duplicate picks up to 100 times. If every try collides, the last
                // candidate is added anyway, so small pools can yield repeats.
                while (alreadyUsed && count < 100)
                {
                    alreadyUsed = false;
                    // Pool by layer: the first step uses startPieces, the last step (layerCount -
                    // 1) uses endPieces, and others use midPieces.
                    int[] pieceidlist = foodStep == 0 ? FoodConfigurator.startPieces : foodStep == (mustContain.layerCount - 1) ? FoodConfigurator.endPieces : FoodConfigurator.midPieces;
                    int ranidx = UnityEngine.Random.Range(0, pieceidlist.Length);
                    int idx = pieceidlist[ranidx];
                    print("foodidx: " + idx);

                    candidate = food[idx];

                    foreach (FlashMovieClip fmc in activeFoods)
                    {
                        if (fmc == candidate)
                        {
                            alreadyUsed = true;
                            break;
                        }
                    }

                    count++;
                }

                if (candidate != null) activeFoods.Add(candidate);
            }

            delayTiming = 0;
            // Only the first call plays the tray animation and the finger hint, and it pushes the
            // drop back by 0.5 s.
            if (!trayEmpty)
            {
                tray.play(string.Empty);
                trayEmpty = true;
                delayTiming = .5f;
                fingerHelp.play("finger_drag_horizontal");
                fingerHelpId++;
            }

            int side = UnityEngine.Random.Range(0, 10) < 5 ? -1 : 1;

           
            // Walking food rather than activeFoods lays items out in frame order, and an item
            // listed twice is placed only once.
            foreach (FlashMovieClip fmc in food)
            {
                if (activeFoods.IndexOf(fmc) >= 0)
                {

                    // possiblePositions is read as rows of three, alternating between column 0 and
                    // column 2 from a random start. With side 1: row 0 gives index 0, row 1 gives
                    // 5, row 2 gives 6.
                    int locidx = destrow * 3 + (side == 1 ? 0 : 2);

                    Transform foodParent = possiblePositions[locidx];
                    fmc.transform.parent = foodParent.parent;

                    Vector3 pos = possiblePositions[locidx].position;
                    fmc.gameObject.SetActive(true);
                    // Each item starts 900 units above its slot and drops in over 0.5 s, staggered
                    // by 0.1 s.
                    fmc.transform.position = pos + new Vector3(0, 900, 0);
                    fmc.putOnTop();

                    iTween.MoveTo(fmc.gameObject, iTween.Hash("position", pos, "time", .5, "delay", (delayTiming)));

                    fse.PlaySoundWithDelay("foodfallontotray", delayTiming);
                    fse.PlaySoundWithDelay("foodfallontotray",delayTiming+0.5f);
                    destrow++;

                    delayTiming += .1f;

                    side *= -1;
                }
                    
            }
            for (int i = 0; i < activeFoods.Count; i++)
            {
                // Shadows go to the landing slots, 900 below each item's start, and fade in as the
                // items fall.
                trayShadows[i].transform.position = activeFoods[i].transform.position - new Vector3(0, 900, 0);
                trayShadows[i].gameObject.SetActive(true);
                trayShadows[i].alpha = 0;
                

            }

            bool landed = false;
        while (!landed)
        {
            landed = true;
            for (int i = 0; i < activeFoods.Count; i++)
            {
                FlashMovieClip ffood = activeFoods[i];
                FlashMovieClip sshad = trayShadows[i];
                sshad.gotoAndStop((int)ffood.curFrame);
                    sshad.transform.localScale = ffood.transform.localScale;
                    Vector3 delt = sshad.transform.position - ffood.transform.position;
                    delt.y = Mathf.Min(100, Mathf.Max(0, Mathf.Abs(delt.y)));
                    float alph = 1 - delt.y / 100;
                    sshad.alpha = alph;

                    if (ffood.GetComponent<iTween>() != null)
                        landed = false;

            }

            yield return null;

        }
            print("FINISHED landing blocks");
    }

        // Undo is re-enabled even when nbVisible is 0 and no new items were placed.
        mygsi.mayUndo = true;
        
    }

}
