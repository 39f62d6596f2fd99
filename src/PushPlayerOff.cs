using UnityEngine;

public class PushPlayerOff : MonoBehaviour {
	Player p;
	CapsuleCollider cc;
	float rad;			// characters original collider radius set on awake()
	
	void Awake() {
		cc = GetComponent<CapsuleCollider>();
		rad = cc.radius; 									// character original radius of collider
		p = GameObject.Find("Player").GetComponent<Player>();	// player script gameobject reference
	}
	
	void OnTriggerStay (Collider c) {			
		if(c.CompareTag("Player")) {
			// Grows from the stored radius rather than the current one, so repeated stays never
			// add up. The radius is restored on exit.
			cc.radius = rad + 1f;							// boost up radius overlap for other trigger colliders to activate
			p.BackOff(false);
		}
	}
	
	void OnTriggerExit (Collider c) {	
		if(c.CompareTag("Player")) {
			cc.radius = rad;								// reset radius
		}
	}
}
