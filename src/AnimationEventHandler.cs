/*
 * Rebroadcasts the animation hit event globally, passing the parent GameObject.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour {

	public void OnHitPoint() {
		Messenger<GameObject>.Broadcast("OnHitPoint", transform.parent.gameObject);
	}
}
