// Stand-in for iTween: moves, scales and shakes a transform over time, then sends "oncomplete" to its target.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween, a component on the object it moves. A new tween of the same type on an
/// object stops the one running there. Time is scaled time.
/// Hash keys: position, scale, amount, time (1), delay, easetype (easeOutExpo), looptype ("none",
/// "loop", "pingPong"), name, oncomplete, oncompleteparams, oncompletetarget (the object itself).
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInCubic,
		easeOutExpo,
		linear,
	}

	string strType;
	string strName;
	Hashtable args;
	float fTime;
	float fDelay;
	float fRun;
	EaseType easeType = EaseType.easeOutExpo;
	string strLoop = "none";
	bool bReverse;
	bool bInit;
	Vector3 vFrom;
	Vector3 vTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Hash("position", position, "time", time), "move", false);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), "scale", false);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", false);
	}

	/// <summary>
	/// Sets the scale to the given one at once and tweens back to the scale it had.
	/// </summary>
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), "scale", true);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale", true);
	}

	/// <summary>
	/// Shakes the world position by up to amount, less and less, and puts it back at the end.
	/// </summary>
	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "shake", false);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time, string name)
	{
		Launch(target, Hash("amount", amount, "time", time, "name", name), "shake", false);
	}

	/// <summary>
	/// Stops the tweens of that name on target where they are, without oncomplete.
	/// </summary>
	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.strName == name) Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable hash, string type, bool bFromGiven)
	{
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry e in hash) lower[e.Key.ToString().ToLowerInvariant()] = e.Value;

		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.strType == type) Destroy(old);
		}

		iTween tween = target.AddComponent<iTween>();
		tween.strType = type;
		tween.args = lower;
		tween.strName = lower["name"] as string;
		tween.fTime = lower.ContainsKey("time") ? Convert.ToSingle(lower["time"]) : 1f;
		tween.fDelay = lower.ContainsKey("delay") ? Convert.ToSingle(lower["delay"]) : 0f;
		if (lower["easetype"] is EaseType) tween.easeType = (EaseType)lower["easetype"];
		if (lower.ContainsKey("looptype")) tween.strLoop = lower["looptype"].ToString();
		if (bFromGiven)
		{
			tween.vFrom = (Vector3)lower["scale"];
			tween.vTo = target.transform.localScale;
			target.transform.localScale = tween.vFrom;
			tween.bInit = true;
		}
	}

	void Update()
	{
		if (fDelay > 0f)
		{
			fDelay -= Time.deltaTime;
			return;
		}
		if (!bInit)
		{
			bInit = true;
			if (strType == "move")
			{
				vFrom = transform.position;
				vTo = (Vector3)args["position"];
			}
			else if (strType == "scale")
			{
				vFrom = transform.localScale;
				vTo = (Vector3)args["scale"];
			}
			else
			{
				vFrom = transform.position;
				vTo = (Vector3)args["amount"];
			}
		}

		fRun += Time.deltaTime;
		float t = fTime > 0f ? fRun / fTime : 1f;
		if (t >= 1f)
		{
			if (strLoop == "loop" || strLoop == "pingPong")
			{
				fRun = fTime > 0f ? fRun % fTime : 0f;
				t = fTime > 0f ? fRun / fTime : 0f;
				if (strLoop == "pingPong") bReverse = !bReverse;
			}
			else
			{
				Apply(1f);
				Destroy(this);
				SendComplete();
				return;
			}
		}
		Apply(bReverse ? 1f - t : t);
	}

	void Apply(float t)
	{
		if (strType == "shake")
		{
			Vector3 shake = new Vector3(UnityEngine.Random.Range(-vTo.x, vTo.x), UnityEngine.Random.Range(-vTo.y, vTo.y), UnityEngine.Random.Range(-vTo.z, vTo.z));
			transform.position = vFrom + shake * (1f - t);
			return;
		}
		float e = Ease(t);
		Vector3 value = vFrom + (vTo - vFrom) * e;
		if (strType == "move") transform.position = value;
		else transform.localScale = value;
	}

	float Ease(float t)
	{
		if (t >= 1f) return 1f;
		if (easeType == EaseType.linear) return t;
		if (easeType == EaseType.easeInCubic) return t * t * t;
		return 1f - Mathf.Pow(2f, -10f * t);
	}

	void SendComplete()
	{
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null) target = gameObject;
		target.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
	}
}
