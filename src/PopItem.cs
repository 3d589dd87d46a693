/*
 * Flies an item to its destination in two curved legs through a randomly chosen arrow. It raises
 * the item's draw order on the way, turns it to destinationRotation, and sends a landing sound
 * event named by family at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopItem : MonoBehaviour
{
    public FlashSprite[] refDirectionArrows;
    public string family;

    public bool used = false;

    public Vector3 destinationPosition;

    public Vector3 destinationRotation;

    public FlashMovieClip playOnClick;

    public string playLabel = string.Empty;

    public FlashMovieClip onPopPlayMovieClip;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

	
	}

    public void PopItemToDestination()
    {
        StartCoroutine("PopSequence");
    }

    IEnumerator PopSequence()
    {
        float spd = 3;
        if (onPopPlayMovieClip != null)
        {
            onPopPlayMovieClip.play(string.Empty);
        }

        FlashSprite sprite = GetComponent<FlashSprite>();
        // Random.Range with int bounds never returns the length, so any arrow can be picked; the
        // array must not be empty.
        int rand = Random.Range(0, refDirectionArrows.Length);
        

        Vector3 intermediatePos = refDirectionArrows[rand].transform.position;
     

        // First leg runs from the current position to the chosen arrow. The vectors passed to the
        // curve are turned into the arrow's orientation by TransformDirection.
        Bezier bez = new Bezier(transform.position, new Vector3(0, 100, 0),refDirectionArrows[rand].transform.TransformDirection(new Vector3(100, 0, 0)),
            intermediatePos);

        if (playOnClick != null)
        {
            playOnClick.play(playLabel);
        }

        float tim = 0;
        while (tim < .3f )
        {
            yield return null;
            transform.position = bez.GetPointAtTime(tim);
            // The curve time goes up at spd per second, so each leg takes about a third of a
            // second. The position is set from the value before the step.
            tim += Time.deltaTime*spd;
        }

        
        // Draw order is raised 0.3 of the way through the first leg and restored 0.6 of the way
        // through the second.
        sprite.putOnTop();

        while (tim < 1)
        {
            yield return null;
            transform.position = bez.GetPointAtTime(tim);
            tim += Time.deltaTime*spd;
        }
        bez = new Bezier(intermediatePos, refDirectionArrows[rand].transform.TransformDirection(new Vector3(-100, 0, 0)),
            refDirectionArrows[rand].transform.TransformDirection(new Vector3(0, 0, 0)),
            destinationPosition);

        // Rotation starts 0.1 s into the second leg and lasts 0.3 s, finishing about when the leg
        // ends.
        iTween.RotateTo(gameObject, iTween.Hash("rotation", destinationRotation, "time", .3f, "delay", .1f));

        tim = 0;
        while (tim < .6f)
        {
            yield return null;
            transform.position = bez.GetPointAtTime(tim);
            tim += Time.deltaTime*spd;
        }

        sprite.restoreOriginalDepth();
            
        

        while (tim < 1)
        {
            yield return null;
            transform.position = bez.GetPointAtTime(tim);
            tim += Time.deltaTime*spd;
        }

        // The landing event name is "land" followed by family, sent with this object's movie clip.
        FlashSoundEventHandler.curHandler.SoundEventReceived("land" + family, GetComponent<FlashMovieClip>());
    }
}
