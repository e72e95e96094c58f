// Stand-in for the iTween animation library: Hash and MoveBy, moving an object by x/y/z over time
// seconds after a delay, with loopType pingPong going back and forth until the object is destroyed
// or Stop ends the object's tweens.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveBy(GameObject target, Hashtable args) {
		Vector3 by = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
		bool pingPong = "pingPong".Equals(args["loopType"]);
		iTween tween = target.AddComponent<iTween>();
		tween.StartCoroutine(tween.move(by, Number(args, "time"), Number(args, "delay"), pingPong));
	}

	public static void Stop(GameObject target) {
		foreach (iTween tween in target.components.OfType<iTween>()) Destroy(tween);
	}

	static float Number(Hashtable args, string key) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;
	}

	IEnumerator move(Vector3 by, float time, float delay, bool pingPong) {
		if (delay > 0) yield return new WaitForSeconds(delay);
		float began = Time.time;
		float done = 0;
		while (true) {
			float t = time > 0 ? (Time.time - began) / time : 1;
			float now = pingPong ? Mathf.PingPong(t, 1) : Math.Min(t, 1);
			transform.position = transform.position + by * (now - done);
			done = now;
			if (!pingPong && t >= 1) break;
			yield return null;
		}
		Destroy(this);
	}
}
