using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On each carrot and tomato piece of the soup mini-game. The piece keeps the other pieces it
/// touches, as the physics reports the contacts. While awake, a piece that touches none is apart
/// ("pisah") and counts one in Soup.countPisah; it takes its count back when it touches again or
/// is frozen.
/// </summary>
public class Soup_collid : MonoBehaviour {

	protected Soup soup;
	protected List<Soup_collid> touching = new List<Soup_collid>();
	protected bool awake;
	protected bool counted;
	protected float sinkDepth = 20f;
	protected float sinkTime = 2f;

	/// <summary>
	/// Stops the piece: kinematic, no gravity, asleep, and out of the count.
	/// </summary>
	public void RigidBodyFreeze() {
		Rigidbody body = GetComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		body.Sleep();
		awake = false;
		SetCounted(false);
	}

	/// <summary>
	/// Wakes the piece after Soup has made it dynamic; from now on it counts.
	/// </summary>
	public void RigidBodyWake() {
		GetComponent<Rigidbody>().WakeUp();
		awake = true;
	}

	public void UpdateCountPisah() {
		SetCounted(awake && touching.Count == 0);
	}

	/// <summary>
	/// The piece sinks into the soup.
	/// </summary>
	public void Tenggelam() {
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, transform.localPosition + new Vector3(0, -sinkDepth, 0), EZAnimation.linear, sinkTime, 0, null, null);
	}

	void OnCollisionEnter(Collision collision) {
		Soup_collid other = collision.gameObject.GetComponent<Soup_collid>();
		if (other != null && !touching.Contains(other)) {
			touching.Add(other);
			UpdateCountPisah();
		}
	}

	void OnCollisionExit(Collision collision) {
		Soup_collid other = collision.gameObject.GetComponent<Soup_collid>();
		if (other != null && touching.Remove(other))
			UpdateCountPisah();
	}

	protected void SetCounted(bool apart) {
		if (apart == counted)
			return;
		counted = apart;
		if (soup == null)
			soup = GameObject.Find("Controller").GetComponent<Soup>();
		soup.countPisah += apart ? 1 : -1;
	}
}
