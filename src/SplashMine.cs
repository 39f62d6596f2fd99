/*
 * A pooled mine launched along the player's facing when enabled, which blinks near the end of its
 * fuse and, when the fuse runs out or it touches a Player- or Enemy-tagged collider, deactivates
 * itself and activates a pooled explosion set up from explosionSettings. Count tracks how many
 * mines are enabled.
 */
using UnityEngine;

public class SplashMine : MonoBehaviour {
	public static int Count = 0;
	
	public float waitExplode, blinkBefore;
	public float force;
	private float timerExplode;
	private bool blinking = false;
	
	//private
	private Transform player;
	private Rigidbody rb;
	private Flasher flash;
	private AudioSource aS;
	
	//Explosion
	public ExplosionSettings explosionSettings;
	private ObjectPool explosionPool;
	private Transform explosionPoint;
	
	void Awake() {
		rb = GetComponent<Rigidbody>();
		flash = GetComponent<Flasher>();
		aS = GetComponent<AudioSource>();
		player = GameObject.Find("Player").transform;
		explosionPool = GameObject.Find("Pool - Explosions").GetComponent<ObjectPool>();
		explosionPoint = transform.Find("ExplosionPoint");
	}
	
	void OnEnable() {
		Count++;
		// The fuse restarts on each activation from the pool, so with waitExplode 3 a mine enabled
		// at time 10 explodes at 13.
		timerExplode = Time.time + waitExplode;
		rb.velocity = player.forward*force;
	}
	
	void OnDisable() {
		Count--;
		flash.Flash(blinking = false);
		StopAllCoroutines();
	}
	
	void Update() {
		
		//test
		if(Input.GetKeyDown(KeyCode.N)) Explode(explosionPoint.position);
		
		//blink before explode
		if(timerExplode - blinkBefore < Time.time && !blinking) {
			// Blinking starts blinkBefore seconds before the fuse ends, and this flag stops the
			// coroutine restarting every frame until OnDisable clears it.
			blinking = true;
			StartCoroutine(flash.Blink(blinkBefore, 0.06f, ()=> aS.Play()));
		}
		
		//count down
		if(timerExplode < Time.time) Explode(explosionPoint.position);
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player") || other.CompareTag("Enemy"))
			Explode(explosionPoint.position);
	}
	
	void Explode(Vector3 pos) {
		gameObject.SetActive(false);
		Explosion exp = explosionPool.Activate(pos).GetComponent<Explosion>();
		exp.Setup(explosionSettings.size, explosionSettings.speed, explosionSettings.attack, explosionSettings.attackKnockback, explosionSettings.hurtEnemies);
	}
}
