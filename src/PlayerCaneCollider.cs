using UnityEngine;
using System.Collections;

public class PlayerCaneCollider : MonoBehaviour {
	//input
	AudioSource[] audioSource;
	public AudioClip[] sfxCaneSwing;
	//references
	public CapsuleCollider caneCollider;
	public PlayerCane playerCane;
	public GameObject[] caneSwingPar;
	public FacialExpression face;
	//wait
	public WaitForSeconds csWait = new WaitForSeconds(0.1f);
	//private
	private int[] attackOffsetMouth = new int[]{2,1,2};
	private int[] attackOffsetEyes = new int[]{1,0,1};
	
	void Awake() {
		audioSource = GetComponents<AudioSource>();
	}
	
	//turn on/off collider for attack Invoke()
	public void ColliderCtrl(int swing) {
		// swing 0 turns the cane off. Values 1..3 pick a swing, giving attack 10, 20 or 30. Every
		// per-swing array needs three entries.
		playerCane.attack = swing*10;
		if(swing==0) {														//if off
			caneCollider.enabled = false;									//collider reference parameter
			caneSwingPar[0].SetActive(false);								//caneSwingPar = cane swing parent
			caneSwingPar[1].SetActive(false);								//caneSwingPar = cane swing parent
			caneSwingPar[2].SetActive(false);								//caneSwingPar = cane swing parent
			face.OffsetMouth(0);
			face.OffsetEyes(0);
			playerCane.hits.Clear();										//wipe hits for new slice attacks
		} else {
			caneCollider.enabled = true;
			// The swing trail appears 0.1 s after the collider turns on.
			StartCoroutine(CaneSwing(swing-1));								//CaneSwing coroutine to enable gameobject forward
			audioSource[0].clip = sfxCaneSwing[swing-1];
			audioSource[0].Play();
			audioSource[1].Play();
			face.OffsetMouth(attackOffsetMouth[swing-1]);
			face.OffsetEyes(attackOffsetEyes[swing-1]);
		}
	}
	IEnumerator CaneSwing(int index) {
		yield return csWait;
		caneSwingPar[index].SetActive(true);
	}
	public void StopAll() {
		// Pending trail coroutines are stopped first, so none re-enables a trail after
		// ColliderCtrl(0) hides it.
		StopAllCoroutines();
		ColliderCtrl(0);
		audioSource[0].Stop();
		audioSource[1].Stop();
	}
}
