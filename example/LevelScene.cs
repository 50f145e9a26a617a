/*
 * Assembles a playable level entirely in code, from the game's own components and no scene file.
 * Build resets Host, loads level 1, stores the difficulty in PlayerPrefs and calls MakePrefabs
 * before anything that refers to those prefabs. Only then does it create the player's mover and
 * camera, EndLevel, BulletsManager, the LevelConroller with its player plane and wave, the shop
 * and the two turrets. Every scene object is made inactive by Make, filled in, and activated last,
 * so the components' Awake and OnEnable, which Unity holds back until activation, see their fields
 * already set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part: builds in code what the level's scene would hold (the player's mover and camera,
/// LevelConroller with SpawnPlayer and one wave, EndLevel, BulletsManager, the shop with the default
/// gun, a ground turret and a flak turret), all with the game's own classes.
/// </summary>
public class LevelScene
{
	public const string SceneName = "Level1";

	/// <summary>
	/// Scene components and prefabs handed to the tests; the GameObject fields hold prefabs from
	/// MakePrefabs, so a change to one reaches only later copies, as the Flak test does with the
	/// shell's detectionRadius.
	/// </summary>
	public LevelConroller Level;
	public EndLevelPopup EndLevel;
	public PlayerSkills Skills;
	public AITurel Turret;
	public AIZenitTurel Flak;
	public GameObject EnemyPlane;
	public GameObject EnemyBullet;
	public GameObject PlayerBullet;
	public GameObject FlakShell;
	public GameObject Explosion;
	public GameObject Coin;

	/// <summary>
	/// An object of the scene, inactive until Activate so that its components wake configured.
	/// </summary>
	public static GameObject Make(string name, Transform parent, Vector3 localPos, string tag = "Untagged", int layer = 0)
	{
		GameObject go = new GameObject(name);
		// Deactivated before any component is added, so nothing the caller adds wakes before the
		// caller calls SetActive(true); children made this way also stay inactive when their
		// parent is activated, which is why callers activate each one.
		go.SetActive(false);
		go.tag = tag;
		go.layer = layer;
		// A null parent leaves the object at the root; the position is set after parenting, so
		// localPos is relative to the parent when there is one.
		if (parent)
			go.transform.parent = parent;
		go.transform.localPosition = localPos;
		return go;
	}

	/// <summary>
	/// A prefab asset: built out of the scene, copied by Instantiate.
	/// </summary>
	public static GameObject MakePrefab(string name, string tag = "Untagged", int layer = 0)
	{
		GameObject go = Host.Prefab(new GameObject(name));
		go.tag = tag;
		go.layer = layer;
		return go;
	}

	/// <summary>
	/// Returns GetComponent&lt;T&gt;(), not necessarily the new sphere: with T = Collider it yields
	/// the first collider on the object, which is this sphere only when no collider was added
	/// before; callers here pass Collider and ignore the result.
	/// </summary>
	public static T AddSphere<T>(GameObject go, float radius, bool trigger = false) where T : Component
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Gravity is always off; the player plane asks for a kinematic body and the enemy bullet for a
	/// dynamic one.
	/// </summary>
	public static Rigidbody AddBody(GameObject go, bool kinematic)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = kinematic;
		return body;
	}

	/// <summary>
	/// A model child with a renderer whose material has a colour, as the enemies' models have.
	/// </summary>
	public static Transform AddModel(Transform parent, string name)
	{
		GameObject model = Make(name, parent, Vector3.zero);
		// Grey is the resting colour the EnemyPlane test expects once a hit flash is over, and the
		// one a wreck or dead wagon turns black from.
		model.AddComponent<MeshRenderer>().material.SetColor("_Color", Color.grey);
		model.SetActive(true);
		return model.transform;
	}

	/// <summary>
	/// Builds the level for the difficulty (0, 1 or 2); Host then plays it.
	/// </summary>
	public static LevelScene Build(int difficulty)
	{
		// Reset comes first so that everything made below belongs to the fresh level.
		Host.Reset();
		Host.LoadLevel(1, SceneName);
		// Written before the LevelConroller is activated; the tests read it back as
		// currentDifficultyLevel and see plane health 14, 20 and 27 for difficulty 0, 1 and 2.
		PlayerPrefs.SetInt("difficulty", difficulty);
		LevelScene scene = new LevelScene();
		// Prefabs first: BulletsManager, the player plane, the wave and both turrets take
		// references to them.
		scene.MakePrefabs();

		GameObject mover = Make("PlayerMove", null, new Vector3(0, 50, 0));
		mover.AddComponent<PlayerMoveController>();
		// The camera hangs 100 units above the mover, at world height 150, and is pitched 90°
		// about x so it looks straight down.
		GameObject cam = Make("Camera", mover.transform, new Vector3(0, 100, 0), "MainCamera");
		cam.transform.localRotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>();
		cam.SetActive(true);
		mover.SetActive(true);

		GameObject endLevel = Make("EndLevel", null, Vector3.zero);
		scene.EndLevel = endLevel.AddComponent<EndLevelPopup>();
		// The store stays inactive; the BackKey test expects an openStore message to activate it.
		scene.EndLevel.store = Make("Store", null, Vector3.zero);
		endLevel.SetActive(true);

		GameObject bullets = Make("BulletsManager", null, Vector3.zero);
		bullets.AddComponent<BulletsManager>().BulletPrefabs = new GameObject[] { scene.EnemyBullet, scene.PlayerBullet, scene.FlakShell };
		bullets.SetActive(true);

		GameObject level = Make("LevelConroller", null, Vector3.zero);
		// The player plane is only a prefab for SpawnPlayer; LevelStart finds the spawned copy,
		// named Player, under PlayerMove after one step.
		level.AddComponent<SpawnPlayer>().PlayerPlanes = new GameObject[] { MakePlayerPlane("PlayerPlane_1", scene.PlayerBullet) };
		scene.Level = level.AddComponent<LevelConroller>();
		// With these settings the wave's first plane appears between 4.4 s and 4.6 s of play in
		// the EnemyWaves test.
		scene.Level.SpawnInterval = 3;
		scene.Level.LevelEnemies.Add(scene.MakeWave());
		level.SetActive(true);

		// Level 0 of the default gun deals 10 damage at speed 150 with a 0.25 s delay; it is the
		// only skill and the only one flagged avariable.
		PlayerSkills.GUNSKILLS defaultGun = GunSkill("GUN_2_SHOT_SKILL", 1, PlayerScript.TUREL_TYPE.GUN_2_SHOT, EPlayerSkills.gunSkill, 10, 150, 0.25f);
		defaultGun.avariable = true;
		scene.Skills = MakeShop(new List<PlayerSkills.GUNSKILLS> { defaultGun });
		// The flak's spot is where BridgeDamageKillsFlak places its bridge before reparenting the
		// flak under it.
		scene.Turret = scene.MakeTurret(new Vector3(12, 0, 25));
		scene.Flak = scene.MakeFlak(new Vector3(-12, 0, 20));
		return scene;
	}

	void MakePrefabs()
	{
		// Explosion and Coin are empty prefabs; the tests count their copies by the names
		// Explosion(Clone) and Coin(Clone).
		Explosion = MakePrefab("Explosion");
		Coin = MakePrefab("Coin");

		// The enemy bullet sits on the Bullet layer with a dynamic body and a 0.5 sphere, while
		// the player bullet below is only tagged Bullet and gets neither body nor collider here.
		EnemyBullet = MakePrefab("EnemyBullet", "Untagged", LayerMask.NameToLayer("Bullet"));
		EnemyBullet.AddComponent<Bullet>();
		AddBody(EnemyBullet, false);
		AddSphere<Collider>(EnemyBullet, 0.5f);

		PlayerBullet = MakePrefab("PlayerBullet", "Bullet");
		PlayerBullet.AddComponent<BulletPlayer>();

		FlakShell = MakePrefab("FlakShell", "Untagged", LayerMask.NameToLayer("Bullet"));
		BulletZenit shell = FlakShell.AddComponent<BulletZenit>();
		shell.explosion = Explosion;
		// With detectionRadius set to 0, the Flak test expects a burst d units from the player to
		// leave 100 − 10·(1 − d/5) health; at d = 2 that is 94.
		shell.detectionRadius = 5;
		shell.Damage = 5;
		shell.explosionDamage = 10;
		AddSphere<Collider>(FlakShell, 0.5f);

		// Built last because MakeEnemyPlane reads EnemyBullet, Explosion and Coin.
		EnemyPlane = MakeEnemyPlane("LightFighter", AirStrike.TechniqueTypes.Fighter);
	}

	/// <summary>
	/// An enemy plane: AIPlane on a spline, a "Body" model, tag Enemy, layer 14.
	/// </summary>
	public GameObject MakeEnemyPlane(string name, AirStrike.TechniqueTypes type)
	{
		GameObject plane = MakePrefab(name, "Enemy", 14);
		GameObject body = Make("Body", plane.transform, Vector3.zero);
		body.SetActive(true);
		AddModel(body.transform, "Model");
		// The wreck test takes FireSlot's first child as the burning fire once the plane goes
		// down.
		GameObject fire = Make("FireSlot", plane.transform, new Vector3(0, 0, -2));
		fire.SetActive(true);
		AIPlane ai = plane.AddComponent<AIPlane>();
		ai.techniqueType = type;
		ai.BulletObject = EnemyBullet.transform;
		ai.ExplosionEffect = Explosion.transform;
		ai.DeadFireContainer = new Transform[] { fire.transform };
		ai.DeadFirePref = MakePrefab("DeadFire");
		ai.monetObj = Coin.transform;
		// destroyAfterEnd removes the plane at the path's end, which PathFlight sees after about
		// 12.5 s.
		plane.AddComponent<SplineAnimator>().destroyAfterEnd = true;
		AddSphere<Collider>(plane, 3);
		return plane;
	}

	/// <summary>
	/// One wave: a path prefab with one Spline sub-path from the top of the view down past the player.
	/// </summary>
	LevelConroller.MainTraectory MakeWave()
	{
		GameObject path = MakePrefab("Wave1");
		GameObject sub = Make("Path1", path.transform, Vector3.zero);
		// The nodes descend in z from 90 to −90 while x drifts from −25 to 30; the height comes
		// from where the path copy is placed, y 40 in EnemyWaves.
		Vector3[] nodes = { new Vector3(-25, 0, 90), new Vector3(-10, 0, 40), new Vector3(10, 0, 15), new Vector3(30, 0, -90) };
		for (int i = 0; i < nodes.Length; i++)
			Make("Node" + i, sub.transform, nodes[i]).SetActive(true);
		// Spline is added while Path1 is still inactive but after its nodes exist, so it wakes
		// with all four nodes as children.
		sub.AddComponent<Spline>();
		sub.SetActive(true);

		LevelConroller.MainTraectory wave = new LevelConroller.MainTraectory();
		wave.TraectoryPrefab = path;
		wave.speed = 0.08f;
		LevelConroller.SubTraectory part = new LevelConroller.SubTraectory();
		part.Traectory = sub.transform;
		part.EnemyPrefab = EnemyPlane;
		// Three planes 1.5 s apart: EnemyWaves sees the second one 1.5 s after the first.
		part.count = 3;
		part.timeoutSpawn = 1.5f;
		// With SEEPLAYER a plane fires on screen but not at x = 500, as PlaneFiresOnScreenOrAlways
		// checks.
		part.launchType = AIPlane.gunLaunch.SEEPLAYER;
		part.AttackInterval = 2;
		part.ShotCoolDown = 0.3f;
		part.ShotsPerAttack = 1;
		wave.SubTraect.Add(part);
		return wave;
	}

	/// <summary>
	/// The player plane prefab: PlayerScript with two guns, PlayerShield, HelpPlanes, a kinematic body
	/// and a collider on the Player layer and tag.
	/// </summary>
	public static GameObject MakePlayerPlane(string name, GameObject bullet)
	{
		GameObject plane = MakePrefab(name, "Player", LayerMask.NameToLayer("Player"));
		Transform[] guns = new Transform[2];
		// Gun g gets g + 1 fire positions at x = 2i − g, centred on the gun and 2 apart: Gun1 has
		// one at x 0, Gun2 two at x −1 and 1, all 2 ahead in z.
		for (int g = 0; g < guns.Length; g++)
		{
			guns[g] = Make("Gun" + (g + 1), plane.transform, Vector3.zero).transform;
			for (int i = 0; i <= g; i++)
				Make("FirePos" + i, guns[g], new Vector3(2 * i - g, 0, 2)).SetActive(true);
			guns[g].gameObject.SetActive(true);
		}
		GameObject shield = Make("Shield", plane.transform, Vector3.zero, "Shield");
		Make("ShieldModel", shield.transform, Vector3.zero).SetActive(true);
		// A trigger sphere of radius 4, larger than the plane's own radius-2 collider.
		AddSphere<Collider>(shield, 4, true);
		shield.AddComponent<PlayerShield>();
		shield.SetActive(true);

		HelpPlanes help = plane.AddComponent<HelpPlanes>();
		// The helper planes are left inactive here, and each helper's own transform serves as its
		// fire position.
		help.plane1 = Make("HelpPlane1", plane.transform, new Vector3(-6, 0, -3));
		help.plane2 = Make("HelpPlane2", plane.transform, new Vector3(6, 0, -3));
		help.FirePos1 = help.plane1.transform;
		help.FirePos2 = help.plane2.transform;
		help.BulletObject = bullet;
		help.shootEnable = true;

		PlayerScript player = plane.AddComponent<PlayerScript>();
		player.turels = guns;
		player.bulletPrefab = bullet;
		// Kinematic, so physics forces never move the player plane by themselves.
		AddBody(plane, true);
		AddSphere<Collider>(plane, 2);
		return plane;
	}

	/// <summary>
	/// A shop skill with six levels priced 100, 200, ... 600.
	/// </summary>
	public static PlayerSkills.GUNSKILLS GunSkill(string name, int id, PlayerScript.TUREL_TYPE type, EPlayerSkills kind, float damage, float speed, float delay)
	{
		PlayerSkills.GUNSKILLS skill = new PlayerSkills.GUNSKILLS();
		skill.name = name;
		skill.id = id;
		skill.type = type;
		skill.skillType = kind;
		skill.open_id = new PlayerSkills.OpenIdLevel[0];
		// Only damage and price grow with the level: for damage 10 the six levels deal 10, 20 … 60
		// and cost 100 … 600, while speed, delay and heath stay fixed.
		for (int level = 0; level < 6; level++)
		{
			PlayerSkills.SubLevels sub = new PlayerSkills.SubLevels();
			sub.damage = damage * (level + 1);
			sub.speed = speed;
			sub.heath = 5;
			sub.gunDelay = delay;
			sub.money = 100 * (level + 1);
			skill.subLevel.Add(sub);
		}
		return skill;
	}

	/// <summary>
	/// The shop (PlayerSkills) with each skill's button as NGUI holds it: a sprite with a button,
	/// its "SelectSpr", "ActiveGun", "Price" label and six "SubLevel" pips.
	/// </summary>
	public static PlayerSkills MakeShop(List<PlayerSkills.GUNSKILLS> skills)
	{
		GameObject shop = Make("PlayerSkills", null, Vector3.zero);
		foreach (PlayerSkills.GUNSKILLS skill in skills)
		{
			// Each button is named after its skill and becomes that skill's GUIObject.
			GameObject button = Make(skill.name, shop.transform, Vector3.zero);
			button.AddComponent<UISprite>();
			button.AddComponent<UIButtonMessage>();
			Make("SelectSpr", button.transform, Vector3.zero);
			Make("ActiveGun", button.transform, Vector3.zero);
			Make("Price", button.transform, Vector3.zero).AddComponent<UILabel>();
			GameObject pips = Make("SubLevel", button.transform, Vector3.zero);
			for (int i = 0; i < 6; i++)
				Make("Pip" + i, pips.transform, Vector3.zero).AddComponent<UISprite>();
			// Children are activated only after all exist; this loop reaches the button's direct
			// children and the next one the six pips, which this loop does not touch.
			foreach (Transform child in button.transform)
				child.gameObject.SetActive(true);
			foreach (Transform pip in pips.transform)
				pip.gameObject.SetActive(true);
			button.SetActive(true);
			skill.GUIObject = button.transform;
		}
		// Added while the shop is still inactive, so PlayerSkills wakes only at SetActive below,
		// with GunSkills and both labels set and every button built.
		PlayerSkills shopSkills = shop.AddComponent<PlayerSkills>();
		shopSkills.GunSkills = skills;
		// The current price label sits on the shop object itself, the money label on a StoreMoney
		// child.
		shopSkills.currPriceLabel = shop.AddComponent<UILabel>();
		shopSkills.storeMoneyLbl = Make("StoreMoney", shop.transform, Vector3.zero).AddComponent<UILabel>();
		shop.SetActive(true);
		return shopSkills;
	}

	public AITurel MakeTurret(Vector3 pos)
	{
		GameObject root = Make("Turel", null, pos, "Enemy", 14);
		GameObject turret = Make("Turret", root.transform, Vector3.zero);
		// GroundTurret checks that Turret faces the player horizontally and Gun points straight at
		// the player, each within 2°.
		GameObject gun = Make("Gun", turret.transform, new Vector3(0, 1, 0));
		Make("FirePos", gun.transform, new Vector3(0, 0, 2)).SetActive(true);
		gun.AddComponent<MeshRenderer>();
		gun.SetActive(true);
		turret.SetActive(true);
		AITurel ai = root.AddComponent<AITurel>();
		ai.Turret = turret.transform;
		ai.tiltableGun = gun.transform;
		ai.FirePos = new Transform[] { gun.transform.GetChild(0) };
		// This renderer's shader is what the hit flash swaps, from Mobile/Diffuse to Mobile/Vertex
		// Colored and back, in GroundTurret.
		ai.turretRenderers = new MeshRenderer[] { gun.GetComponent<MeshRenderer>() };
		ai.BulletObject = EnemyBullet.transform;
		ai.ExplosionEffect = Explosion.transform;
		ai.monetObj = Coin.transform;
		// Also the radius of the wire sphere drawn when DRAWRadius is on.
		ai.attackRadius = 100;
		ai.BulletSpeed = 40;
		ai.Health = 30;
		AddSphere<Collider>(root, 3);
		root.SetActive(true);
		return ai;
	}

	public AIZenitTurel MakeFlak(Vector3 pos)
	{
		GameObject root = Make("ZenitTurel", null, pos, "Enemy", 14);
		GameObject look = Make("LookTarget", root.transform, Vector3.zero);
		GameObject turret = Make("Turret", root.transform, Vector3.zero);
		GameObject gun = Make("Gun", turret.transform, new Vector3(0, 1, 0));
		// The flak's fire position sits 2 above the gun rather than ahead of it.
		Make("FirePos", gun.transform, new Vector3(0, 2, 0)).SetActive(true);
		look.SetActive(true);
		gun.SetActive(true);
		turret.SetActive(true);
		AIZenitTurel ai = root.AddComponent<AIZenitTurel>();
		ai.LookTarget = look.transform;
		ai.Turret = turret.transform;
		ai.tiltableGun = gun.transform;
		ai.FirePos = new Transform[] { gun.transform.GetChild(0) };
		ai.BulletObject = FlakShell.transform;
		ai.ExplosionEffect = Explosion.transform;
		ai.monetObj = Coin.transform;
		ai.BulletSpeed = 40;
		// BridgeDamageKillsFlak sees this 30 unchanged after the bridge takes its first 30 damage.
		ai.shotCoolDown = 0.5f;
		ai.attackInterval = 4;
		ai.Health = 30;
		AddSphere<Collider>(root, 3);
		root.SetActive(true);
		return ai;
	}
}
