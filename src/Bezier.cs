using UnityEngine;

/// <summary>
/// A cubic Bezier curve. The two handles are relative to the start and end points.
/// </summary>
public class Bezier
{
	private Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	private Vector3 p3;

	public Bezier(Vector3 start, Vector3 startHandle, Vector3 endHandle, Vector3 end)
	{
		p0 = start;
		p1 = start + startHandle;
		p2 = end + endHandle;
		p3 = end;
	}

	public Vector3 GetPointAtTime(float t)
	{
		float u = 1 - t;
		return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
	}
}
