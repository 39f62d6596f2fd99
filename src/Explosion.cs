using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Explosion : MonoBehaviour {
	private int attack, attackKnockback;
	private bool hurtEnemies;
	// Instance IDs already hurt by this blast, so each object is hurt once.
	private List<int> hits = new List<int>();
	
	public void Setup(float size, float speed, int attack, int attackKnockback, bool hurtEnemies) {
		this.attack = attack;
		this.attackKnockback = attackKnockback;
		this.hurtEnemies = hurtEnemies;
		hits.Clear();
		StartCoroutine(Grow(size, speed));
	}
	
	IEnumerator Grow(float size, float speed) {
		// Grows from nothing to size over speed seconds, then goes back to its pool.
		float t = 0;
		while(t < speed) {
			t += Time.deltaTime;
			transform.localScale = Vector3.one * Mathf.Lerp(0, size, t / speed);
			yield return null;
		}
		gameObject.SetActive(false);
	}
	
	void OnTriggerEnter(Collider other) {
		int ID = other.gameObject.GetInstanceID();
		if(hits.Contains(ID)) return;
		hits.Add(ID);
		
		IDamageable idmg = other.gameObject.GetComponent<IDamageable>();
		if(other.GetComponent<Player>() != null)
			Player.player.TakeDamage(attack, transform.position - Player.trans.position, attackKnockback);	//knocked away from the blast
		else if(hurtEnemies && idmg != null)
			idmg.TakeDamage(attack, false);
	}
}

[System.Serializable]
public class ExplosionSettings {
	public float size, speed;
	public int attack, attackKnockback;
	public bool hurtEnemies;
}
