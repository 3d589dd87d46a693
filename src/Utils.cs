using UnityEngine;

/// <summary>
/// Input points: the touches, or the mouse while its button is held.
/// </summary>
public class Utils
{
	/// <summary>
	/// Follows one touch, or the mouse.
	/// </summary>
	public class UtilTouch
	{
		private int fingerId;
		private bool isMouse;

		public UtilTouch(int fingerId, bool isMouse)
		{
			this.fingerId = fingerId;
			this.isMouse = isMouse;
		}

		private bool FindTouch(out Touch touch)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				touch = Input.GetTouch(i);
				if (touch.fingerId == fingerId)
					return true;
			}
			touch = new Touch();
			return false;
		}

		public Vector2 GetPoint()
		{
			Touch t;
			return !isMouse && FindTouch(out t) ? t.position : (Vector2)Input.mousePosition;
		}

		/// <summary>
		/// True once the touch has ended or the mouse button is released.
		/// </summary>
		public bool GetUp()
		{
			if (isMouse)
				return !Input.GetMouseButton(0);
			Touch t;
			return !FindTouch(out t) || t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
		}
	}

	public static int GetNumInputPoints()
	{
		if (Input.touchCount > 0)
			return Input.touchCount;
		return Input.GetMouseButton(0) ? 1 : 0;
	}

	/// <summary>
	/// True when the input point began this frame.
	/// </summary>
	public static bool GetInputPointDown(int index)
	{
		if (Input.touchCount > 0)
			return Input.GetTouch(index).phase == TouchPhase.Began;
		return Input.GetMouseButtonDown(0);
	}

	public static Vector2 GetInputPoint(int index)
	{
		if (Input.touchCount > 0)
			return Input.GetTouch(index).position;
		return Input.mousePosition;
	}

	public static UtilTouch GetTouch(int index)
	{
		if (Input.touchCount > 0)
			return new UtilTouch(Input.GetTouch(index).fingerId, false);
		return new UtilTouch(0, true);
	}
}
