/*
 * Each physics step this trigger overlaps a collider in TerrainType.Cache, it calls BackOff(true)
 * on the player.
 */
using UnityEngine;

public class PlayerHead : MonoBehaviour { //stick script

	Player p;
	
	void Awake() {
		p = GameObject.Find("Player").GetComponent<Player>();	//gameobject reference
	}
	
	void OnTriggerStay(Collider other) {
		if(TerrainType.Cache.ContainsKey(other)) {
			p.BackOff(true);
		}
	}
}
