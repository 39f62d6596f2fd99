/*
 * Shows the player's energy as a vertical bar sized directly in UI units and shows a radar icon
 * while enemies report the player. Other code changes the static energy and upgrade values, and
 * Update clamps energy and resizes the bar each frame. The bar background and cap are sized from
 * MaxEnergy once, in Start. Radar reports come through the EnemyRadar.OnRadar event and are
 * counted, so the icon pulses until every report has been withdrawn.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUDEnergy : MonoBehaviour 
{
	AudioSource[] audioSource;
	
	RectTransform energyBack, energyFront, ebTop;
	
	Image radar;
	const int BASE_ENERGY = 150;
	
	/// <summary>
	/// Energy is in the same units as the bar's pixel height, so 150 energy draws a bar 150 tall.
	/// </summary>
	public static int energy = BASE_ENERGY, upgradeEnergy;
	
	public static int MaxEnergy
	{
		get{ return BASE_ENERGY + upgradeEnergy; }
	}
	
	byte spotted = 0;
	
	/// <summary>
	/// SetBarSize is called only here, so a later change to upgradeEnergy leaves the background and
	/// cap at their old sizes.
	/// </summary>
	void Start()
	{
		audioSource = GetComponents<AudioSource>();
		
		energyBack = transform.Find("EnergyBack").GetComponent<RectTransform>();
		energyFront = transform.Find("Energy").GetComponent<RectTransform>();
		ebTop = transform.Find("BarTop").GetComponent<RectTransform>();
		
		radar = transform.Find("Spotted").GetComponent<Image>();
		
		SetBarSize();
	}
	
	void OnEnable()
	{
		EnemyRadar.OnRadar += Spotted;
	}
	
	void OnDisable()
	{
		EnemyRadar.OnRadar -= Spotted;
	}
	
	void Update()
	{
		energy = Mathf.Clamp(energy, 0, MaxEnergy);
		energyFront.sizeDelta = new Vector2(energyFront.sizeDelta.x, energy);
	}
	
	void SetBarSize()
	{
		energyBack.sizeDelta = new Vector2(energyBack.sizeDelta.x, MaxEnergy);
		// Places the cap 6 units below the top of the background: with upgradeEnergy 50, the
		// background is 200 tall and the cap sits at 194.
		ebTop.anchoredPosition = new Vector2(ebTop.anchoredPosition.x, BASE_ENERGY - 6f + upgradeEnergy);
	}
	
	/// <summary>
	/// Keeps a count of open reports: only the first report recolours the icon and starts the
	/// pulse, and only the report that brings the count back to zero hides it and stops the pulse.
	/// </summary>
	void Spotted(bool tf, bool playSound = true)
	{
		if (tf)
		{
			if (playSound)
				audioSource[0].Play();
			
			if (spotted == 0)
			{
				radar.color = Color.white;
				StartCoroutine(SpotAnimate());
			}
			
			spotted++;
		}
		else
		{
			if (spotted > 0)
				spotted--;
			
			if (spotted == 0)
			{
				radar.color = Color.clear;
				StopAllCoroutines();
			}
		}
	}
	
	/// <summary>
	/// Fades the icon from opaque to half alpha over 0.5 s, then back over 0.5 s, and restarts
	/// itself, so it loops until Spotted calls StopAllCoroutines.
	/// </summary>
	IEnumerator SpotAnimate()
	{
		float elapsedTime = 0f, sp = 0.5f;	//spot animate sp
		Color32 colorMid = new Color32(255, 255, 255, 128);
		
		while (elapsedTime < sp)
		{
			elapsedTime += Time.deltaTime;
			radar.color = Color.Lerp(Color.white, colorMid, elapsedTime / sp);
			
			yield return null;
		}
		
		elapsedTime = 0f;
		while (elapsedTime < sp)
		{
			elapsedTime += Time.deltaTime;
			radar.color = Color.Lerp(colorMid, Color.white, elapsedTime / sp);
			
			yield return null;
		}
		
		StartCoroutine(SpotAnimate());
	}
}
