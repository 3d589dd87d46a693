// Stand-in for iTween, the third-party tween plug-in: a small real replacement of MoveTo, ScaleTo, RotateTo and
// Hash. Each call adds an iTween component that waits its delay, eases to the target over its time, then goes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private string kind;
	private Vector3 from;
	private Vector3 target;
	private float time;
	private float delay;
	private float elapsed;
	private bool running;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Add(target, "position", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Add(target, "scale", args);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Add(target, "rotation", args);
	}

	private static void Add(GameObject go, string kind, Hashtable args)
	{
		iTween tween = go.AddComponent<iTween>();
		tween.kind = kind;
		tween.target = (Vector3)args[kind];
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
	}

	private Vector3 Value
	{
		get { return kind == "position" ? transform.position : kind == "scale" ? transform.localScale : transform.rotation.eulerAngles; }
		set
		{
			if (kind == "position") transform.position = value;
			else if (kind == "scale") transform.localScale = value;
			else transform.rotation = Quaternion.Euler(value);
		}
	}

	void Update()
	{
		if (delay > 0.001f)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!running)
		{
			// A tween that starts takes over from one of the same kind still running on the object.
			foreach (iTween other in gameObject.GetComponentsInChildren<iTween>(true))
			{
				if (other.gameObject == gameObject && other.running && other.kind == kind)
				{
					Destroy(other);
				}
			}
			running = true;
			from = Value;
			if (kind == "rotation")
			{
				// Turns the short way round.
				from = target - new Vector3(Turn(target.x - from.x), Turn(target.y - from.y), Turn(target.z - from.z));
			}
		}
		elapsed += Time.deltaTime;
		float k = Mathf.Min(1, elapsed / time);
		Value = from + (target - from) * (k * k * (3 - 2 * k));
		if (k >= 1)
		{
			Destroy(this);
		}
	}

	private static float Turn(float degrees)
	{
		return ((degrees % 360) + 540) % 360 - 180;
	}
}
