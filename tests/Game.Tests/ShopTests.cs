/*
 * Exercises the gun shop (PlayerSkills) end to end. Each test builds level 1 through Level, which
 * swaps the scene's shop for one made from the default gun plus the test's skills, then seeds
 * PlayerPrefs and runs the host so the shop and player start. Skills are selected through Click on
 * their buttons and bought through addLevelSubSkill. Results are read from PlayerPrefs, the
 * player's fields and UI labels. Each test gets a fresh temporary persistentDataPath. This keeps
 * the start-of-level snapshot that ReturnSkills restores separate between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using T = PlayerScript.TUREL_TYPE;
using K = EPlayerSkills;

public class ShopTests
{
	/// <summary>
	/// Kept by Level so tests can reach the end-level store and the turret.
	/// </summary>
	LevelScene scene;
	/// <summary>
	/// The per-test data directory, where the start-of-level snapshot file is written.
	/// </summary>
	string dir;

	/// <summary>
	/// Only the name, id, kind, damage and turret type vary; GunSkill always gets 150 and 0.25 for
	/// the rest.
	/// </summary>
	static PlayerSkills.GUNSKILLS Skill(string name, int id, K kind, float damage = 20, T type = T.GUN_1_SHOT)
	{
		return LevelScene.GunSkill(name, id, type, kind, damage, 150, 0.25f);
	}

	// The level with a shop of the default gun plus the extra skills; not started yet.
	PlayerSkills Level(int money, params PlayerSkills.GUNSKILLS[] extra)
	{
		scene = LevelScene.Build(1);
		// A unique folder under the temp path keeps one test's snapshot out of the next.
		Host.persistentDataPath = dir = Path.Combine(Path.GetTempPath(), "t3-" + Guid.NewGuid());
		// The scene's own shop is destroyed at once, so only the shop built below starts with the
		// host.
		UnityEngine.Object.DestroyImmediate(scene.Skills.gameObject);
		PlayerPrefs.SetInt("money", money);
		// The default gun is always index 0, so extra skills start at index 1, matching the Click
		// indices used in the tests.
		List<PlayerSkills.GUNSKILLS> skills = new List<PlayerSkills.GUNSKILLS> { DefaultGun() };
		skills.AddRange(extra);
		return LevelScene.MakeShop(skills);
	}

	// Unlocked in the inspector, as the scene's default gun must be to be selected at the start.
	static PlayerSkills.GUNSKILLS DefaultGun()
	{
		PlayerSkills.GUNSKILLS gun = Skill("GUN_2_SHOT_SKILL", 1, K.gunSkill, 10, T.GUN_2_SHOT);
		gun.avariable = true;
		return gun;
	}

	static void Click(PlayerSkills shop, int i) { shop.GunSkills[i].GUIObject.GetComponent<UIButtonMessage>().OnClick(); }

	/// <summary>
	/// Distinct damages of all live player bullets, which tell which gun is firing.
	/// </summary>
	static float[] BulletDamages() { return UnityEngine.Object.FindObjectsOfType<BulletPlayer>().Select(b => b.Damage).Distinct().ToArray(); }

	[Fact]
	public void Shop()
	{
		PlayerSkills shop = Level(1000, Skill("GUN_1", 2, K.gunSkill));
		// Unlocked before start, GUN_1 can be selected by a click, and the next Buy pays for its
		// first level.
		PlayerPrefs.SetInt("GUN_1_avariable", 1);
		Host.Run(0.1f);
		PlayerScript player = PlayerScript.instance;
		Assert.Equal(T.GUN_2_SHOT, player.currentTUREL);
		Click(shop, 1);
		// Level 1 of GUN_1 costs 100 of the 1000. It switches the turret type to GUN_1_SHOT with
		// its 20 damage and leaves only turels[0] active.
		shop.addLevelSubSkill();
		Assert.Equal(900, player.playerMoney);
		Assert.Equal(900, PlayerPrefs.GetInt("money"));
		Assert.Equal("900", shop.storeMoneyLbl.text);
		Assert.Equal(1, PlayerPrefs.GetInt("GUN_1"));
		Assert.Equal(T.GUN_1_SHOT, player.currentTUREL);
		Assert.Equal(20, player.turelDamage);
		Assert.True(player.turels[0].gameObject.activeSelf);
		Assert.False(player.turels[1].gameObject.activeSelf);
	}

	[Fact]
	public void PricePerLevelAndCapOfSix()
	{
		PlayerSkills shop = Level(10000);
		Host.Run(0.1f);
		PlayerScript player = PlayerScript.instance;
		// The price of the next level is 100 times that level, so with the default gun at level 1
		// the label shows 200.
		Assert.Equal("200", shop.currPriceLabel.text);
		int money = 10000;
		for (int level = 1; level < 6; level++)
		{
			shop.addLevelSubSkill();
			// Damage is 10 per level, so 20 at level 2. The five buys cost 200+300+400+500+600 =
			// 2000, which leaves 8000.
			money -= 100 * (level + 1);
			Assert.Equal(money, player.playerMoney);
			Assert.Equal(level + 1, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
			Assert.Equal(10 * (level + 1), player.turelDamage);
		}
		// At level 6 another Buy charges nothing and the level stays at 6.
		shop.addLevelSubSkill();
		Assert.Equal(money, player.playerMoney);
		Assert.Equal(6, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
	}

	[Fact]
	public void UnlocksExactlyAtNeedSubLevel()
	{
		PlayerSkills shop = Level(10000, Skill("GUN_1", 2, K.gunSkill), Skill("SHIELD", 3, K.shield));
		// The default gun opens GUN_1 at sub-level 3 and SHIELD at 1, while it already stands at
		// level 1.
		shop.GunSkills[0].open_id = new[] { new PlayerSkills.OpenIdLevel { SkillID = 2, NeedSubLevel = 3 }, new PlayerSkills.OpenIdLevel { SkillID = 3, NeedSubLevel = 1 } };
		Host.Run(0.1f);
		// This Buy reaches level 2, so GUN_1 stays locked; the next one reaches 3, opens it and
		// saves its flag.
		shop.addLevelSubSkill();
		Assert.False(shop.GunSkills[1].avariable);
		shop.addLevelSubSkill();
		Assert.True(shop.GunSkills[1].avariable);
		Assert.Equal(1, PlayerPrefs.GetInt("GUN_1_avariable"));
		// Level 1 was passed before, never reached by a purchase: stays locked.
		Assert.False(shop.GunSkills[2].avariable);
		Assert.Equal(0, PlayerPrefs.GetInt("SHIELD_avariable"));
	}

	[Fact]
	public void ShortMoneyOpensTheStore()
	{
		PlayerSkills shop = Level(150);
		Host.Run(0.1f);
		Assert.False(scene.EndLevel.store.activeSelf);
		// Level 2 costs 200, more than the 150 held. Nothing is spent, the level stays at 1, and
		// the store panel opens instead.
		shop.addLevelSubSkill();
		Assert.True(scene.EndLevel.store.activeSelf);
		Assert.Equal(150, PlayerScript.instance.playerMoney);
		Assert.Equal(1, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
	}

	[Fact]
	public void SelectingAGunDeactivatesTheOthers()
	{
		PlayerSkills shop = Level(0, Skill("GUN_1", 2, K.gunSkill), Skill("GUN_X", 3, K.gunSkill));
		// GUN_1 is bought to level 2 but inactive. GUN_X is unlocked but has no level.
		PlayerPrefs.SetInt("GUN_1", 2);
		PlayerPrefs.SetInt("GUN_1_avariable", 1);
		PlayerPrefs.SetInt("GUN_1_GunSkillActive", 0);
		PlayerPrefs.SetInt("GUN_X_avariable", 1);
		Host.Run(0.1f);
		PlayerScript player = PlayerScript.instance;
		// Selecting GUN_1 stores its level 2 as the active flag and clears the default gun's. Its
		// damage becomes 20 × 2 = 40.
		Click(shop, 1);
		Assert.Equal(2, PlayerPrefs.GetInt("GUN_1_GunSkillActive"));
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL_GunSkillActive"));
		Assert.Equal("GUN_1", PlayerPrefs.GetString("ActiveGun"));
		Assert.Equal(T.GUN_1_SHOT, player.currentTUREL);
		Assert.Equal(40, player.turelDamage);
		// An unlocked gun that was never bought is not activated.
		Click(shop, 2);
		Assert.Equal("GUN_1", PlayerPrefs.GetString("ActiveGun"));
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_X_GunSkillActive"));
		Assert.Equal(T.GUN_1_SHOT, player.currentTUREL);
		// Selecting the default gun turns GUN_1 off and brings GUN_2_SHOT back.
		Click(shop, 0);
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_1_GunSkillActive"));
		Assert.Equal(T.GUN_2_SHOT, player.currentTUREL);
	}

	[Fact]
	public void RocketCurrActiveChoosesTheRocket()
	{
		PlayerSkills shop = Level(10000, Skill("ROCKET_AI", 2, K.rocket, 7), Skill("ROCKET_NO_AI", 3, K.rocket, 9));
		PlayerPrefs.SetInt("ROCKET_AI_avariable", 1);
		PlayerPrefs.SetInt("ROCKET_NO_AI_avariable", 1);
		Host.Run(0.1f);
		PlayerScript player = PlayerScript.instance;
		// The rocket prefabs are given after start. Each gets a RocketPlayer so its clones can be
		// found.
		player.rocketAIPrefab = LevelScene.MakePrefab("RocketAI");
		player.rocketNoAIPrefab = LevelScene.MakePrefab("RocketNoAI");
		foreach (GameObject p in new[] { player.rocketAIPrefab, player.rocketNoAIPrefab })
		{
			p.AddComponent<RocketPlayer>();
			LevelScene.AddBody(p, false);
		}
		// Runs s seconds and returns the distinct names of rocket clones that appeared in that
		// time.
		Func<float, string[]> fired = s =>
		{
			RocketPlayer[] before = UnityEngine.Object.FindObjectsOfType<RocketPlayer>();
			Host.Run(s);
			return UnityEngine.Object.FindObjectsOfType<RocketPlayer>().Except(before).Select(r => r.name).Distinct().ToArray();
		};
		Assert.Empty(fired(0.5f));
		Click(shop, 1);
		shop.addLevelSubSkill();
		// 1 selects the AI rocket here, and 2 below selects the other.
		Assert.Equal(1, PlayerPrefs.GetInt("rocket_currActive"));
		Assert.Equal(new[] { "RocketAI(Clone)" }, fired(0.5f));
		Click(shop, 2);
		shop.addLevelSubSkill();
		Assert.Equal(2, PlayerPrefs.GetInt("rocket_currActive"));
		Assert.Equal(9, player.ROCKET_NO_AI_Damage);
		Assert.Equal(new[] { "RocketNoAI(Clone)" }, fired(0.5f));
		// Only the selected rocket's button shows its ActiveGun marker.
		Assert.True(shop.GunSkills[2].GUIObject.Find("ActiveGun").gameObject.activeSelf);
		Assert.False(shop.GunSkills[1].GUIObject.Find("ActiveGun").gameObject.activeSelf);
		// Selecting the bought AI rocket again makes it the active one.
		Click(shop, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("rocket_currActive"));
		Assert.Equal(new[] { "RocketAI(Clone)" }, fired(0.5f));
	}

	[Fact]
	public void LevelSnapshot()
	{
		PlayerSkills shop = Level(500);
		Host.Run(0.1f);
		// Starting the level writes StartLevelData.s into the data directory.
		Assert.True(File.Exists(Path.Combine(dir, "StartLevelData.s")));
		PlayerPrefs.SetInt("money", 0);
		PlayerPrefs.SetInt("GUN_2_SHOT_SKILL", 4);
		PlayerPrefs.SetString("ActiveGun", "GUN_1");
		// Restores the money, gun level and active gun from the start of the level and drops the
		// changes made since.
		shop.ReturnSkills(false);
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
		Assert.Equal("GUN_2_SHOT_SKILL", PlayerPrefs.GetString("ActiveGun"));
	}

	[Fact]
	public void SnapshotMoneyClearAndLivesReset()
	{
		PlayerSkills shop = Level(500, Skill("SuperShield", 2, K.superSkill));
		PlayerPrefs.SetInt("realMoney", 100);
		PlayerPrefs.SetInt("playerLives", 5);
		PlayerPrefs.SetInt("SuperShield", 4);
		Host.Run(0.1f);
		// Adds 200 to the saved start money. The restore below adds it to both the money and
		// realMoney values, giving 500+200 = 700 and 100+200 = 300.
		PlayerSkills.AddStartLevelMoney(200);
		// Clears the gun's level, unlock and active keys, and sets SuperShield and SuperBomb to 1
		// and SuperShoot to 0.
		shop.ClearSkills();
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL_avariable"));
		Assert.Equal(0, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL_GunSkillActive"));
		Assert.Equal(1, PlayerPrefs.GetInt("SuperShield"));
		Assert.Equal(1, PlayerPrefs.GetInt("SuperBomb"));
		Assert.Equal(0, PlayerPrefs.GetInt("SuperShoot"));
		// Besides the money, the gun level, its active flag, SuperShield 4 and the 5 lives come
		// back from the snapshot.
		shop.ReturnSkills(false);
		Assert.Equal(700, PlayerPrefs.GetInt("money"));
		Assert.Equal(300, PlayerPrefs.GetInt("realMoney"));
		Assert.Equal(1, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL"));
		Assert.Equal(2, PlayerPrefs.GetInt("GUN_2_SHOT_SKILL_GunSkillActive"));
		Assert.Equal(4, PlayerPrefs.GetInt("SuperShield"));
		Assert.Equal(5, PlayerPrefs.GetInt("playerLives"));
		PlayerPrefs.SetInt("AddLife", 2);
		// With true the lives go to 3 and AddLife to 0 instead of the saved 5.
		shop.ReturnSkills(true);
		Assert.Equal(3, PlayerPrefs.GetInt("playerLives"));
		Assert.Equal(0, PlayerPrefs.GetInt("AddLife"));
	}

	[Fact]
	public void SecondLevelStartKeepsTheSnapshot()
	{
		PlayerSkills shop = Level(500);
		Host.Run(0.1f);
		// A second shop starts with 999 held, yet restoring still gives the 500 of the first
		// start, so that snapshot is kept.
		UnityEngine.Object.DestroyImmediate(shop.gameObject);
		PlayerPrefs.SetInt("money", 999);
		shop = LevelScene.MakeShop(new List<PlayerSkills.GUNSKILLS> { DefaultGun() });
		Host.Run(0.1f);
		shop.ReturnSkills(false);
		Assert.Equal(500, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void SuperSkills()
	{
		Level(0, Skill("SuperSpeed", 2, K.superSkill), Skill("SuperShield", 3, K.superSkill), Skill("SuperBomb", 4, K.superSkill), Skill("SuperShoot", 5, K.superSkill));
		// Counts set before start take effect then: speed factor 1.5, a 200-point super shield,
		// and one bomb spent. The SuperShoot active flag makes the player fire GUN_1_SHOT bullets
		// of 20.
		PlayerPrefs.SetInt("SuperSpeed", 1);
		PlayerPrefs.SetInt("SuperShield", 2);
		PlayerPrefs.SetInt("SuperBomb", 3);
		PlayerPrefs.SetInt("SuperShoot_GunSkillActive", 1);
		Host.Run(0.3f);
		PlayerScript player = PlayerScript.instance;
		PlayerShield shield = player.GetComponentInChildren<PlayerShield>();
		Assert.Equal(1.5f, UnityEngine.Object.FindObjectOfType<PlayerMoveController>().speedFactor);
		Assert.True(shield.superShield);
		Assert.Equal(200, shield.Heath);
		// One super bomb is already spent on the turret in view.
		Assert.Equal(2, PlayerPrefs.GetInt("SuperBomb"));
		Assert.True(scene.Turret == null);
		Assert.Equal(T.GUN_1_SHOT, player.currentTUREL);
		Assert.Equal(new[] { 20f }, BulletDamages());
	}

	[Fact]
	public void BuySuperShootGrantsTheSuperGun()
	{
		PlayerSkills shop = Level(1000, Skill("SuperShoot", 2, K.superSkill));
		Host.Run(1);
		PlayerScript player = PlayerScript.instance;
		Assert.Equal(T.GUN_2_SHOT, player.currentTUREL);
		Assert.Equal(new[] { 10f }, BulletDamages());
		// buySuperShoot saves SuperShoot as 1, and updatePlayerParams applies it. The player then
		// fires the super gun's 20-damage bullets instead of the default 10.
		shop.buySuperShoot();
		shop.updatePlayerParams();
		Host.Run(1);
		Assert.Equal(1, PlayerPrefs.GetInt("SuperShoot"));
		Assert.Equal(T.GUN_1_SHOT, player.currentTUREL);
		Assert.Equal(new[] { 20f }, BulletDamages());
		// the next Buy charges the super gun alone
		shop.addLevelSubSkill();
		Assert.Equal(800, player.playerMoney);
	}

	[Fact]
	public void StorePurchaseStaysUnpaid()
	{
		PlayerSkills shop = Level(0, Skill("SuperSpeed", 2, K.superSkill), Skill("SuperShield", 3, K.superSkill));
		Host.Run(0.1f);
		// LevelTests.Log gathers the log output of the actions, so refused requests are checked by
		// their messages.
		string log = LevelTests.Log(() =>
		{
			shop.gameObject.SendMessage("CheckSuperSkills", shop.GunSkills[1]);
			// A count of 6 is the cap: no purchase is asked for.
			PlayerPrefs.SetInt("SuperShield", 6);
			shop.gameObject.SendMessage("CheckSuperSkills", shop.GunSkills[2]);
		});
		Assert.DoesNotContain("super_shied", log);
		log += LevelTests.Log(() =>
		{
			// Below the cap the shield request is made. Both requests are refused, so the counts
			// stay as set and speed stays 1 after updatePlayerParams.
			PlayerPrefs.SetInt("SuperShield", 5);
			shop.gameObject.SendMessage("CheckSuperSkills", shop.GunSkills[2]);
			shop.updatePlayerParams();
		});
		Assert.Contains("'super_speed' refused", log);
		Assert.Contains("'super_shied' refused", log);
		Assert.Equal(0, PlayerPrefs.GetInt("SuperSpeed"));
		Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<PlayerMoveController>().speedFactor);
		Assert.Equal(5, PlayerPrefs.GetInt("SuperShield"));
	}
}
