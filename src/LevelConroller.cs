/*
 * Runs a level. Awake reads saved settings, loads player, technique and per-level enemy stats from
 * XML text assets under Resources, and starts a coroutine that spawns one LevelEnemies entry as a
 * wave every SpawnInterval seconds. Each wave instantiates its trajectory prefab below the
 * PlayerMove object, and every child of that prefab receives its SubTraectory's enemies on a
 * stagger. CreateEnemy binds each enemy to its spline, applies the loaded health and damage,
 * scales health by difficulty and hands over gun settings. The order in Awake matters: the player
 * plane type must be set before its stats are looked up, and levelName before enemy stats are
 * read.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using System.Collections.Generic;
using AirStrike;

public class LevelConroller : MonoBehaviour
{
    /// <summary>
    /// One wave: a trajectory prefab whose children are the paths, the settings for each path in
    /// SubTraect, and the spline speed shared by all of its enemies.
    /// </summary>
    [System.Serializable]
    public class MainTraectory
    {
        [HideInInspector]
        public string name;
		/// <summary>
		/// When checked in the inspector, SubTraect is rebuilt from the prefab's children on the
		/// next gizmo draw.
		/// </summary>
		public bool reCalcSubTraectories;
        public GameObject TraectoryPrefab;
        public List<SubTraectory> SubTraect = new List<SubTraectory>();
        public float speed = 0.1f;
        /// <summary>
        /// Marks a wave as already spawned so SpawnEnemies skips it.
        /// </summary>
        public bool spawned;
    }
    /// <summary>
    /// Enemy settings for one child path; its position in SubTraect must match the child's index in
    /// the trajectory prefab.
    /// </summary>
    [System.Serializable]
    public class SubTraectory
    {
        public Transform Traectory;
        public GameObject EnemyPrefab;
        /// <summary>
        /// Number of enemies sent along this path.
        /// </summary>
        public int count = 1;
        public AIPlane.gunLaunch launchType;
        public Transform BulletObject;
        public int BulletSpeed;
        public float ShotCoolDown;
        public float AttackInterval;
        public int ShotsPerAttack;
        /// <summary>
        /// Delay step between enemies on this path: enemy t waits timeoutSpawn × (t + 1) seconds
        /// after the wave starts.
        /// </summary>
        public float timeoutSpawn;
        public bool spawned;
    }
    public List<MainTraectory> LevelEnemies = new List<MainTraectory>();

    public enum difficulty { EASY = 0, NORMAL = 1, HARD = 2 }

    public static LevelConroller instance;

    public string levelName = string.Empty;
    public string playerName = string.Empty;
    public int CurrentWave;
    public float SpawnInterval = 6;
    public bool SpawnEnable = true;
    public float SpawnHeightFix = 10;
    /// <summary>
    /// Seconds a spawned trajectory lives; enemies are parented to its paths and are removed with
    /// it.
    /// </summary>
    public float DestroyTraectoryTIMER = 15;
    public int smallCoin = 10; public int bigCoin = 50;
    /// <summary>
    /// Passed to each spawned enemy as monetChance.
    /// </summary>
    public int planesChancePer = 50;
    public int veniclesChancePer = 50;
    public int housesChancePer = 70;

    public string currentLanguage = "Russian";
    public int targetFRAMERATE = 30;

    public int currentDifficultyLevel;

    /// <summary>
    /// Fraction of health removed on EASY or added on HARD; with 100 base health, EASY gives 70 and
    /// HARD gives 135.
    /// </summary>
    public float easyLevel = 0.3f;
    public float hardLevel = 0.35f;

    public GameObject DebugPlane;

    private const string PATH_TO_LEVEL_DATA = "Enemies_stats";
    private List<UnitLoadStats> _enemyUnits;
    private UnitLoadStats _playerUnitStats;
    private TechniqueTypesContainer _techniquesContainer;

    [Serializable]
    public class UnitLoadStats
    {
        public TechniqueTypes type;
        public string name;
        public float damage;
        public float health;
    }

    private Vector3 spawnDirPoint = Vector3.zero;



    void OnDrawGizmos()
    {
        for (int i = 0; i < LevelEnemies.Count; i++)
        {
            if (LevelEnemies[i].reCalcSubTraectories)
            {
                MainTraectory cTraect = LevelEnemies[i];
                // A fresh list discards every per-path setting entered before, so each path starts
                // from default values.
                cTraect.SubTraect = new List<SubTraectory>();
                for (int t = 0; t < cTraect.TraectoryPrefab.transform.childCount; t++)
                {
                    SubTraectory tmpTr = new SubTraectory();
                    tmpTr.Traectory = cTraect.TraectoryPrefab.transform.GetChild(t);
                    cTraect.SubTraect.Add(tmpTr);
                    if (DebugPlane)
                    {
                        // DebugPlane, if assigned, fills every new path's enemy prefab so the
                        // level can be tried straight away.
                        tmpTr.EnemyPrefab = DebugPlane;
                    }
                }
				// Cleared so the rebuild runs once each time the checkbox is ticked.
				LevelEnemies[i].reCalcSubTraectories = false;
            }
        }
    }



    void Awake()
    {
        // Saved parameters must load first, because plPlane and plDiff are read further down.
        SaveLoadParams.LoadParams();
        instance = this;
        levelName = Application.loadedLevelName;

        // vSync is turned off because Unity ignores targetFrameRate while vSync is on.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = targetFRAMERATE;

        _playerSpawner = gameObject.GetComponent<SpawnPlayer>();
        // typeSpawn must be set before LoadPlayerTypes, which picks the player's stats by the name
        // of PlayerPlanes[typeSpawn].
        _playerSpawner.typeSpawn = SaveLoadParams.plPlane;

        LoadPlayerTypes(Resources.Load<TextAsset>("Player_stats").text);
        LoadTechniquesTypes(Resources.Load<TextAsset>("Technique_types").text);
        LoadLevelParameters(Resources.Load<TextAsset>(PATH_TO_LEVEL_DATA).text);

        CurrentWave = 0;
        // Started by name so spawnWave can stop and restart itself under the same name.
        StartCoroutine("spawnWave");

        PlayerPrefs.SetInt("bigCoin", bigCoin);
        PlayerPrefs.SetInt("smallCoin", smallCoin);

        currentDifficultyLevel = SaveLoadParams.plDiff;

        _localization = GameObject.FindObjectOfType<Localization>();
        if (_localization != null && currentLanguage.Length > 0) {
        }

    }

    void Start()
    {
        // A missing replay key reads as -1, so the player is spawned unless replay is set above
        // zero.
        if (PlayerPrefs.GetInt("replay", -1) <= 0)
        {
            _playerSpawner.spawnPlayer();
            if (_playerUnitStats != null)
                PlayerScript.instance.Health = _playerUnitStats.health;
        }
    }

    /// <summary>
    /// Each run waits SpawnInterval, spawns the wave at CurrentWave and, if another wave remains,
    /// starts a new run before advancing CurrentWave. The new run is still waiting when CurrentWave
    /// changes, so it reads the advanced index. With three waves and a 6-second interval, waves go
    /// out at about 6, 12 and 18 seconds, and then the log line appears.
    /// </summary>
    private IEnumerator spawnWave()
    {
        yield return new WaitForSeconds(SpawnInterval);

        // Once the PlayerPrefs flag is 1, SpawnEnable is cleared, and nothing here sets it back.
        if (PlayerPrefs.GetInt("tmpSpawnDisable", -1) == 1) { SpawnEnable = false; }

        if (SpawnEnable)
        {
            StopCoroutine("spawnWave");
            SpawnEnemies(CurrentWave);
            if (CurrentWave + 1 < LevelEnemies.Count)
            {
                StartCoroutine("spawnWave");
                CurrentWave++;
            }
            else
                Debug.Log("All Enemies Spawned");
        }
        else
        {
            // While paused, the coroutine restarts itself and polls again every SpawnInterval
            // without advancing CurrentWave.
            StopCoroutine("spawnWave");
            Debug.Log("Spawn paused");
            StartCoroutine("spawnWave");
        }

    }

    void Update()
    {
    }

    void SpawnEnemies(int id)
    {
        if (LevelEnemies[id].spawned == false)
        {
            GameObject tr = Instantiate(LevelEnemies[id].TraectoryPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            tr.transform.parent = transform;

            #region CACHE spawn position!
            spawnDirPoint = GameObject.Find("PlayerMove").transform.position;
            // The trajectory is placed at the PlayerMove object's position, lowered by
            // SpawnHeightFix, so paths are laid out around where the player is when the wave
            // spawns.
            tr.transform.position = new Vector3(spawnDirPoint.x, spawnDirPoint.y - SpawnHeightFix, spawnDirPoint.z);
            #endregion

            Spline[] s = tr.GetComponentsInChildren<Spline>();
            for (int t = 0; t < s.Length; t++)
            {
                s[t].updateMode = Spline.UpdateMode.DontUpdate;
                s[t].interpolationAccuracy = 1;
            }
            // Enemies scheduled to appear after this timer find their path destroyed; CreateEnemy
            // then sees traectory as null, logs a message and skips them.
            Destroy(tr, DestroyTraectoryTIMER);

            for (int i = 0; i < LevelEnemies[id].SubTraect.Count; i++)
            {
                SubTraectory SpawnWavePart = LevelEnemies[id].SubTraect[i];
                if (!SpawnWavePart.spawned)
                {
                    if (tr.transform)
                    {
                        // Child i is paired with SubTraect[i], which is why both must keep the
                        // same order.
                        Transform currentTraectory = tr.transform.GetChild(i);
                        for (int t = 0; t < SpawnWavePart.count; t++)
                        {
                            // With count 3 and timeoutSpawn 2, the three enemies appear 2, 4 and 6
                            // seconds after the wave.
                            StartCoroutine(spawnEnemy(SpawnWavePart.EnemyPrefab, currentTraectory, SpawnWavePart.timeoutSpawn * (t + 1),
                                                      LevelEnemies[id].speed, SpawnWavePart.launchType,
                                                      SpawnWavePart.BulletObject, SpawnWavePart.BulletSpeed,
                                                      SpawnWavePart.ShotCoolDown,
                                                      SpawnWavePart.AttackInterval, SpawnWavePart.ShotsPerAttack));

                        }
                        SpawnWavePart.spawned = true;
                    }
                    
                }
            }
        }
    }

    private IEnumerator spawnEnemy(GameObject type, Transform traectory, float waitTime,
                                   float speed, AIPlane.gunLaunch launchType,
                                   Transform BulletObject, int BulletSpeed,
                                   float ShotCoolDown,
                                   float AttackInterval, int ShotsPerAttack)
    {
        yield return new WaitForSeconds(waitTime);
        CreateEnemy(type, traectory, speed, launchType,
                    BulletObject, BulletSpeed, ShotCoolDown, AttackInterval, ShotsPerAttack);
    }

    void CreateEnemy(GameObject type, Transform traectory, float speed, AIPlane.gunLaunch launchType,
                     Transform BulletObject, int BulletSpeed,
                     float ShotCoolDown,
                     float AttackInterval, int ShotsPerAttack)
    {
        if (type == null) Debug.Log("No enemy prefab assigned!");
        if (traectory == null) Debug.Log("No traectory assigned!");
        if (type == null || traectory == null) return;
        GameObject obj = Instantiate(type, Vector3.zero, Quaternion.FromToRotation(Vector3.zero, new Vector3(270, 0, 0))) as GameObject;
        // Removes the suffix that Instantiate adds, so the enemy keeps its prefab name.
        obj.name = obj.name.Replace("(Clone)", string.Empty);
        // Parenting to the path ties the enemy's lifetime to the trajectory's
        // DestroyTraectoryTIMER.
        obj.transform.parent = traectory.transform;
        SplineAnimator spline = obj.GetComponentInChildren<SplineAnimator>();
        spline.spline = traectory.GetComponent<Spline>();
        spline.speed = speed;

        AIPlane tmpPlane = obj.GetComponentInChildren<AIPlane>();
        tmpPlane.monetChance = planesChancePer;

        // Stats are matched by the plane's technique type; if this level's XML has no entry for
        // that type, the enemy is removed at once.
        var loadStats = GetUnitLoadStats(tmpPlane.techniqueType);
        if (loadStats == null)
        {
            Debug.LogError("Cant find unit load stats!!! - " + obj.name);
            DestroyImmediate(obj);
            return;
        }
        tmpPlane.Health = loadStats.health;
        tmpPlane.bulletDamage = loadStats.damage;


        // Difficulty scales health only, and damage stays as loaded; NORMAL keeps the XML value.
        if (currentDifficultyLevel == (int)difficulty.EASY)
            tmpPlane.Health = tmpPlane.Health - tmpPlane.Health * easyLevel;
        else if (currentDifficultyLevel == (int)difficulty.HARD)
            tmpPlane.Health = tmpPlane.Health + tmpPlane.Health * hardLevel;

        tmpPlane.launchType = launchType;

        // A null bullet or a zero speed leaves the prefab's own values in place.
        if (BulletObject != null)
        {
            tmpPlane.BulletObject = BulletObject;
        }
        if (BulletSpeed != 0)
        {
            tmpPlane.BulletSpeed = BulletSpeed;
        }

        // Called last so the plane starts with every value above already set.
        tmpPlane.InitPlane(AttackInterval, ShotCoolDown, ShotsPerAttack);
    }

    private void LoadTechniquesTypes(string techniqueTypesXMLText)
    {
        // Blank text only logs an error, and the container stays unset.
        if (techniqueTypesXMLText.Trim().Equals(string.Empty))
        {
            Debug.LogError("Cant find any game units stats!!!");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(techniqueTypesXMLText);
        XmlElement rootFile = xmlDoc.DocumentElement;

        _techniquesContainer = new TechniqueTypesContainer();
        if (_techniquesContainer.ParseTechniquesTypes(rootFile) == false)
            Debug.LogError("Cant parse technique by types!!!");
    }

    private void LoadPlayerTypes(string playerTypesXMLText)
    {
        if (playerTypesXMLText.Trim().Equals(string.Empty))
        {
            Debug.LogError("Cant find any player units stats!!!");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(playerTypesXMLText);
        XmlElement rootFile = xmlDoc.DocumentElement;

        _playerUnitStats = null;
        var array = rootFile.ChildNodes;
        // The first child whose Name matches the chosen player plane is used. If none matches,
        // _playerUnitStats stays null and Start leaves the player's health unchanged.
        foreach (XmlElement unitFile in array)
        {
            var fileName = unitFile.GetAttribute("Name");
            if (_playerSpawner.PlayerPlanes[_playerSpawner.typeSpawn].name.Equals(fileName) == false)
                continue;
            _playerUnitStats = new UnitLoadStats();
            _playerUnitStats.name = fileName;
            _playerUnitStats.damage = Convert.ToSingle(unitFile.GetAttribute("GunDamage"));
            _playerUnitStats.health = Convert.ToSingle(unitFile.GetAttribute("Health"));
            break;
        }
        if (_playerUnitStats == null)
        {
            Debug.LogError("Cant find current player unit stats!!!");
            return;
        }
    }

    /// <summary>
    /// Linear search returning the first entry of the given type, or null when no stats were loaded
    /// for this level.
    /// </summary>
    private UnitLoadStats GetUnitLoadStats(TechniqueTypes unitType)
    {
        if (_enemyUnits == null)
            return null;
        foreach (var unit in _enemyUnits)
        {
            if (unit.type == unitType)
                return unit;
        }
        return null;
    }

    private void LoadLevelParameters(string gameUnitsStatsXMLText)
    {
        if (gameUnitsStatsXMLText.Trim().Equals(string.Empty))
        {
            Debug.LogError("Cant find any game units stats!!!");
            return;
        }

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(gameUnitsStatsXMLText);
        XmlElement rootFile = xmlDoc.DocumentElement;

        // Reads the first Levels element; each of its children is one level, identified by its
        // Name attribute.
        var level = (XmlElement)rootFile.GetElementsByTagName("Levels")[0];
        var array = level.ChildNodes;
        foreach (XmlElement levelFile in array)
        {
            var fileName = levelFile.GetAttribute("Name");
            // Only the entry named like the loaded scene is used, and the loop stops after it, so
            // any later entry with the same name is ignored.
            if (fileName.Equals(levelName) == false)
                continue;
            _enemyUnits = new List<UnitLoadStats>();
            var file = (XmlElement)levelFile.GetElementsByTagName("EnemyTypes")[0];
            foreach (XmlElement unitFile in file.ChildNodes)
            {
                UnitLoadStats stats = new UnitLoadStats();
                // Each enemy Name attribute is turned into a TechniqueTypes value, the key that
                // GetUnitLoadStats later matches against.
                stats.type = TechniqueByType.GetTechniqueTypeByName(unitFile.GetAttribute("Name"));
                stats.damage = Convert.ToSingle(unitFile.GetAttribute("Damage"));
                stats.health = Convert.ToSingle(unitFile.GetAttribute("Health"));
                _enemyUnits.Add(stats);
            }
            break;
        }
        if (_enemyUnits == null)
        {
            Debug.LogError("Cant find any enemy units stats!!!");
            return;
        }
    }


    private Localization _localization;
    private SpawnPlayer _playerSpawner;
}
