// Stand-in for the Flash movie-clip runtime (FlashMovieClip, FlashSprite, FlashSoundEventHandler), a renderer of
// Flash animations: here a clip only counts its frames, a sprite takes the poses the host gives it, and sounds print.
using System.Collections.Generic;
using UnityEngine;

public class FlashMovieClip : MonoBehaviour
{
	public class MovieClipAnimationSequence
	{
		public string name;
		public int startframe;
		public int endFrame;

		public MovieClipAnimationSequence(string name, int startframe, int endFrame)
		{
			this.name = name;
			this.startframe = startframe;
			this.endFrame = endFrame;
		}
	}

	public enum eMeshGenerationType { includeInParent, useSharedMesh }

	public List<MovieClipAnimationSequence> sequences = new List<MovieClipAnimationSequence>();
	public int numFrames = 30;
	public float curFrame;
	public float alpha = 1;
	public eMeshGenerationType meshGeneration;
	public FlashMovieClip displayInMovieclip;
	/// <summary>The label last played or stopped on, for the host's look.</summary>
	public string label = string.Empty;

	private MovieClipAnimationSequence current;
	private MovieClipAnimationSequence queued;
	private bool loop;
	private bool queuedLoop;

	public bool isPlaying { get; private set; }

	public FlashMovieClip mother
	{
		get
		{
			FlashMovieClip outermost = this;
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				outermost = t.GetComponent<FlashMovieClip>() ?? outermost;
			}
			return outermost;
		}
	}

	public FlashSprite[] spriteChildren { get { return GetComponentsInChildren<FlashSprite>(true); } }

	public MovieClipAnimationSequence getAnimationSequence(string name)
	{
		return sequences.Find(s => s.name == name);
	}

	// An empty label is the whole clip; a label the clip does not hold is a short default sequence.
	private MovieClipAnimationSequence Sequence(string name)
	{
		if (name == string.Empty)
		{
			return new MovieClipAnimationSequence(name, 0, numFrames - 1);
		}
		return getAnimationSequence(name) ?? new MovieClipAnimationSequence(name, 0, 14);
	}

	public void play(string name)
	{
		play(name, false, false);
	}

	public void play(string name, bool loop, bool restart)
	{
		current = Sequence(name);
		queued = null;
		this.loop = loop;
		label = name;
		curFrame = current.startframe;
		isPlaying = true;
	}

	public void play(int frame)
	{
		play(string.Empty);
		curFrame = frame;
	}

	public void playQueued(string name, bool loop, bool restart)
	{
		queued = Sequence(name);
		queuedLoop = loop;
	}

	public void gotoAndStop(int frame)
	{
		isPlaying = false;
		label = string.Empty;
		curFrame = frame;
		foreach (FlashSprite sprite in spriteChildren)
		{
			sprite.Pose(frame);
		}
	}

	public void gotoAndStop(string name)
	{
		gotoAndStop(Sequence(name).startframe);
		label = name;
	}

	// Drawing order: there is nothing to draw here.
	public void putOnTop()
	{
	}

	public void createBoxCollider()
	{
		gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
	}

	public void generateCompleteSubhiearcy(bool includeSelf)
	{
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		if (curFrame < current.endFrame)
		{
			curFrame++;
		}
		else if (loop)
		{
			curFrame = current.startframe;
		}
		else if (queued != null)
		{
			play(queued.name, queuedLoop, false);
		}
		else
		{
			isPlaying = false;
		}
	}
}

public class FlashSprite : MonoBehaviour
{
	public bool lockPosition = true;
	public bool lockRotation = true;
	public bool visible = true;
	/// <summary>The pose on each frame of the clip above it (position and Euler rotation), given by the host.</summary>
	public Vector3[] positions = new Vector3[0];
	public Vector3[] rotations = new Vector3[0];

	// Drawing order: there is nothing to draw here.
	public void putOnTop()
	{
	}

	public void restoreOriginalDepth()
	{
	}

	internal void Pose(int frame)
	{
		if (lockPosition && frame < positions.Length)
		{
			transform.position = positions[frame];
		}
		if (lockRotation && frame < rotations.Length)
		{
			transform.rotation = Quaternion.Euler(rotations[frame]);
		}
	}
}

public class FlashSoundEventHandler : MonoBehaviour
{
	public static FlashSoundEventHandler curHandler;

	void Awake()
	{
		curHandler = this;
	}

	public void SoundEventReceived(string name, FlashMovieClip clip)
	{
		print("sound: " + name);
	}

	public void PlaySoundWithDelay(string name, float delay)
	{
		print("sound: " + name + " in " + delay + " s");
	}
}
