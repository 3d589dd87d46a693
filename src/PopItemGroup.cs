using UnityEngine;

/// <summary>
/// Holds a set of PopItem pieces that belong together.
/// </summary>
public class PopItemGroup : MonoBehaviour
{

    public PopItem[] items;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
