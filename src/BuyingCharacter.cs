using UnityEngine;

/// <summary>
/// A customer at the counter. Queue places run from 3 (where a customer enters) down to 0 (the counter).
/// </summary>
public class BuyingCharacter : MonoBehaviour
{
	public enum eCharacterState
	{
		notYetVisible,
		idle,
		approaching,
		readyToOrder,
		finished,
	}

	public eCharacterState state = eCharacterState.notYetVisible;
	/// <summary>
	/// The queue place walked to; 0 also while not queued yet.
	/// </summary>
	public int destinationPosition = 0;
	/// <summary>
	/// The side the customer looks to: 0 or 1.
	/// </summary>
	public int curside = 0;

	public void WalkToPosition(int position)
	{
		destinationPosition = position;
		state = eCharacterState.approaching;
		GetComponent<FlashMovieClip>().play("walk" + position, false, false);
	}

	public void AttentionSide(int side)
	{
		curside = side;
		GetComponent<FlashMovieClip>().play("attention" + side, false, false);
	}

	void Update()
	{
		// When the walk ends the customer waits in its place, or orders at the counter.
		if (state == eCharacterState.approaching && !GetComponent<FlashMovieClip>().isPlaying)
		{
			state = destinationPosition == 0 ? eCharacterState.readyToOrder : eCharacterState.idle;
		}
	}
}
