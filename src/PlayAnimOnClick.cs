/*
 * Plays an animation on this object's movie clip when it is clicked or touched. It plays the
 * anim_frame label, or frame 0 when the label is empty.
 */
using UnityEngine;

public class PlayAnimOnClick : MonoBehaviour
{
    public string anim_frame;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

	
	}

    void OnMouseDown()
    {
        Vector3 inp = Input.mousePosition;

        // A touch position overrides the mouse position when any touch is present.
        if (Input.touchCount > 0)
        {
            inp = Input.GetTouch(0).position;
        }

        if (Input.GetButtonDown("Fire1"))
        {
            Ray myray = Camera.mainCamera.ScreenPointToRay(inp);
            RaycastHit hit;
            if (Physics.Raycast(myray, out hit))
            {
                // Plays only when the nearest collider on the ray is this object, so anything
                // covering it blocks the click.
                if (hit.collider.gameObject == gameObject)
                {
                    FlashMovieClip clip = hit.collider.gameObject.GetComponent<FlashMovieClip>();

                    if (anim_frame == string.Empty)
                    {
                        clip.play(0);
                    }
                    else
                    {
                        clip.play(anim_frame);
                    }
                }
                

            }
        }
    }

    void OnMouseUp()
    {

    }
}
