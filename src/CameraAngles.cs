using UnityEngine;

/// <summary>
/// Preset camera positions: the camera eases to the chosen one.
/// </summary>
public class CameraAngles : MonoBehaviour
{
	public Vector3[] positions;
	private int target = 0;
	private float speed = 0;

	public void GoToPosition(int index, float speed)
	{
		target = index;
		this.speed = speed;
	}

	void Update()
	{
		transform.position = Vector3.Lerp(transform.position, positions[target], Time.deltaTime * speed);
	}
}
