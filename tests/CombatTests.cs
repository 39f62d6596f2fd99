// Combat through the demo scene: cane, splash mine, damage, HUD, enemies, footsteps and contact.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CombatTests : SceneTest
{
	/// <summary>
	/// Player spots used by Put: InRadar is where the Amistal tests expect the boss to see him and
	/// launch, Away is far enough that the launching stops, as Amistal_LaunchesAlternating asserts.
	/// </summary>
	static readonly Vector3 InRadar = new Vector3(20f, 0f, 13f), Away = new Vector3(-60f, 0f, -60f);

	public CombatTests()
	{
		// xUnit makes a new instance for each test, so every combat test starts 60 frames into the
		// scene.
		Host.Step(60);
	}

	static Player P => Player.player;

	static string State => P.currentState.ToString();

	static Amistal Boss => Object.FindObjectOfType<Amistal>();

	static void Tap(KeyCode key, int after)
	{
		// Holds key for one frame, then lets after frames pass, so the action it starts has played
		// out before the caller checks.
		Frames(1, key);
		Host.Step(after);
	}

	static void Put(Vector3 pos, int after)
	{
		// Sets the transform directly, skipping walking; after is 0 when the caller acts in the
		// same frame.
		Player.trans.position = pos;
		Host.Step(after);
	}

	static void Hit(int damage, int knock)
	{
		P.TakeDamage(damage, Vector3.forward, knock);
	}

	/// <summary>
	/// The tests read sizeDelta.y of these parts as a bar's length in energy units, e.g. 140 for
	/// 140 energy.
	/// </summary>
	static RectTransform Bar(string hud, string part)
	{
		return (RectTransform)GameObject.Find(hud).transform.Find(part);
	}

	static AmistalSpawn Minion()
	{
		// Comes out at Away, out of the player's reach; Minion_Killed relies on the pool handing
		// the same object back.
		return Boss.GetComponent<ObjectPool>().Activate(Away).GetComponent<AmistalSpawn>();
	}

	static float Spin(Transform t)
	{
		// Degrees turned in one frame; callers only compare two samples, so the frame rate doesn't
		// matter.
		Quaternion q = t.rotation;
		Host.Step(1);
		return Quaternion.Angle(q, t.rotation);
	}

	static AmistalSpawn[] Minions()
	{
		return Find<Transform>("Pool - Amistal Spawns").GetComponentsInChildren<AmistalSpawn>();
	}

	class Dummy : MonoBehaviour, IDamageable
	{
		/// <summary>
		/// Each hit is stored as its damage, with " slice" appended when slice is set, so a test
		/// can compare the whole sequence at once.
		/// </summary>
		public List<string> hits = new List<string>();

		public void TakeDamage(int damage, bool slice)
		{
			hits.Add(damage + (slice ? " slice" : ""));
		}
	}

	[Fact]
	public void Cane_ComboOnAmistalHits10_20_30WithSoundSparkAndFace()
	{
		Put(new Vector3(20f, 0f, 16.4f), 0);
		Material mouth = P.GetComponent<FacialExpression>().matMouth;
		AudioSource sound = Find<AudioSource>("Cane");
		int[] hp = new int[3];
		for (int i = 0; i < 3; i++)
		{
			// A tap, 3 frames to land the hit, then 21 more: taps 24 frames apart keep the combo
			// going.
			Tap(KeyCode.Z, 3);
			hp[i] = Boss.hp;
			Assert.True(sound.isPlaying);
			Assert.Equal(i == 1 ? 0.5f : 0.75f, mouth.mainTextureOffset.y);
			Host.Step(21);
		}
		// Worked: 60 - 10 = 50, 50 - 20 = 30, 30 - 30 = 0, the same 10/20/30 combo the Dummy test
		// records.
		Assert.Equal(new[] { 50, 30, 0 }, hp);
		Assert.NotEmpty(Find<Transform>("Pool - Sparks").GetComponentsInChildren<Particle>());
	}

	// Two colliders on one enemy, both in the cane's reach; the fourth tap comes after the third swing's combo wait.
	[Fact]
	public void Cane_HitsEachEnemyOncePerSwing_ThirdSlices_NoFourthStanding()
	{
		GameObject go = new GameObject("Dummy");
		go.transform.position = new Vector3(0f, 2f, 1.3f);
		// Both colliders are triggers on one object, so a swing that reaches both must still count
		// one hit.
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<SphereCollider>().isTrigger = true;
		Dummy d = go.AddComponent<Dummy>();
		foreach (int wait in new[] { 24, 24, 39, 30 })
		{
			Tap(KeyCode.Z, wait);
		}
		Assert.Equal(new[] { "10", "20", "30 slice" }, d.hits);
	}

	// Taps 25 frames apart: standing, the second would start swing 2.
	[Fact]
	public void Cane_WalkingOrAirborneSwingsOnce()
	{
		PlayerCane cane = Find<PlayerCane>("Cane");
		foreach (KeyCode held in new[] { KeyCode.W, KeyCode.Space })
		{
			int most = 0;
			Host.Hold(held);
			// Z is released at the top of each frame and held again only at i 1 and 26, so each
			// press lasts one frame.
			for (int i = 0; i < 45; i++)
			{
				Host.Step(1);
				Host.Release(KeyCode.Z);
				if (i == 1 || i == 26)
				{
					Host.Hold(KeyCode.Z);
				}
				// Peak of the cane's attack value; 10 means only the first swing's damage ever
				// came up.
				most = Mathf.Max(most, cane.attack);
			}
			Host.Release();
			Assert.Equal(10, most);
			// Lets the swing and the jump end before the next held key.
			Host.Step(90);
		}
	}

	[Fact]
	public void SplashMine_ThrownForAmmoBlinksThenExplodesHurting()
	{
		Tap(KeyCode.X, 20);
		SplashMine mine = Object.FindObjectOfType<SplashMine>();
		Assert.Equal(1, SplashMine.Count);
		// One throw costs 12.5: 300 - 12.5 = 287.5, matching the refusal test where four mines
		// take 300 down to 250.
		Assert.Equal(287.5f, HUDWeapon.energy[0]);
		Host.Step(110);
		bool blinked = false;
		for (int i = 0; i < 30; i++)
		{
			Host.Step(1);
			// Sampled every frame, since a blink can be on for only some of them.
			blinked |= mine.GetComponent<Flasher>().Flashing;
		}
		Assert.True(blinked);
		Assert.True(mine.transform.position.z > 4f);
		// Still unhurt before the blast; the 130 after it is one 20-point hit.
		Assert.Equal(150, HUDEnergy.energy);
		Host.Step(60);
		Assert.False(mine.gameObject.activeSelf);
		Assert.Equal(0, SplashMine.Count);
		Assert.Equal(130, HUDEnergy.energy);
	}

	[Fact]
	public void SplashMine_RefusedWithoutAmmoOrWithFourOut()
	{
		// With no ammo the throw is refused and nothing is counted.
		HUDWeapon.energy[0] = 0f;
		Tap(KeyCode.X, 20);
		Assert.Equal(0, SplashMine.Count);
		HUDWeapon.energy[0] = 300f;
		for (int i = 0; i < 5; i++)
		{
			Tap(KeyCode.X, 20);
		}
		// The fifth throw is refused at four out and costs nothing: 300 - 4 × 12.5 = 250.
		Assert.Equal(4, SplashMine.Count);
		Assert.Equal(250f, HUDWeapon.energy[0]);
	}

	[Fact]
	public void SplashMine_TouchingPlayerExplodesAtOnce()
	{
		Tap(KeyCode.X, 50);
		Frames(8, KeyCode.W);
		// Only 88 frames in all, well short of the 110 + 30 + 60 the first mine needed to go off,
		// so the blast came from touching.
		Host.Step(30);
		Assert.Equal(0, SplashMine.Count);
		Assert.Equal(130, HUDEnergy.energy);
	}

	// Walks into the Amistal's touch trigger and keeps W held through the stun.
	[Fact]
	public void Damage_TouchingAmistalHurtsAndStuns()
	{
		Put(new Vector3(20f, 0f, 14f), 0);
		Host.Hold(KeyCode.W);
		Host.Step(10);
		// One touch costs 10: 150 - 10 = 140.
		Assert.Equal(140, HUDEnergy.energy);
		Assert.Equal("Hurt", State);
		Assert.False(P.invincible);
		float z = Player.trans.position.z;
		Host.Step(40);
		Assert.Equal("Hurt", State);
		// W is still held, yet z doesn't grow: the stun blocks walking.
		Assert.True(Player.trans.position.z <= z);
		Host.Step(20);
		// 70 frames after the touch, the held W walks him again.
		Assert.Equal("Walk", State);
	}

	[Fact]
	public void Damage_AboveOneNeverKills_AtOneDiesAndGameOverLoadsAfterFade()
	{
		HUDEnergy.energy = 2;
		Hit(2, 0);
		// 2 damage at 2 energy leaves 1 rather than 0.
		Assert.Equal(1, HUDEnergy.energy);
		Assert.True(P.invincible);
		Host.Step(240);
		Assert.False(P.invincible);
		Hit(1, 0);
		Host.Step(120);
		Assert.Equal(0, HUDEnergy.energy);
		// Dead after 120 frames, but the game-over scene only loads once the fade has run, 150
		// frames later.
		Assert.Equal("demoRuins", SceneManager.GetActiveScene().name);
		Host.Step(150);
		Assert.Equal("sceneGameOver", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Damage_KnockInAirOrPastLimit_InvincibleFlashingUntilRecovered()
	{
		Hit(10, 1);
		Assert.Equal("Hurt", State);
		Assert.False(P.invincible);
		Host.Step(70);
		Hit(10, 2);
		Assert.True(P.invincible);
		Hit(10, 0);
		// 150 - 10 - 10 = 130: the third hit, taken while invincible, did nothing.
		Assert.Equal(130, HUDEnergy.energy);
		bool flashed = false;
		// Up to 300 frames, stopping once invincibility ends; a frame with the renderer off counts
		// as flashing.
		for (int i = 0; i < 300 && P.invincible; i++)
		{
			Host.Step(1);
			flashed |= !P.rend[0].enabled;
		}
		Assert.True(flashed);
		Assert.False(P.invincible);
		Assert.True(P.rend[0].enabled);
		Assert.Equal("Idle", State);
		// Five frames after a jump he is airborne, where a knock-0 hit also makes him invincible.
		Tap(KeyCode.Space, 5);
		Hit(10, 0);
		Assert.True(P.invincible);
	}

	[Fact]
	public void Hud_BarsFollowEnergyAndAmmo_RadarPulsesWhenSpotted()
	{
		// A throw first, so the ammo bar shows 287.5 rather than a full bar.
		Tap(KeyCode.X, 20);
		Put(new Vector3(20f, 0f, 16.9f), 2);
		Assert.Equal(140f, Bar("HUDEnergy", "Energy").sizeDelta.y);
		Assert.Equal(287.5f, Bar("HUDWeapon", "Energy").sizeDelta.y);
		Assert.True(Find<AudioSource>("HUDEnergy").isPlaying);
		// Partly see-through, as a pulsing radar is between its peaks.
		Assert.InRange(Find<Image>("Spotted").color.a, 0.5f, 0.99f);
	}

	// A second Amistal whose radar overlaps the first one's.
	[Fact]
	public void HudRadar_ClearsOnlyWhenNoEnemySeesPlayer()
	{
		Image radar = Find<Image>("Spotted");
		Object.Instantiate(Boss.gameObject).transform.position = new Vector3(30f, 0f, 20f);
		Put(new Vector3(25f, 0f, 12.5f), 2);
		// Moving between these two spots, some Amistal keeps seeing him, so the radar must stay
		// lit.
		Put(new Vector3(15f, 0f, 12.5f), 2);
		Assert.NotEqual(Color.clear, radar.color);
		Put(Vector3.zero, 2);
		Assert.Equal(Color.clear, radar.color);
		Put(InRadar, 2);
		// 60 is the boss's full hp, as the cane combo shows; a dead Amistal must stop lighting the
		// radar.
		Boss.TakeDamage(60, false);
		Host.Step(130);
		Assert.Equal(Color.clear, radar.color);
	}

	[Fact]
	public void HudBars_ClampAndFollowUpgrades()
	{
		HUDEnergy.energy = -20;
		// Out of range on both sides: -20 shows as 0 and 400 as 300.
		HUDWeapon.energy[0] = 400f;
		Host.Step(1);
		Assert.Equal(0f, Bar("HUDEnergy", "Energy").sizeDelta.y);
		Assert.Equal(300f, Bar("HUDWeapon", "Energy").sizeDelta.y);
		HUDEnergy.upgradeEnergy = 50;
		HUDEnergy.energy = 999;
		SceneManager.LoadScene("demoRuins");
		Host.Step(2);
		// The reload sets energy to 150 + 50 = 200, not the 999 set before it.
		Assert.Equal(200, HUDEnergy.energy);
		Assert.Equal(200f, Bar("HUDEnergy", "EnergyBack").sizeDelta.y);
		// 194 is 6 below the 200-long back bar.
		Assert.Equal(194f, Bar("HUDEnergy", "BarTop").anchoredPosition.y);
	}

	[Fact]
	public void Enemies_AmistalLaunchesMinionThatGlidesThenChases_DiesSpinningFaster()
	{
		Amistal a = Boss;
		Transform model = a.transform.Find("Model");
		float slow = Spin(model);
		Assert.True(slow > 1f);
		Put(InRadar, 30);
		AmistalSpawn m = Minions()[0];
		// Launched from beside the boss at (22, 2, 20), within 0.3.
		Assert.InRange(Vector3.Distance(m.transform.position, new Vector3(22f, 2f, 20f)), 0f, 0.3f);
		Host.Step(120);
		Assert.False(m.gameObject.activeSelf);
		// Gone after 120 frames without having touched him.
		Assert.Equal(150, HUDEnergy.energy);
		a.TakeDamage(60, false);
		Assert.True(Spin(model) > 3f * slow);
		Host.Step(120);
		Assert.False(a.gameObject.activeSelf);
	}

	[Fact]
	public void Enemies_AmistalKilledThenPlayerLeaves_StillGoes()
	{
		Amistal a = Boss;
		Put(InRadar, 2);
		a.TakeDamage(60, false);
		Put(Away, 130);
		Assert.False(a.gameObject.activeSelf);
	}

	[Fact]
	public void Amistal_LaunchesAlternatingWhileSpotted_StopsWhenPlayerLeaves()
	{
		Put(InRadar, 30);
		// First launch to x above 20, the second, 60 frames later, to x below it.
		Assert.True(Minions()[0].transform.position.x > 20f);
		Host.Step(60);
		Assert.True(Minions()[1].transform.position.x < 20f);
		Put(Away, 120);
		// Away, no third minion is launched.
		Assert.Equal(2, Minions().Length);
	}

	[Fact]
	public void Minion_KilledReturnsToPoolAndComesOutWhole()
	{
		AmistalSpawn m = Minion();
		m.TakeDamage(4, false);
		// 4 + 6 = 10, the minion's full hp.
		m.TakeDamage(6, false);
		Assert.False(m.gameObject.activeSelf);
		Assert.Same(m, Minion());
		Assert.Equal(10, m.hp);
		Assert.False(m.GetComponent<Flasher>().Flashing);
		m.TakeDamage(10, false);
		// One 10-point hit kills it again, so the pool handed it back at full hp.
		Assert.False(m.gameObject.activeSelf);
	}

	// Slow and wide: the stunned player slides out of it and it grows over him again.
	[Fact]
	public void Explosion_HurtsPlayerOnce()
	{
		Find<ObjectPool>("Pool - Explosions").Activate(new Vector3(0f, 0.5f, 4f)).GetComponent<Explosion>().Setup(30f, 2f, 20, 1, true);
		Host.Step(150);
		// 150 - 20 = 130: a single hit in 150 frames.
		Assert.Equal(130, HUDEnergy.energy);
	}

	[Fact]
	public void Footsteps_SilentAfterLoad_PlayOnLanding()
	{
		SceneManager.LoadScene("demoRuins");
		Host.Step(3);
		AudioSource foot = Find<AudioSource>("FootL");
		// No footstep plays right after a load.
		Assert.False(foot.isPlaying);
		Host.Step(60);
		Frames(10, KeyCode.Space);
		bool stepped = false;
		for (int i = 0; i < 60; i++)
		{
			Host.Step(1);
			stepped |= foot.isPlaying;
		}
		// Holding Space 10 frames jumps; a footstep must sound within 60 frames of landing.
		Assert.True(stepped);
	}

	// To the back wall at x 4, clear of door A.
	[Fact]
	public void Contact_HeadInWallOnSwingPushesBackAndClanks()
	{
		Frames(9, KeyCode.D);
		Frames(30, KeyCode.S);
		Host.Step(2);
		float z = Player.trans.position.z;
		Tap(KeyCode.Z, 5);
		// The swing moves him more than 0.3 away from the wall.
		Assert.True(Player.trans.position.z > z + 0.3f);
		Assert.True(Find<AudioSource>("Cane").isPlaying);
		Assert.NotNull(GameObject.Find("Clank"));
	}

	// Invincible, so the touch trigger's hurt doesn't move him too.
	[Fact]
	public void Contact_PushOffZoneShovesPlayerBack()
	{
		P.invincible = true;
		Put(new Vector3(20f, 0f, 17.7f), 10);
		// More than 1 unit back from 17.7 in 10 frames.
		Assert.True(Player.trans.position.z < 16.7f);
		Assert.Equal(150, HUDEnergy.energy);
	}
}
