using UnityEngine;
using System.Collections.Generic;

public class PlayerCane : MonoBehaviour {

	public AudioClip[] sfxHit;
	public int attack;
	public List<int> hits;
	
	//private
	AudioSource audioSource;
	ObjectPool particlePool;
	
	void Awake() {
		audioSource = GetComponent<AudioSource>();
		particlePool = GetComponent<ObjectPool>();
	}
	
	void OnTriggerEnter(Collider other) {
		IDamageable idmg = other.gameObject.GetComponent<IDamageable>();			//enemy script that has an attackable health value .TakeDamage()
		int ID = other.gameObject.GetInstanceID();									//unique id of the hit object
		Vector3 closePoint = other.ClosestPointOnBounds(transform.position);
		// hits holds the instance IDs for the current swing. It is cleared when the collider turns
		// off, so each object is hit at most once per swing.
		if (idmg != null && !hits.Contains(ID)) {									//If the enemy hasn't already been attacked in a close slice
			hits.Add(ID);															//add this enemy INSTANCE ID to the local slices list
			// attack is swing * 10, so 30 means the third swing.
			idmg.TakeDamage(attack, attack == 30);									//attack with attack amount and true for cane sword slice
			
			audioSource.Play();
			
			//Particle
			Particle p = particlePool.Activate(closePoint).GetComponent<Particle>();
			if(p!= null) p.Setup(1, Vector3.zero);
		}
		
		// The ID list is shared with damage, so an object that took damage does not also clank.
		if (TerrainType.Cache.ContainsKey(other) && !hits.Contains(ID)) {			//obj has TerrainType script
			hits.Add(ID);
			// Only contacts above the player's position clank, so the floor does not.
			if(closePoint.y > Player.trans.position.y) {							//only if colliding with > player Y height
				if (TerrainType.Cache[other].myWall == TerrainType.Surface.SameAsSurface)
					audioSource.PlayOneShot(sfxHit[(int)TerrainType.Cache[other].myType]);		//sfxHit based off surface type
				else
					audioSource.PlayOneShot(sfxHit[(int)TerrainType.Cache[other].myWall]);		//sfxHit based off surface type
				
				//Particle
				Particle p = particlePool.Activate(closePoint).GetComponent<Particle>();
				if(p!= null) p.Setup(0, Player.trans.position + Vector3.up * 4f);
			}
		}
	}
}
