/*
 * Keeps a separate energy pool for each weapon in static arrays and draws the selected weapon's
 * pool as a bar. Update clamps only the selected weapon's energy to 0–300 and sets the bar height
 * from it. ChangeWeapon switches the index and the icon, and shows the first bar object for
 * weapons flagged infinite and all the other bar objects otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDWeapon : MonoBehaviour 
{
	public GameObject[] bars;
	public Sprite[] icons;
	
	public static bool[] WeaponInfinites = { false, true };
	
	public static int Weapon;
	
	RectTransform energyFront;
	Image icon;
	
	public static float[] energy = { BASE_ENERGY, BASE_ENERGY }, energyUse = { 12.5f, 30f };
	public const float BASE_ENERGY = 300f;
	
	public static float MaxEnergy
	{
		get{ return BASE_ENERGY; }
	}
	
	void Start()
	{
		energyFront = transform.Find("Energy").GetComponent<RectTransform>();
		icon = transform.Find("BaseIcon").GetComponent<Image>();
	}
	
	void Update()
	{
		energy[Weapon] = Mathf.Clamp(energy[Weapon], 0f, MaxEnergy);
		energyFront.sizeDelta = new Vector2(energyFront.sizeDelta.x, energy[Weapon]);
	}
	
	void ChangeWeapon(int id)
	{
		// Clamping to the energy array's bounds keeps Weapon a valid index for energy, icons and
		// WeaponInfinites, so id 5 selects weapon 1.
		Weapon = Mathf.Clamp(id, 0, energy.Length - 1);
		
		icon.sprite = icons[Weapon];
		
		for (int a = 0; a < bars.Length; a++)
		{
			if (a == 0)
			{
				bars[a].SetActive(WeaponInfinites[Weapon]);
			}
			else
			{
				bars[a].SetActive(!WeaponInfinites[Weapon]);
			}
		}
	}
}
