/*
 * Covers scripts outside the level logic, on objects made by hand after Host.Reset or on the built
 * level: the menu music that outlives level loads and keeps one copy, the Escape key sending a
 * message, the ad manager singleton and its defaults, the weather particle cycle, and the water
 * material's texture animation and material choice.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MiscTests
{
	/// <summary>
	/// A music object with a clip, whose MainMenuMusic stops playing once level levelToDisable
	/// loads.
	/// </summary>
	static GameObject Music(int levelToDisable)
	{
		GameObject go = LevelScene.Make("Music", null, Vector3.zero);
		go.AddComponent<AudioSource>().clip = new AudioClip();
		go.AddComponent<MainMenuMusic>().levelToDisable = levelToDisable;
		go.SetActive(true);
		return go;
	}

	[Fact]
	public void MenuMusic()
	{
		Host.Reset();
		PlayerPrefs.SetFloat("musicLevel", 0.5f);
		AudioSource music = Music(2).GetComponent<AudioSource>();
		Host.Step();
		Assert.True(music.isPlaying);
		// Volume is 0.9 times musicLevel: 0.45 at 0.5, and 0.9 after musicLevel becomes 1 and a
		// level loads.
		Assert.Equal(0.45f, music.volume, 3);
		PlayerPrefs.SetFloat("musicLevel", 1f);
		Host.LoadLevel(1, "Menu2");
		GameObject second = Music(2);
		// The second music object destroys itself, leaving the first one playing, and nothing logs
		// an error.
		Assert.DoesNotContain("ERROR", LevelTests.Log(Host.Step));
		Assert.True(second == null);
		Assert.Single(Object.FindObjectsOfType<MainMenuMusic>());
		Assert.True(music.isPlaying);
		Assert.Equal(0.9f, music.volume, 3);
		// Loading level 2, the levelToDisable, stops the surviving music.
		Host.LoadLevel(2, "Level1");
		Host.Step();
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void BackKey()
	{
		LevelScene scene = LevelScene.Build(1);
		scene.EndLevel.gameObject.AddComponent<OnEscape>().message = "openStore";
		Host.Run(0.1f);
		Assert.False(scene.EndLevel.store.activeSelf);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(scene.EndLevel.store.activeSelf);
	}

	[Fact]
	public void Ads()
	{
		Host.Reset();
		GameObject go = LevelScene.Make("Ads", null, Vector3.zero);
		ADCAdManager placed = go.AddComponent<ADCAdManager>();
		// A placed manager becomes Instance and sets AdColony.Version; after a reset, Instance
		// creates its own object named ADCAdManager with version 1.1 and placeholder app and zone
		// ids.
		placed.version = "2.0";
		go.SetActive(true);
		Assert.Equal("2.0", AdColony.Version);
		Assert.Same(placed, ADCAdManager.Instance);
		Host.Reset();
		ADCAdManager made = ADCAdManager.Instance;
		Assert.NotNull(GameObject.Find("ADCAdManager"));
		Assert.Same(made, ADCAdManager.Instance);
		Assert.Equal("1.1", AdColony.Version);
		Assert.Equal("YOUR_ADCOLONY_APP_ID", AdColony.AppId);
		Assert.Equal(new[] { "YOUR_ADCOLONY_ZONE_ID" }, AdColony.ZoneIds);
	}

	[Fact]
	public void Weather()
	{
		Host.Reset();
		GameObject go = LevelScene.Make("Rain", null, Vector3.zero);
		ParticleSystem rain = go.AddComponent<ParticleSystem>(), snow = go.AddComponent<ParticleSystem>();
		rain.emissionRate = 40;
		ParticlePeriods periods = go.AddComponent<ParticlePeriods>();
		periods.WeatherParticles = new List<ParticleSystem> { rain, snow };
		// All four phases last 1 s, so a cycle takes 4 s; sampling starts 0.5 s in so each check
		// lands mid-phase, and snow follows rain's rate.
		periods.periodUpToMax = periods.periodMax = periods.periodDownToMin = periods.periodMin = 1;
		go.SetActive(true);
		// Rising half way, at the peak, falling half way, off; then the cycle again.
		float[] expected = { 20, 40, 20, 0, 20, 40, 20 };
		Host.Run(0.5f);
		foreach (float e in expected)
		{
			Assert.Equal(e, rain.emissionRate, 1f);
			Assert.Equal(rain.emissionRate, snow.emissionRate);
			Host.Run(1);
		}
	}

	[Fact]
	public void Water()
	{
		Host.Reset();
		GameObject go = LevelScene.Make("Water", null, Vector3.zero);
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		SmartWaterBrain water = go.AddComponent<SmartWaterBrain>();
		water.mycam = LevelScene.Make("Cam", null, Vector3.zero).AddComponent<Camera>();
		water.mysun = LevelScene.Make("Sun", null, Vector3.zero).AddComponent<Light>();
		// Sixteen caustic frames and four surface frames; _MainTex1 takes the frame after
		// _MainTex.
		water.caustics = new Texture[16];
		water.mainwater = new Texture[4];
		for (int i = 0; i < 16; i++)
			water.caustics[i] = new Texture2D();
		for (int i = 0; i < 4; i++)
			water.mainwater[i] = new Texture2D();
		water.foamstrenght = 0.4f;
		water.sunspread = 0.3f;
		go.SetActive(true);
		// The underwater flag is static, so finally clears it even when an assertion fails,
		// keeping it out of other tests.
		try
		{
			// The last frame's LateUpdate runs at Time.time 2.34: caustic 23 % 16 = 7, surface 1.
			Host.Run(2.36f);
			Material mat = renderer.sharedMaterial;
			Assert.Equal("SmartWaterPlaneBasic2g", mat.name);
			Assert.Same(water.caustics[7], mat.GetTexture("_Caustics"));
			Assert.Same(water.mainwater[1], mat.GetTexture("_MainTex"));
			Assert.Same(water.mainwater[2], mat.GetTexture("_MainTex1"));
			// A foamstrenght of 0.4 reaches the material as 2, a sunspread of 0.3 unchanged.
			Assert.Equal(2f, mat.GetFloat("_FoamStrenght"), 4);
			Assert.Equal(0.3f, mat.GetFloat("_SunSpread"), 4);
			// the last water type has a material in each list too
			water.watertype = 16;
			SmartWaterBrain.statusunderwater = true;
			Host.Step();
			Assert.Equal("SmartwaterUnderGL2", renderer.sharedMaterial.name);
			water.watertype = 16;
			SmartWaterBrain.statusunderwater = false;
			Host.Step();
			Assert.Equal("SmartWaterPlanePro7", renderer.sharedMaterial.name);
		}
		finally { SmartWaterBrain.statusunderwater = false; }
	}
}
