/*
 * Fires a splash mine: plays the first sound clip, activates a pooled mine at the PointSplashMine
 * child, then subtracts the first weapon slot's energy use from HUDWeapon.
 */
using UnityEngine;

public class SpecialWeapons : MonoBehaviour {
	private AudioSource[] audioSource;
	public AudioClip[] sfx;
	public int[] energyCosts;
	private ObjectPool splashMines;
	private Transform createSM;
	
	void Awake() {
		audioSource = GetComponents<AudioSource>();
		createSM = transform.Find("PointSplashMine");
		splashMines = GameObject.Find("Pool - Splash Mines").GetComponent<ObjectPool>();
	}
	
	public void SplashMine() {
		audioSource[0].clip = sfx[0];
		audioSource[0].Play();
		splashMines.Activate(createSM.position);
		HUDWeapon.energy[0] -= HUDWeapon.energyUse[0];
	}
}
