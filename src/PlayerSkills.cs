/*
 * Runs the skill store. Each GUNSKILLS entry ties a skill to its UI tile and its per-level stats,
 * and all progress is kept in PlayerPrefs under the skill name (its level), name+"_avariable",
 * name+"_GunSkillActive", "rocket_currActive" and "ActiveGun". Start hooks each tile's button to
 * setSelectSkill, then a delayed coroutine selects the saved gun and snapshots these prefs to
 * StartLevelData.s. Selecting or upgrading writes prefs, and updatePlayerParams reads them back
 * and pushes stats onto PlayerScript.instance. ReturnSkills copies the snapshot back into
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf.Meta;

public class PlayerSkills : MonoBehaviour {

	[SerializeField]
	public List<GUNSKILLS> GunSkills = new List<GUNSKILLS>();
	public UILabel currPriceLabel;
	public UILabel storeMoneyLbl;
    public string defaultWeapon = "GUN_2_SHOT_SKILL";

    private const string CUR_GUN_KEY = "ActiveGun";
    private string currentGunName;

    /// <summary>
    /// Name of the last skill chosen through setSelectSkill. Choosing the same name again skips its
    /// selection branch, and the tile with this name keeps its frame.
    /// </summary>
    private string _prevSellectedSkillName = null;

	void Start () {
        this.initSkills();
        StartCoroutine(setSkillsParams());
    }

    /// <summary>
    /// The 0.01 s wait puts the gun selection on a later frame than initSkills, which has already
    /// cached each tile's frame and icon.
    /// </summary>
    IEnumerator setSkillsParams()
    {
        
        yield return new WaitForSeconds(.01f);
        
        this.currentGunName = PlayerPrefs.GetString(CUR_GUN_KEY, defaultWeapon);

        // The default weapon goes through SetDefaultGun, so it has a level, availability and an
        // active flag before it is selected.
        if (currentGunName == defaultWeapon)
        {
            SetDefaultGun();
        }
        else
        {
            this.setSelectSkill(currentGunName);
        }

		// Puts the rocket tiles' frames and icons in step with rocket_currActive after the gun
		// selection has changed frames.
		setSelectOnOff(); 

        SaveStartLevelSkills();
    }

    /// <summary>
    /// Takes the snapshot only while SaveLoadParams.firstLevelStart is non-zero. It resets that
    /// flag first, so later calls do nothing until the flag is raised again. Every entry is an int
    /// pref turned into a string, except ActiveGun, which holds the gun name.
    /// </summary>
    void SaveStartLevelSkills()
    {

        if (SaveLoadParams.firstLevelStart != 0)
        {
            SaveLoadParams.SetFirstLevelStart(0);
            AirstormSaves.AirstormSaves saveData = new AirstormSaves.AirstormSaves();
            saveData.saves = new List<AirstormSaves.PlayerSaveData>();

            for (int i = 0; i < GunSkills.Count; i++)
            {
                this.AddSaveData(GunSkills[i].name, ref saveData);
                this.AddSaveData(GunSkills[i].name + "_avariable", ref saveData);
                if (GunSkills[i].skillType == EPlayerSkills.gunSkill)
                {
                    this.AddSaveData(GunSkills[i].name + "_GunSkillActive", ref saveData);
                }
            }

            this.AddSaveData("rocket_currActive", ref saveData);
            this.AddSaveData("SuperSpeed", ref saveData);
            this.AddSaveData("SuperShield", ref saveData);
            this.AddSaveData("SuperBomb", ref saveData);
            this.AddSaveData("SuperShoot", ref saveData);
            this.AddSaveData("SuperShoot" + "_GunSkillActive", ref saveData);
            this.AddSaveData("SuperShieldActive", ref saveData);

            this.AddSaveData("money", ref saveData);
            this.AddSaveData("realMoney", ref saveData);
            this.AddSaveData("playerLives", ref saveData);

            // Stored as the name string; ReturnSkills matches this key to call SetString instead
            // of int.Parse.
            this.AddSaveData(CUR_GUN_KEY, currentGunName, ref saveData);

            string filePath = Path.Combine(Application.persistentDataPath, "StartLevelData.s");

            FileStream file_stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write);
            AirstormSerializer serializer_ = new AirstormSerializer();

            serializer_.Serialize(file_stream, saveData);
            // OpenOrCreate does not truncate an existing file, so cutting the length at the write
            // position drops old bytes when the new data is shorter.
            file_stream.SetLength(file_stream.Position);	//Size Update
            file_stream.Close();

        }
    }

    /// <summary>
    /// Adds money to both the "money" and "realMoney" entries of the snapshot and writes it back.
    /// For example, a stored "150" with money 50 becomes "200". If the file yields no data or no
    /// list, nothing is changed and the result is still written. A non-numeric value makes
    /// int.Parse throw.
    /// </summary>
    public static void AddStartLevelMoney(int money)
    {
        string filePath = Path.Combine(Application.persistentDataPath, "StartLevelData.s");

        FileStream file_stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Read);
        AirstormSerializer serializer_ = new AirstormSerializer();

        AirstormSaves.AirstormSaves saveData = serializer_.Deserialize(file_stream, null, typeof(AirstormSaves.AirstormSaves)) as AirstormSaves.AirstormSaves;
        file_stream.Close();
        if ((saveData != null) && (saveData.saves != null))
        {
            for (int i = 0; i < saveData.saves.Count; i++)
            {
                if (saveData.saves[i].name == "money")
                {
                    saveData.saves[i].value = (int.Parse(saveData.saves[i].value) + money).ToString();
                }
                else if (saveData.saves[i].name == "realMoney")
                {
                    saveData.saves[i].value = (int.Parse(saveData.saves[i].value) + money).ToString();
                }
            }
        }
        // The file is reopened for writing, with the same length cut as in SaveStartLevelSkills.
        file_stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write);
        serializer_.Serialize(file_stream, saveData);
        file_stream.SetLength(file_stream.Position);	//Size Update
        file_stream.Close();

    }

    /// <summary>
    /// Restores every snapshot entry into PlayerPrefs: ActiveGun as a string, and all others parsed
    /// as ints. When resetLives is set, the bought extra lives are cleared and the lives count goes
    /// back to its default.
    /// </summary>
    public void ReturnSkills(bool resetLives)
    {
        string filePath = Path.Combine(Application.persistentDataPath, "StartLevelData.s");

        FileStream file_stream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Read);
        AirstormSerializer serializer_ = new AirstormSerializer();

        AirstormSaves.AirstormSaves saveData = serializer_.Deserialize(file_stream, null, typeof(AirstormSaves.AirstormSaves)) as AirstormSaves.AirstormSaves;
        file_stream.Close();
        if ((saveData != null) && (saveData.saves != null))
        {
            for (int i = 0; i < saveData.saves.Count; i++)
            {
                if (saveData.saves[i].name == CUR_GUN_KEY)
                {
                    PlayerPrefs.SetString(saveData.saves[i].name, saveData.saves[i].value);                    
                }
                else {
                    PlayerPrefs.SetInt(saveData.saves[i].name, int.Parse(saveData.saves[i].value));
                }
            }
        }
        if (resetLives)
        {
            PlayerPrefs.SetInt("AddLife", 0);
            SaveLoadParams.SetDefaulLivesNumber();
        }
    }

    void AddSaveData(string name, string value, ref AirstormSaves.AirstormSaves saveData)
    {
        AirstormSaves.PlayerSaveData sd = new AirstormSaves.PlayerSaveData();
        sd.name = name;
        sd.value = value;
        saveData.saves.Add(sd);
    }

    /// <summary>
    /// Reads the int pref, or 0 when it is missing, and stores it as text.
    /// </summary>
    void AddSaveData(string name, ref AirstormSaves.AirstormSaves saveData)
    {
        AddSaveData(name, PlayerPrefs.GetInt(name, 0).ToString(), ref saveData);
    }

	/// <summary>
	/// Resets every skill's level, availability and gun-active flag to 0. SuperShield and SuperBomb
	/// are set to 1 while the other super values go to 0, and the current gun returns to
	/// defaultWeapon.
	/// </summary>
	public void ClearSkills()
	{
		for(int i=0;i<GunSkills.Count;i++)
		{
			PlayerPrefs.SetInt(GunSkills[i].name, 0);
			PlayerPrefs.SetInt(GunSkills[i].name+"_avariable", 0);

            if (GunSkills[i].skillType == EPlayerSkills.gunSkill)
			{
				PlayerPrefs.SetInt(GunSkills[i].name+"_GunSkillActive", 0);
			}
		}
		PlayerPrefs.SetInt("rocket_currActive", 0);
		PlayerPrefs.SetInt("SuperSpeed", 0);
		PlayerPrefs.SetInt("SuperShield", 1);
		PlayerPrefs.SetInt("SuperBomb", 1);
		PlayerPrefs.SetInt("SuperShoot", 0);
		PlayerPrefs.SetInt("SuperShoot_GunSkillActive", 0);
		PlayerPrefs.SetInt("SuperShieldActive", 0);		
        PlayerPrefs.SetString(CUR_GUN_KEY, defaultWeapon);
	}

    /// <summary>
    /// Caches each tile's GUI parts and points its UIButtonMessage at setSelectSkill with the
    /// skill's name, so a tap selects that skill. A tile without the component is still cached but
    /// not wired.
    /// </summary>
    public void initSkills()
    {
        for (int i = 0; i < GunSkills.Count; i++)
        {

            Transform t = GunSkills[i].GUIObject;
            GunSkills[i].GetSelectionGUI();
            UIButtonMessage mes = t.GetComponent<UIButtonMessage>();
            if (mes) {
                mes.target = this.gameObject;
                mes.functionName = "setSelectSkill";
                mes.SendValue = GunSkills[i].name;
            }
        }
    }

    /// <summary>
    /// Refreshes the tiles, then applies each skill's stats. The level pref is -1 when unset, and
    /// level_i = pref - 1 indexes subLevel, so pref 3 uses subLevel[2].
    /// </summary>
    public void updatePlayerParams()
    {            
        UpdateSkills();

		for(int i = 0; i < GunSkills.Count; i++)
		{
			
			int pref_i = PlayerPrefs.GetInt(GunSkills[i].name, -1);
            int level_i = pref_i - 1;
			
            // For super skills the pref holds a count, not a level, so level_i is clamped to 0 and
            // the count itself is read again below.
            if (GunSkills[i].skillType == EPlayerSkills.superSkill)
            {
            	if (level_i < 0)
                	level_i = 0;
                switch (GunSkills[i].name)
                {
                	case "SuperSpeed":
                		int countSuperSpeed = PlayerPrefs.GetInt("SuperSpeed");
		                if(countSuperSpeed > 0)
		                {
		                    PlayerScript.instance.SuperSpeed();
		                }
                    break;
                    case "SuperShield":
                		int countSuperShield = PlayerPrefs.GetInt("SuperShield");
                		if(countSuperShield > 0)
		                {
		                    PlayerScript.instance.SuperShieldCount = countSuperShield;
		                    PlayerScript.instance.SuperShield();
		                }
                    break;
                    case "SuperBomb":
                		int countSuperBomb = PlayerPrefs.GetInt("SuperBomb");
                		
                		if(countSuperBomb > 0)
		                {
		                    PlayerScript.instance.SuperBombCnt = countSuperBomb;
		                    PlayerScript.instance.SuperBomb();
		                }
                    break;
                    case "SuperShoot":
                        // SuperShoot acts only on a positive active value. cleanActiveGun turns
                        // off the other non-selected guns before its turret is spawned.
                        int checkActive = PlayerPrefs.GetInt("SuperShoot" + "_GunSkillActive", -1);
                        
                        if (checkActive > 0)
						{
							this.cleanActiveGun();
							GunSkills[i].GunSkillActive = true;
                            PlayerScript.instance.currentTUREL = GunSkills[i].type;
                            PlayerScript.instance.SuperShoot();
                            PlayerScript.instance.SpawnTurel();
                        }
                    break;
                }
            }
			// For the other skill types, pref 0 (not bought) gives level_i -1 and is skipped, so
			// only levels 1 and up apply stats.
			if(pref_i >= 0 && GunSkills[i].avariable && level_i >= 0)
			{
                if(GunSkills[i].skillType == EPlayerSkills.shield)
				{
					PlayerScript.instance.ShieldSkillRespawnTime = GunSkills[i].subLevel[level_i].gunDelay;
					PlayerScript.instance.ShieldSkillTime = GunSkills[i].subLevel[level_i].heath;
					PlayerScript.instance.EnableShieldSkill();
				}
				if(GunSkills[i].skillType == EPlayerSkills.engine)
				{
					if(GunSkills[i].name == "EngineUP_DOWN")
					{						
						// speed is a float divided by 100, so a speed of 25 gives 0.25.
						PlayerScript.instance.IncreaseVerticalSpeed(GunSkills[i].subLevel[level_i].speed/100);
					}
					if(GunSkills[i].name == "Engine_RIGHT_LEFT")
					{
						PlayerScript.instance.IncreaseHorizontalSpeed(GunSkills[i].subLevel[level_i].speed/100);
					}
				}
				if(GunSkills[i].skillType == EPlayerSkills.repair)
				{
					PlayerScript.instance.RepairSkillCount = PlayerPrefs.GetInt("RepairSkill", 0);
					PlayerScript.instance.RepairSkillEnable();
				}
				if(GunSkills[i].skillType == EPlayerSkills.gunSkill)
				{
                    // A missing active flag counts as active (default 1). setActiveGun writes 2
                    // and cleanActiveGun writes 0, so only 0 or less turns a gun off.
                    int checkActive = PlayerPrefs.GetInt(GunSkills[i].name+"_GunSkillActive", 1);
					if(checkActive > 0)
					{
						GunSkills[i].GunSkillActive = true;
						// This is the same value as level_i, the zero-based index into subLevel.
						PlayerScript.instance.turelLevel = PlayerPrefs.GetInt(GunSkills[i].name, 0) - 1;
						PlayerScript.instance.currentTUREL = GunSkills[i].type;
                        PlayerScript.instance.turelSpeed = GunSkills[i].subLevel[level_i].speed;
						PlayerScript.instance.turelDamage = GunSkills[i].subLevel[level_i].damage;
						PlayerScript.instance.turelDelay = GunSkills[i].subLevel[level_i].gunDelay;
						PlayerScript.instance.SpawnTurel();
					}
				}
                if(GunSkills[i].skillType == EPlayerSkills.autoTurret)
                {
                    PlayerScript.instance.TurretSkillDamage = GunSkills[i].subLevel[level_i].damage;
                    PlayerScript.instance.TurretSkillSpeed = GunSkills[i].subLevel[level_i].speed;
                    PlayerScript.instance.turretDelay = GunSkills[i].subLevel[level_i].gunDelay;
                    PlayerScript.instance.EnableAutoTurret();
                }
				
				if(GunSkills[i].skillType == EPlayerSkills.rocket)
				{
					// rocket_currActive is 0 for none, 1 for ROCKET_AI and 2 for ROCKET_NO_AI.
					// Enabling one kind disables the other.
					int checkActive = PlayerPrefs.GetInt("rocket_currActive", 0);
					
					if(GunSkills[i].name == "ROCKET_AI" && checkActive == 1)
					{
						PlayerScript.instance.ROCKET_AI_Damage = GunSkills[i].subLevel[level_i].damage;
						PlayerScript.instance.ROCKET_AI_Speed = GunSkills[i].subLevel[level_i].speed;
						PlayerScript.instance.Interval_AI = GunSkills[i].subLevel[level_i].gunDelay;
						
						PlayerScript.instance.EnableAIRocket();
						
						PlayerScript.instance.DisableNoAIRocket();
						Debug.Log("Player.EnableAIRocket()");
					}
					else if(GunSkills[i].name == "ROCKET_NO_AI" && checkActive == 2)
					{
						PlayerScript.instance.ROCKET_NO_AI_Damage = GunSkills[i].subLevel[level_i].damage;
						PlayerScript.instance.ROCKET_NO_AI_Speed = GunSkills[i].subLevel[level_i].speed;
						PlayerScript.instance.Interval_NO_AI = GunSkills[i].subLevel[level_i].gunDelay;
						
						PlayerScript.instance.EnableNoAIRocket ();
						
						PlayerScript.instance.DisableAIRocket();
						Debug.Log("Player.EnableNoAIRocket()");
					}					
					else if(checkActive == 0)
					{
						// With no rocket chosen, both kinds are disabled. This runs once for each
						// bought rocket skill.
						PlayerScript.instance.DisableNoAIRocket();
						PlayerScript.instance.DisableAIRocket();
					}
				}
				if(GunSkills[i].skillType == EPlayerSkills.bomb)
				{
					
					// The bomb reuses SubLevels fields: heath holds its size and speed holds its
					// radius.
					PlayerScript.instance.bombDamage = GunSkills[i].subLevel[level_i].damage;
					PlayerScript.instance.bombRespawnTime = GunSkills[i].subLevel[level_i].gunDelay;
					PlayerScript.instance.bombSize = GunSkills[i].subLevel[level_i].heath;
					PlayerScript.instance.bombRadius = GunSkills[i].subLevel[level_i].speed;
				}
				
				if(GunSkills[i].skillType == EPlayerSkills.helpPlanes)
				{
					// The cast drops the fraction, so a damage of 12.7 becomes 12.
					PlayerScript.instance.HelpPlanesDamage = (int)GunSkills[i].subLevel[level_i].damage;
					PlayerScript.instance.HelpPlanesCooldown = GunSkills[i].subLevel[level_i].gunDelay;
					PlayerScript.instance.HelpPlanesSpeed = GunSkills[i].subLevel[level_i].speed;
					
					PlayerScript.instance.EnableHelpPlanes();
				}
			}
		
		}
	}

    private void HideGreenBorde()
    {
        for(int i = 0; i < GunSkills.Count; i++)
        {
            GunSkills[i].EnableFrame(false);
        }
    }

    public void SelectCurrentGun()
    {
        this.setSelectSkill(currentGunName);
    }

	public void SelectCurrentRocket()
	{
		// A value of 0 selects neither rocket tile.
		int cur = PlayerPrefs.GetInt("rocket_currActive", 0);
		if(cur == 2)
		{
			this.setSelectSkill("ROCKET_NO_AI");
		}
		else if(cur == 1)
		{
			this.setSelectSkill("ROCKET_AI");
		}
	}

    /// <summary>
    /// Only an available skill whose name differs from the previous choice is selected. Other
    /// selections are cleared, a gun becomes active, the price for its next level is shown, and a
    /// bought rocket becomes the active rocket. Other tiles lose their frame unless they carry the
    /// previous name. updatePlayerParams runs at the end even when nothing matched.
    /// </summary>
    public void setSelectSkill(string name)
    {
		for(int i = 0; i < GunSkills.Count; i++)
		{
			if(GunSkills[i].name == name && GunSkills[i].avariable && this._prevSellectedSkillName != name)
			{	
                Debug.Log("skill name = " + name);
                _prevSellectedSkillName = name;
				this.cleanSelectSkill();
                GunSkills[i].Select(true);
				if(GunSkills[i].skillType == EPlayerSkills.gunSkill && GunSkills[i].avariable)//select guns
				{
					setActiveGun();
				}
				// The stored level is the index of the next purchase, so level 2 shows
				// subLevel[2].money, the price of level 3. Level 6 (the maximum) has no price and
				// is only logged.
				int level_i = PlayerPrefs.GetInt(GunSkills[i].name, -1);
					if (level_i <= 5 && level_i >=0)
					{
						currPriceLabel.text = GunSkills[i].subLevel[level_i].money.ToString();
					}
					else
					{
						Debug.Log("Check Level" + level_i);
					}
						enableRockets(GunSkills[i]);
				
			}else
			{
				if(GunSkills[i].name == currentGunName)
				{
					Debug.Log(GunSkills[i].avariable);
				}
				
				if(_prevSellectedSkillName != GunSkills[i].name)
				{
					GunSkills[i].EnableFrame(false);
				}
			}
		}
        this.updatePlayerParams();
    }
	/// <summary>
	/// A rocket skill bought at least once becomes the active rocket and the rocket frames are
	/// refreshed. Any other skill leaves rocket_currActive unchanged.
	/// </summary>
	private void enableRockets(GUNSKILLS skill)
	{
		int level_i = PlayerPrefs.GetInt(skill.name, -1);
	
		if(level_i > 0)
		{
			if(skill.name == "ROCKET_AI")
			{
				PlayerPrefs.SetInt("rocket_currActive", 1);
					setSelectOnOff();
			}
			else if(skill.name == "ROCKET_NO_AI")
			{
				PlayerPrefs.SetInt("rocket_currActive", 2);
					setSelectOnOff();
			}
		}
	}

	/// <summary>
	/// Only the rocket tile that matches rocket_currActive keeps its frame and icon; the other
	/// rocket tile loses both.
	/// </summary>
	private void setSelectOnOff()
	{

		for(int i = 0; i < GunSkills.Count ; i++)
		{
            if(GunSkills[i].name == "ROCKET_AI" || GunSkills[i].name == "ROCKET_NO_AI")
            {
                
                int pref = PlayerPrefs.GetInt("rocket_currActive", 0);
                if (pref == 2 && GunSkills[i].name == "ROCKET_NO_AI" || pref == 1 && GunSkills[i].name == "ROCKET_AI")
                {
                    GunSkills[i].EnableFrame(true);
                    GunSkills[i].EnableSelectionIcon(true);
                }
                else
                {
                    GunSkills[i].EnableFrame(false);
                    GunSkills[i].EnableSelectionIcon(false);
                }
            }
			
		}
	}

    /// <summary>
    /// Clears the frame, icon and Selected flag of every selected tile.
    /// </summary>
    private void cleanSelectSkill()
    {
        for(int i = 0; i < GunSkills.Count; i++)
        {
            if(GunSkills[i].Selected)
            {
                GunSkills[i].Select(false);
            }
        }
    }

	/// <summary>
	/// A selected gun skill that is available and at level 1 or higher becomes the active gun: its
	/// flag becomes 2, it is saved as ActiveGun, and its frame is shown. Only then does
	/// cleanActiveGun turn off the other guns. If no selected gun qualifies, nothing changes.
	/// </summary>
	public void setActiveGun()
	{
		bool gunActivated = false;
		for(int i = 0; i < GunSkills.Count; i++)
		{
			if(GunSkills[i].Selected && GunSkills[i].skillType == EPlayerSkills.gunSkill )
			{
				int level_i = PlayerPrefs.GetInt(GunSkills[i].name, -1);
				int level_j = level_i - 1;
				if(level_i >= 0 && GunSkills[i].avariable && level_j >= 0)
				{
                    GunSkills[i].GunSkillActive = true;
					PlayerPrefs.SetInt(GunSkills[i].name+"_GunSkillActive", 2);
					currentGunName = GunSkills[i].name;
                    PlayerPrefs.SetString(CUR_GUN_KEY, currentGunName);
					
					GunSkills[i].EnableFrame(true);
					gunActivated = true;
				}
			}
		}
		//Clean other activated skills
		if(gunActivated)
		{
			cleanActiveGun();
		}
	}
	
	private void cleanActiveGun()
	{
		for(int i = 0; i < GunSkills.Count; i++)
		{
			// The current gun is spared because it is Selected, so this must run after the
			// selection is made.
			if(GunSkills[i].GunSkillActive && GunSkills[i].skillType == EPlayerSkills.gunSkill  && !GunSkills[i].Selected)
            {
            	GunSkills[i].GunSkillActive = false;
            	PlayerPrefs.SetInt(GunSkills[i].name+"_GunSkillActive", 0);
            	GunSkills[i].EnableFrame(false);
			}
		}
	}

    /// <summary>
    /// Buys the next level of each selected, available skill. The stored level (0 if unset) indexes
    /// subLevel for the price and then grows by one. For example, level 2 with 1500 money and a
    /// subLevel[2] price of 1000 becomes level 3 with 500 left. Levels stop at 6.
    /// </summary>
    public void addLevelSubSkill()
    {
        for (int i = 0; i < GunSkills.Count; i++)
        {
            if (GunSkills[i].Selected && GunSkills[i].avariable)
            {
                int nowSubLevel = PlayerPrefs.GetInt(GunSkills[i].name, 0);
                Debug.Log(GunSkills[i].name + " checkLevel = " + nowSubLevel);
                if (nowSubLevel < 6 && GunSkills[i].subLevel[nowSubLevel].money <= PlayerScript.instance.playerMoney)
                {
                    if (GunSkills[i].skillType != EPlayerSkills.superSkill && nowSubLevel >= 6)
                    {
                        Debug.Log("Max level");
                        break;
                    }
                    PlayerScript.instance.playerMoney -= GunSkills[i].subLevel[nowSubLevel].money;
					SaveLoadParams.plMoney = PlayerScript.instance.playerMoney;
					// After spending, realMoney is clamped so it never exceeds plMoney: realMoney
					// 800 with plMoney 500 becomes 500.
					if(SaveLoadParams.realMoney > SaveLoadParams.plMoney)
					{
						SaveLoadParams.realMoney = SaveLoadParams.plMoney;
					}
                    storeMoneyLbl.text = PlayerScript.instance.playerMoney.ToString();
                    // An addLife purchase also grants a life right away, on top of raising the
                    // level.
                    if (GunSkills[i].skillType == EPlayerSkills.addLife)
                    {
                        PlayerScript.instance.AddLife();
                    }
                    int openState = nowSubLevel + 1;
                    Debug.Log(GunSkills[i].name + " checkSubLevel = " + openState);
                    if (openState <= 6)
                    {
                        PlayerPrefs.SetInt(GunSkills[i].name, openState);
						this.enableRockets(GunSkills[i]);
						if(GunSkills[i].skillType == EPlayerSkills.gunSkill)
                        {
							this.setActiveGun();
						}
                    }
                    else
                    {
                        break;
                    }

                    // Each open_id entry of the bought skill unlocks the unavailable skill whose
                    // id matches, once the new level equals NeedSubLevel. For example, {SkillID 4,
                    // NeedSubLevel 3} unlocks the skill with id 4 when this skill reaches level 3.
                    for (int j = 0; j < GunSkills.Count; j++)
                    {
                        for (int idx = 0; idx < GunSkills[i].open_id.Length; idx++)
                        {
                            if (!GunSkills[j].avariable && GunSkills[j].id == GunSkills[i].open_id[idx].SkillID && openState == GunSkills[i].open_id[idx].NeedSubLevel)
                            {
                                PlayerPrefs.SetInt(GunSkills[j].name + "_avariable", 1);
                                GunSkills[j].avariable = true;
                            }
                        }
                    }
                }else if (nowSubLevel < 6 && GunSkills[i].subLevel[nowSubLevel].money > PlayerScript.instance.playerMoney) {
                    // When the price is more than the player's money, the store on the EndLevel
                    // object is opened, but only if that object exists.
                    GameObject endLevel = GameObject.Find("EndLevel");
                    
                    if (endLevel) {
                        endLevel.GetComponent<EndLevelPopup>().openStore();
                    }
                }
            }
        }

        this.updatePlayerParams();
    }

	/// <summary>
	/// Refreshes each tile from prefs: the level pips, full alpha and availability when _avariable
	/// is 1, and half alpha when the skill is unbought and unavailable. The price of the next level
	/// is shown for levels 0 to 5. A skill never loses availability here.
	/// </summary>
	public void UpdateSkills()
	{
		for(int i = 0; i < GunSkills.Count; i++)
		{
			int level = PlayerPrefs.GetInt(GunSkills[i].name, 0);
			GunSkills[i].SetSkillLevelGUI(level);
			UISprite currentGunObject = GunSkills[i].GUIObject.GetComponent<UISprite>();
			if (PlayerPrefs.GetInt(GunSkills[i].name + "_avariable", 0) == 1)
			{
				currentGunObject.alpha = 1f;
				GunSkills[i].avariable = true;
			}
			if (level == 0 && !GunSkills[i].avariable)
			{
				currentGunObject.alpha = 0.5f;
			}
			// Each tile needs a child named "Price" holding a UILabel.
			UILabel priceLabel = GunSkills[i].GUIObject.FindChild("Price").GetComponent<UILabel>();
			if (GunSkills[i].subLevel.Count > 0 && level >= 0 && level < 6)
			{
				priceLabel.text = GunSkills[i].subLevel[level].money.ToString();
                
				if (GunSkills[i].Selected)
				{
					currPriceLabel.text = GunSkills[i].subLevel[level].money.ToString();
				}
			}
			if (!GunSkills[i].Selected)
			{
				GunSkills[i].EnableSelectionIcon(false);
			}
		}
	}

	/// <summary>
	/// Keeps an existing level above 1 and otherwise sets 1, so a stored 3 stays 3 while a missing
	/// or 0 level becomes 1. The weapon is then marked active and available before it is selected.
	/// </summary>
	private void SetDefaultGun()
	{
		int wasActivatedBullet = PlayerPrefs.GetInt(defaultWeapon, 1);
		PlayerPrefs.SetInt(defaultWeapon, (wasActivatedBullet > 1) ? wasActivatedBullet : 1);
		PlayerPrefs.SetInt(defaultWeapon + "_GunSkillActive", 1);
		PlayerPrefs.SetInt(defaultWeapon + "_avariable", 1);
		this.setSelectSkill(defaultWeapon);
	}

    [System.Serializable]
    public class SubLevels
    {
        public float damage;
        public float speed;
        public float heath;
        public float gunDelay;
		public int money = 1000;
    }

	[System.Serializable]
	public class OpenIdLevel
	{
		public int SkillID;
		public int NeedSubLevel;
	}

	[System.Serializable]
	public class GUNSKILLS
	{
		public string name = string.Empty;//skill name
		public Transform GUIObject;
		public int id;
		public int need_sub_level_to_open = 3;
		public int open_id_this_subLevel = 3;
        public OpenIdLevel[] open_id;
        public PlayerScript.TUREL_TYPE type;
		//TURELL TYPE
		public EPlayerSkills skillType;
        public List<SubLevels> subLevel = new List<SubLevels>();
        private GameObject selectFrame;        
        private GameObject selectIcon;
		public bool GunSkillActive;
		public bool avariable;
        
        private UISprite[] subLevelGUI;
        public bool Selected;
        /// <summary>
        /// GUIObject must have children named "SelectSpr", "ActiveGun" and "SubLevel". This must
        /// run before Select, EnableFrame, EnableSelectionIcon or SetSkillLevelGUI.
        /// </summary>
        public void GetSelectionGUI()
        {
            this.selectIcon = GUIObject.FindChild("SelectSpr").gameObject;
			this.selectFrame = GUIObject.FindChild("ActiveGun").gameObject;
            Transform subLevelTransform = GUIObject.FindChild("SubLevel");
            subLevelGUI = subLevelTransform.GetComponentsInChildren<UISprite>();
            
        }

        /// <summary>
        /// Shows the first level sprites and hides the rest, so level 2 with six sprites shows two;
        /// a level of 0 or less hides them all.
        /// </summary>
        public void SetSkillLevelGUI(int level)
        {
            for (int i = 0; i < subLevelGUI.Length; i++)
            {
                if (i < level)
                {
                    subLevelGUI[i].enabled = true;
					
                }
                else
                {
                    subLevelGUI[i].enabled = false;

                }
            }
        }

        /// <summary>
        /// Changes the frame, the icon and Selected together. EnableFrame and EnableSelectionIcon
        /// each change one visual and leave Selected untouched.
        /// </summary>
        public void Select(bool select)
        {
            this.selectFrame.SetActive(select);
            this.selectIcon.SetActive(select);
            this.Selected = select;
        }
		
		public void EnableFrame(bool enable)
		{
			this.selectFrame.SetActive(enable);
		}
		
		public void EnableSelectionIcon(bool enable)
		{
			this.selectIcon.SetActive(enable);
		}

    }


    /// <summary>
    /// Starts a Google Play in-app purchase for the named super skill. Shield and bomb purchases
    /// start only while the stored count plus one is at most 6. The method returns false in every
    /// case.
    /// </summary>
    private bool CheckSuperSkills(GUNSKILLS obj)
    {
        switch (obj.name)
        {
            case "SuperSpeed":
                GoogleIAB.purchaseProduct("super_speed");
                break;
            case "SuperShield":
        		int countShield = PlayerPrefs.GetInt("SuperShield") + 1;
                if (countShield <= 6)
                {
                    GoogleIAB.purchaseProduct("super_shied");
                }

                break;
            case "SuperBomb":
        		int countBomb = PlayerPrefs.GetInt("SuperBomb") + 1;
        		
                if (countBomb <= 6)
                {
                    GoogleIAB.purchaseProduct("super_bomb");
                }

                break;
            case "SuperShoot":
                GoogleIAB.purchaseProduct("super_shoot");
                break;
        }
        return false;
    }

    /// <summary>
    /// Grants SuperShoot by setting its level, active flag and availability, then makes it the only
    /// selected skill before activating it.
    /// </summary>
    public void buySuperShoot()
    {

        PlayerPrefs.SetInt("SuperShoot", 1);
        PlayerPrefs.SetInt("SuperShoot_GunSkillActive", 1);
		PlayerPrefs.SetInt("SuperShoot_avariable", 1);
		this.cleanSelectSkill();
		for(int i=0; i < GunSkills.Count; i ++)
		{
			if("SuperShoot" == GunSkills[i].name)
			{
				// Only SuperShoot stays selected, so setActiveGun activates it and turns off the
				// other guns.
				GunSkills[i].Selected = true;
			}
		}
        // The other guns are turned off here because SuperShoot is now the selected gun.
        this.setActiveGun();
    }
}
