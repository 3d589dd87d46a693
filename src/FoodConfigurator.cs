using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The food groups and an order of food. Each group is a sequence of the tray's food clip: four bottom pieces,
/// four middle pieces and four top pieces, in that frame order. An order shows its layers on the child clips.
/// </summary>
public class FoodConfigurator : MonoBehaviour
{
	private static readonly string[] groupNames = { "cake", "burger", "icecream" };
	private const int piecesPerKind = 4;

	public static string curGroupName;
	public static int minFrame;
	public static int[] startPieces;
	public static int[] midPieces;
	public static int[] endPieces;

	public int layerCount = 3;
	private int[] order;

	static FoodConfigurator()
	{
		SetFoodSubset(0);
	}

	public static void SetFoodSubset(int subset)
	{
		curGroupName = groupNames[subset];
		minFrame = subset * piecesPerKind * 3;
		startPieces = Frames(minFrame);
		midPieces = Frames(minFrame + piecesPerKind);
		endPieces = Frames(minFrame + piecesPerKind * 2);
	}

	private static int[] Frames(int first)
	{
		int[] frames = new int[piecesPerKind];
		for (int i = 0; i < piecesPerKind; i++)
		{
			frames[i] = first + i;
		}
		return frames;
	}

	/// <summary>
	/// Draws an order: a bottom piece, middle pieces, and a top piece.
	/// </summary>
	public void GenerateRandomFood()
	{
		FlashMovieClip[] layers = GetComponentsInChildren<FlashMovieClip>(true);
		order = new int[layerCount];
		for (int i = 0; i < layerCount; i++)
		{
			int[] pieces = i == 0 ? startPieces : i == layerCount - 1 ? endPieces : midPieces;
			order[i] = pieces[Random.Range(0, pieces.Length)];
			layers[i].gotoAndStop(order[i]);
		}
	}

	public int GetBrickIdOnLayer(int layer)
	{
		return order[layer];
	}

	/// <summary>
	/// True when the stack's frames are the order's, layer by layer.
	/// </summary>
	public bool IsFoodTheSame(List<FlashMovieClip> stack)
	{
		if (stack.Count != layerCount)
			return false;
		for (int i = 0; i < layerCount; i++)
		{
			if ((int)stack[i].curFrame != order[i])
				return false;
		}
		return true;
	}
}
