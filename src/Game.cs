/*
 * Runs one level of a tap-to-shoot defence game. OnEnable resets per-level state from the static
 * Settings and may spawn a boss. Update then drives each frame: pausing, air-support charging,
 * touch shooting, removing finished enemies and innocents, spawning waves and innocents, and the
 * health-zero flow of repair kit, truck explosion and level failure. Enemies, innocents and the
 * boss sit in the shared `enemies`, `innocents` and `boss` fields, which the query methods read
 * for other components. The static pause flag is read through IsPaused, and the coroutines use it
 * to stop their timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	private const int ENEMY_LAYER = 9;
	private const int BACK_LAYER = 10;
	private const int MENU_LAYER = 8;
	/// <summary>
	/// Bit masks for Physics raycasts: 1 &lt;&lt; 9 is 512, so only colliders on layer 9 match. The
	/// back mask, 1 &lt;&lt; 10 = 1024, matches only layer 10.
	/// </summary>
	private const int m_EnemyLayerMask = 1 << ENEMY_LAYER;
	private const int m_BackLayerMask = 1 << BACK_LAYER;

    public MenuController menuController;
    /// <summary>
    /// Static, so IsPaused can be read without a Game reference. It persists across level loads
    /// until UnPause or ClearLevel resets it.
    /// </summary>
    private static bool isPaused = false;
    public ParallaxManager[] parallaxManager;
    public HUD hud;
    /// <summary>
    /// Scroll offset handed to the active ParallaxManager each frame. It only ever decreases, by 8
    /// units per second.
    /// </summary>
    private float camPos;
    public Camera gameCamera;
    public tk2dCamera tk2dCam;

    /// <summary>
    /// Tears down the level before leaving it. Boxes and explosive barrels are not destroyed, but
    /// the list that held them is still cleared. The method also undoes a pause by re-enabling
    /// every animator that TriggerPause disabled.
    /// </summary>
    public void ClearLevel(){
        for(int i = innocents.Count-1; i >= 0; i--){
            Destroy(innocents[i].gameObject);
        }
        innocents.Clear();
        for(int i = enemies.Count-1; i >= 0; i--){
            if(!(enemies[i] is Box || enemies[i] is ExplosiveBarrel)){
                Destroy(enemies[i].gameObject);
            }
        }
        if(boss != null){
            Destroy(boss.gameObject);
        }
        enemies.Clear();
        isPaused = false;
        Animator[] anims = (Animator[]) GameObject.FindObjectsOfType(typeof(Animator));
        for(int i=0; i<anims.Length; i++){
            anims[i].enabled = true;
        }
        tk2dSpriteAnimator[] tk2danims = (tk2dSpriteAnimator[]) GameObject.FindObjectsOfType(typeof(tk2dSpriteAnimator));
        for(int i=0; i<tk2danims.Length; i++){
            tk2danims[i].enabled = true;
        }
        boxDrop.SetActive(false);
        dropItem[2].gameObject.SetActive(false);
        StopCoroutine(DropABox());
    }
	/// <summary>
	/// Each wave gets one roll: Random.Range(0, 100) returns 0..99, so 33 of 100 values pass (a 33%
	/// chance). At most two boxes are scheduled per level.
	/// </summary>
	private void TestBoxSpawn () {
		if(boxesThisLevel < 2 && Random.Range(0, 100) < 33){
            StartCoroutine(DropABox());
            boxesThisLevel++;
        }
	}
    /// <summary>
    /// Waits waitTime seconds of unpaused time, checked once per frame at end of frame, then shows
    /// the box drop. If a box is already showing, the counter is handed back so a later wave can
    /// schedule another. Example: with waitTime 3 and a 1-second pause, the box appears after about
    /// 4 real seconds.
    /// </summary>
    private IEnumerator DropABox(float waitTime = 5){
        float time = 0;
        while(time < waitTime){
            yield return new WaitForEndOfFrame();
            if(!isPaused){
                time += Time.deltaTime;
            }
        }
        // If the Game object has been deactivated, nothing is shown and the count is not returned.
        if(gameObject.activeSelf){
            if(!boxDrop.activeSelf){
                boxDrop.SetActive(true);
            }else{
                boxesThisLevel--;
            }
        }
    }
    /// <summary>
    /// Clears the static flag and re-enables every Animator and tk2dSpriteAnimator that
    /// FindObjectsOfType returns, undoing what TriggerPause disabled.
    /// </summary>
    public void UnPause(){
        isPaused = false;
        hud.HidePauseScreen();
        Animator[] anims = (Animator[]) GameObject.FindObjectsOfType(typeof(Animator));
        for(int i=0; i<anims.Length; i++){
            anims[i].enabled = true;
        }
        tk2dSpriteAnimator[] tk2danims = (tk2dSpriteAnimator[]) GameObject.FindObjectsOfType(typeof(tk2dSpriteAnimator));
        for(int i=0; i<tk2danims.Length; i++){
            tk2danims[i].enabled = true;
        }
    }
    /// <summary>
    /// Toggles pause. Pausing freezes animation by disabling animators found in the scene. Gameplay
    /// timing stops because Update and the coroutines check IsPaused.
    /// </summary>
    public void TriggerPause(){
        if(!isPaused){
            isPaused = !isPaused;
            hud.ShowPauseScreen();
            Animator[] anims = (Animator[]) GameObject.FindObjectsOfType(typeof(Animator));
            for(int i=0; i<anims.Length; i++){
                anims[i].enabled = false;
            }
            tk2dSpriteAnimator[] tk2danims = (tk2dSpriteAnimator[]) GameObject.FindObjectsOfType(typeof(tk2dSpriteAnimator));
            for(int i=0; i<tk2danims.Length; i++){
                tk2danims[i].enabled = false;
            }
        }else{
            UnPause();
        }
    }
    public static bool IsPaused(){
        return isPaused;
    }

    /// <summary>
    /// Air support charges from 0 up to airSupportRechargeTime. The HUD shows airSupportTime /
    /// airSupportRechargeTime as a 0..1 fill.
    /// </summary>
    public float airSupportTime;
    public float airSupportRechargeTime;
    public Camera menuCamera;
	public Gun gun;
	private bool shooting;
	public List<Shootable> enemies;
	public List<Shootable> innocents;
	private Boss boss;
	public GameObject groundLanes;
	public GameObject airLanes;
	public GameObject boatLanes;
	public GameObject railLanes;
	public GameObject truck;
	public GameObject innocentLane;
	public GameObject boxDrop;
	public AirSupport[] airSupport;
	public DropItem[] dropItem;
	public GameObject[] shields;
	public Enemy[] enemyPrefabs;
	public Boss[] bossPrefabs;
	public GameObject[] innocentPrefabs;
	public Turret[] turrets;
	/// <summary>
	/// Per-level wave table from Waves.waves: each row is one wave, and each entry is an index into
	/// enemyPrefabs.
	/// </summary>
	private int[][] waveData;
	/// <summary>
	/// Index of the next row of waveData to spawn. SpawnNextWave advances it, and SpawnNextBossWave
	/// leaves it as is.
	/// </summary>
	private int wavePhase;
	private float finishTime;
	/// <summary>
	/// Seconds spent in the death sequence after the repair screen was declined. The level fails
	/// once it exceeds 3.
	/// </summary>
	private float deathTime;
	private int ammo;
	private int maxAmmo;
	public Explosion explosion;
    public Explosion2 explosion2;
    public GameObject defender1;
    public GameObject defender2;
	public GameObject innocentStartPos;
	private bool bossLevel;
	private float innocentTime;
	/// <summary>
	/// XP earned this level through AddXp. LevelFinished scales it down on replays before adding it
	/// to Settings.
	/// </summary>
	private float levelXP;
	/// <summary>
	/// Plays the big explosion at the default spot (0, -0.8).
	/// </summary>
	public void PlayExplosion(){
        PlayExplosion(new Vector2(0, -0.8f));
    }
    public void QuitClicked(){
        // Puts health back to the value it had when the level started, discarding damage taken in
        // this level.
        Settings.health = Settings.startHealth;
    }
    /// <summary>
    /// Reuses a single Explosion instance. It is activated if hidden, or restarted with Reset if
    /// already playing, so only one big explosion shows at a time. Its z is set from this object's
    /// z plus a fixed offset.
    /// </summary>
    public void PlayExplosion(Vector2 position){
        if(!explosion.gameObject.activeSelf){
            explosion.gameObject.SetActive(true);
        }else{
            explosion.Reset();
        }
        audioController.PlayClip(AudioController.ClipName.bigExplosion);
        explosion.transform.position = new Vector3(position.x, position.y, this.transform.position.z + 4.310366f);
    }

    public void PlayExplosion2(Vector2 position){
        if(!explosion2.gameObject.activeSelf){
            explosion2.gameObject.SetActive(true);
        }else{
            explosion2.Reset();
        }
        explosion2.transform.position = new Vector3(position.x, position.y, this.transform.position.z + 4.310366f);
    }
	public void AddShootable(Shootable shootable){
		enemies.Add(shootable);
	}
	public void RemoveShootable(Shootable shootable){
		enemies.Remove(shootable);
	}
	/// <summary>
	/// Returns a delay from 4.00 to 6.97 seconds. Random.Range(0, 100) gives 0..99, and /100 * 3
	/// maps that to 0..2.97.
	/// </summary>
	private float GetNextInnocentTime(){
		return 4 + ((Random.Range(0,100) / 100f)*3);
	}
	public Vector2 GetTruckPosition(){
		return truck.transform.position;
	}
	/// <summary>
	/// Set once the truck explosion has started, so Explode runs one time per death.
	/// </summary>
	private bool blownUp;
	/// <summary>
	/// True while the repair screen is up. Update then only scrolls the background until the screen
	/// closes.
	/// </summary>
	private bool isShowingRepairKit;
	
	/// <summary>
	/// Set when the repair screen has been offered for the current death. The next Update with
	/// health still at zero goes straight to the death sequence.
	/// </summary>
	private bool shownRepairKit;
	public TruckExplosion truckExplosion;

	/// <summary>
	/// Revives the player: full health, startHealth raised so a later quit or failure restores full
	/// health, one kit consumed and Settings saved. Clearing the three flags lets the repair screen
	/// be offered again on a later death.
	/// </summary>
	public void UseRepairKit(){
		shownRepairKit = false;
		blownUp = false;
		isShowingRepairKit = false;
		Settings.health = Settings.maxHealth;
        Settings.startHealth = Settings.health;
		Settings.repairKit--;
		Settings.Save();
	}
	/// <summary>
	/// Per-level reset, run each time the Game object is activated. The order matters: health at
	/// zero is restored before startHealth is captured from it, and ammo comes from the current
	/// gun's clip size at its level.
	/// </summary>
	private void OnEnable(){

        this.unlockCircle.gameObject.SetActive(false);
        if(Settings.health <= 0){
            Settings.health = Settings.startHealth;
        }
        showingUnlock = false;
        triggeredUnlock = false;
        usedGrenade = false;
        shotsFired = 0;
        usedAir = false;
        this.molotovFire.gameObject.SetActive(false);
        damageThisLevel = 0;
        triggeredUnlock = false;
        totalEnemies = 0;
        // The tutorial runs only on level 0 before it has been completed. It starts at stage 1,
        // the shoot prompt, and grants one drop of item 0 so the grenade step can be done.
        if(Settings.level == 0 && !Settings.completedTutorial){
            if(Settings.dropCount[0] <= 0){
                Settings.dropCount[0] = 1;
            }
            inTutorial = true;
            tutStage = 1;
            hud.ShowShootTutorial();
        }else{
            inTutorial = false;
            tutStage = 0;
            hud.ResetVisibilities();
        }

		shownRepairKit = false;
		blownUp = false;
		isShowingRepairKit = false;
		boxesThisLevel = 0;
		Settings.startHealth = Settings.health;
		truckExplosion.Reset();
		levelXP = 0;
		innocentTime = 0;
		boss = null;
		finishTime = 0;
		deathTime = 0;

        // Air-support cooldowns are stored in the hench tables at offset +2. Entries 0 and 1 of
        // henchLevel belong to defender1 and defender2 below.
        if(Settings.currentAirSupport != -1){
            airSupportRechargeTime = Settings.henchCooldown[Settings.currentAirSupport + 2][Settings.henchLevel[Settings.currentAirSupport +2]];
            airSupportTime = 0;
        }

        // The first level with air support equipped starts fully charged, so the tutorial can be
        // tried at once.
        if(Settings.currentAirSupport != -1 && !Settings.completedAirTutorial && Settings.level != 0){
            Settings.completedAirTutorial = true;
            hud.ShowAirSupportTutorial();
            airSupportTime = airSupportRechargeTime;
        }
        
        // Each drop item gets its tutorial once, on a non-zero level. One free use is granted if
        // none are owned.
        if(Settings.level != 0 && Settings.currentDropItem != -1 && !Settings.dropTutorialed[Settings.currentDropItem]){
            Settings.dropTutorialed[Settings.currentDropItem] = true;
            hud.ShowGrenadeTutorial(Settings.currentDropItem);
            if(Settings.dropCount[Settings.currentDropItem] == 0){
                Settings.dropCount[Settings.currentDropItem] = 1;
            }
        }

        this.explosion.gameObject.SetActive(false);
		gun.Reset();
		hud.Reset();

        Settings.statKills = 0;
        Settings.statEnemyKills = 0;
        Settings.statHits = 0;
        Settings.statMiss = 0;
        Settings.statMoney = 0;
        Settings.statXP = 0;

		for(int i = innocents.Count-1; i >= 0; i--){
			Destroy(innocents[i].gameObject);
		}
		innocents.Clear();

        // One parallax set per block of 20 levels. Levels 0–19 use set 0 and 20–39 use set 1.
        for(int i=0; i<parallaxManager.Length; i++){
            parallaxManager[i].gameObject.SetActive(i == Settings.level / 20);
        }

		ammo = Settings.clipSize[Settings.currentGun][Settings.gunLevel[Settings.currentGun]];
		maxAmmo = ammo;
		// Enemies already placed under this object in the scene join the tracked list before any
		// wave spawns.
		Enemy[] temp = GetComponentsInChildren<Enemy>();
		for(int i=0; i<temp.Length; i++){
			enemies.Add(temp[i]);
		}
		waveData = Waves.waves[Settings.level];
        // totalEnemies counts all wave entries for the HUD. The boss is not included.
        for(int i=0; i<waveData.Length; i++){
            totalEnemies += waveData[i].Length;
        }
		wavePhase = 0;
		for(int i=0; i<turrets.Length; i++){
			// Settings.currentTurret is 1-based, so turret 1 maps to element 0. A value of 0 or -1
			// activates none.
			turrets[i].gameObject.SetActive(i == Settings.currentTurret-1);
		}
		// Exactly the shield whose index equals turretLevel[0] is shown. Any other value shows
		// none.
		for(int i=0; i<shields.Length; i++){
            shields[i].gameObject.SetActive(i == Settings.turretLevel[0]);
        }
        this.defender1.SetActive(Settings.henchLevel[0] >= 0);
        this.defender2.SetActive(Settings.henchLevel[1] >= 0);
		for(int i=0; i<dropItem.Length; i++){
			dropItem[i].gameObject.SetActive(false);
		}
		for(int i=0; i<airSupport.Length; i++){
			airSupport[i].gameObject.SetActive(false);
		}

        
		// Every 20th level is a boss level. Example: level 19 gives (19+1) % 20 == 0, and
		// bossIndex = 19 / 20 = 0, so level 39 uses boss 1.
		if((Settings.level+1)%20 == 0){
            int bossIndex = Settings.level / 20;
            boss = (Boss) Instantiate(bossPrefabs[bossIndex]);
			bossLevel = true;
			boss.SetUp(this);
			// A ground boss always goes in ground lane 0, and that lane's children are restaggered
			// in z. AddToGroundLane is then called with bossExists so regular ground enemies avoid
			// that lane.
			if(boss.GetRoute() == Enemy.Route.GROUND){
				boss.gameObject.transform.parent = groundLanes.transform.GetChild(0).transform;
				for(int j=0; j<groundLanes.transform.GetChild(0).transform.childCount; j++){
					GameObject toChange = groundLanes.transform.GetChild(0).transform.GetChild(j).gameObject;
					toChange.transform.localPosition = new Vector3(toChange.transform.localPosition.x, toChange.transform.localPosition.y,
						-(j * 0.11f));
				}
			}else if(boss.GetRoute() == Enemy.Route.AIR){
				// Other routes pick a random lane. Depth is set from the lane's child count after
				// parenting, so the third child gets z = -0.33.
				boss.transform.parent = airLanes.transform.GetChild(Random.Range(0, airLanes.transform.childCount));
				boss.transform.localPosition = new Vector3(boss.transform.localPosition.x, boss.transform.localPosition.y,
					-(boss.transform.parent.childCount * 0.11f));
			}else if(boss.GetRoute() == Enemy.Route.BOAT){
				boss.transform.parent = boatLanes.transform.GetChild(Random.Range(0, boatLanes.transform.childCount));
				boss.transform.localPosition = new Vector3(boss.transform.localPosition.x, boss.transform.localPosition.y,
					-(boss.transform.parent.childCount * 0.11f));
			}else if(boss.GetRoute() == Enemy.Route.RAIL){
				boss.transform.parent = railLanes.transform.GetChild(Random.Range(0, railLanes.transform.childCount));
				boss.transform.localPosition = new Vector3(boss.transform.localPosition.x, boss.transform.localPosition.y,
					-(boss.transform.parent.childCount * 0.11f));
			}
			hud.SetBossLevel(bossLevel);
			boss.SetAudio(audioController, tk2dCam);
		}else{
			bossLevel = false;
			hud.SetBossLevel(bossLevel);
		}
	}

	/// <summary>
	/// A ground lane with fewer than this many children counts as open.
	/// </summary>
	private const int LANE_LIMIT = 5;
	/// <summary>
	/// Picks a random open ground lane, skipping lane 0 when a boss occupies it. If all lanes are
	/// full, it falls back to the lane with the fewest children, and that search includes lane 0.
	/// All children of the chosen lane are then restaggered so child j sits at z = -0.11 * j,
	/// giving each a distinct depth.
	/// </summary>
	private void AddToGroundLane(GameObject enemy, bool bossExists = false){
		List<GameObject> possibleLanes = new List<GameObject>();
		for(int i= bossExists ? 1 : 0 ; i<groundLanes.transform.childCount; i++){
			if(groundLanes.transform.GetChild(i).transform.childCount < LANE_LIMIT){
				possibleLanes.Add(groundLanes.transform.GetChild(i).gameObject);
			}
		}
		if(possibleLanes.Count == 0){
			GameObject minLane = groundLanes.transform.GetChild(0).gameObject;
			for(int i=1; i < groundLanes.transform.childCount; i++){
				if(groundLanes.transform.GetChild(i).childCount < minLane.transform.childCount){
					minLane = groundLanes.transform.GetChild(i).gameObject;
				}
			}
			possibleLanes.Add(minLane);
		}
		int index = Random.Range(0, possibleLanes.Count);
		enemy.transform.parent = possibleLanes[index].transform;
		for(int j=0; j<possibleLanes[index].transform.childCount; j++){
			GameObject toChange = possibleLanes[index].transform.GetChild(j).gameObject;
			toChange.transform.localPosition = new Vector3(toChange.transform.localPosition.x, toChange.transform.localPosition.y,
				-(j * 0.11f));
		}
	}

	public AudioController audioController;
	public UnlockCircle unlockCircle;
	private int boxesThisLevel;
	private int shotsFired;
	private float damageThisLevel;
	public MolotovFire molotovFire;
	/// <summary>
	/// Starts the molotov fire effect unless it is already burning. A second trigger while active
	/// does nothing.
	/// </summary>
	public void TriggerMolotovFire(){
        if(!molotovFire.gameObject.activeSelf){
            Debug.Log("trigger fire");
            molotovFire.SetFromMolotov(false);
            molotovFire.SetGame(this);
            molotovFire.gameObject.SetActive(true);
        }
    }

    private bool showingUnlock;
    /// <summary>
    /// Weights for the innocent rarity classes. They are built on first use in SpawnInnocent, which
    /// also sums them into totalProbability.
    /// </summary>
    private Dictionary<EnemyStats.Chances, float> probabilities;
    private float totalProbability;

	/// <summary>
	/// Returns false while a reload is running. Otherwise ammo is refilled at the start of the
	/// reload, and the gun's reload time is passed to the HUD. In the tutorial, reloading moves
	/// stage 2 to 3.
	/// </summary>
	public bool StartReload(){
        if(!gun.IsReloading()){
            if(inTutorial && tutStage == 2){
                tutStage = 3;
            }
		    ammo = maxAmmo;
		    gun.Reload();
            hud.SetReloadTime(gun.GetReloadTime());
            audioController.PlayClip(AudioController.ClipName.reload);
		return true;
        }
		return false;
	}
	/// <summary>
	/// Returns Enemy entries whose center lies within radius of position, as measured by
	/// AVMathFunctions.DistanceBetweenPoints, plus the boss. Boxes and other non-Enemy shootables
	/// are skipped.
	/// </summary>
	public List<Enemy> GetNearbyEnemies(Vector3 position, float radius){
		List<Enemy> ret = new List<Enemy>();
		for(int i=0; i<enemies.Count; i++){
			if(enemies[i] is Enemy &&
				(AVMathFunctions.DistanceBetweenPoints(((Enemy)enemies[i]).center.transform.position, position) <= radius)){
				ret.Add((Enemy)enemies[i]);
			}
		}
		if(boss != null && AVMathFunctions.DistanceBetweenPoints(boss.center.transform.position, position) <= radius){
			ret.Add(boss);
		}
		return ret;
	}

	/// <summary>
	/// Like GetNearbyEnemies, but only ground-route enemies count, and only horizontal distance
	/// matters. An enemy 0.5 left and 10 above the point is included for radius 1.
	/// </summary>
	public List<Enemy> GetNearbyGroundEnemies(Vector3 position, float radius){
		List<Enemy> ret = new List<Enemy>();
		for(int i=0; i<enemies.Count; i++){
			if(enemies[i] is Enemy && ((Enemy)enemies[i]).GetRoute() == Enemy.Route.GROUND){
				if(Mathf.Abs(((Enemy)enemies[i]).center.transform.position.x - position.x) <= radius){
					ret.Add((Enemy)enemies[i]);
				}
			}
		}
		if(boss != null && boss.GetRoute() == Enemy.Route.GROUND){
			if(Mathf.Abs(boss.center.transform.position.x - position.x) <= radius){
				ret.Add(boss);
			}
		}
		return ret;
	}


    /// <summary>
    /// Makes the unlock check in LevelFinished run once per level, although LevelFinished is called
    /// every frame.
    /// </summary>
    bool triggeredUnlock;
	/// <summary>
	/// Per-frame loop. Escape toggles pause. All gameplay runs only while unpaused and no repair
	/// screen is up.
	/// </summary>
	void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            TriggerPause();
        }
		if(!IsPaused() && !isShowingRepairKit){
            // Charging stops while the air strike is active, so the cooldown begins after it ends.
            // The value is clamped to the recharge time.
            if(airSupportTime < airSupportRechargeTime && !airSupport[Settings.currentAirSupport].gameObject.activeSelf){
                airSupportTime += Time.deltaTime;
                if(airSupportTime > airSupportRechargeTime){
                    airSupportTime = airSupportRechargeTime;
                }
            }
            hud.SetAirValue(airSupportTime / airSupportRechargeTime);
            // Stored in minutes: deltaTime / 60.
            Settings.distanceTraveled += Time.deltaTime / 60;
            camPos -= Time.deltaTime * 8;
            parallaxManager[Settings.level / 20].MyUpdate(camPos);
            hud.SetData((int)Settings.health, ammo, maxAmmo, tutStage, totalEnemies, Settings.statEnemyKills, showingUnlock);
			// Every touch fires each frame it is held. gun.Shoot decides whether a shot actually
			// goes off.
			for(int i = 0; i < Input.touches.Length; i++){
				shooting = true;
                HandleTouch(Input.touches[i].position);
			}
			if(boss != null){
				if(boss.IsFinished()){
					Destroy(boss.gameObject);
					boss = null;
				}
			}
			// Only Enemy entries are removed here when finished. Other Shootables stay in the list
			// until RemoveShootable, and they keep enemies.Count above zero.
			for(int i = enemies.Count-1; i >= 0; i--){
				if(enemies[i].IsFinished() && enemies[i] is Enemy){
					Enemy toDie = (Enemy) enemies[i];
					enemies.RemoveAt(i);
					Destroy(toDie.gameObject);
				}
			}
			for(int i = innocents.Count-1; i >= 0; i--){
				if(innocents[i].IsFinished()){
					Innocent toDie = (Innocent) innocents[i];
					innocents.RemoveAt(i);
					Destroy(toDie.gameObject);
				}
			}
			// On a boss level, a new boss wave spawns each time the list empties while the boss
			// lives. That wave is always waveData[wavePhase] and is never advanced. The level ends
			// once the boss is gone and the list is empty.
			if(bossLevel){
				if(boss != null && !boss.IsFinished()){
					if(enemies.Count == 0){
						SpawnNextBossWave();
					}
				}else{
					if(enemies.Count == 0){
						LevelFinished();
					}
				}
			}else{
				if(enemies.Count == 0){
					// On other levels, the level finishes only after every wave row has been
					// spawned and cleared.
					if(wavePhase >= waveData.Length){
						LevelFinished();
					}else{
						SpawnNextWave();
					}
				}
			}

			innocentTime -= Time.deltaTime;
			if(innocentTime <= 0){
				SpawnInnocent();
			}

			if(Settings.currentTurret != -1){
				turrets[Settings.currentTurret-1].MyUpdate();
			}

			// Death flow: the first frame at zero health shows the repair screen. If health is
			// still zero when play resumes, the truck explodes once. After 3 more seconds the
			// level is cleared and the failure screen opens; health is then restored, which stops
			// this branch from repeating.
			if(Settings.health <= 0){
				if(!shownRepairKit){
					shownRepairKit = true;
					isShowingRepairKit = true;
					hud.ShowRepairScreen();
				}else{
					if(!blownUp){
						blownUp = true;
						truckExplosion.Explode();
					}
					deathTime += Time.deltaTime;
					if(deathTime > 3){
                        this.ClearLevel();
                        this.audioController.StopAllSounds();
                        this.menuController.ToLevelFailed();
                        Settings.health = Settings.startHealth;
					}
				}
			}
		}else if(isShowingRepairKit){
            camPos -= Time.deltaTime * 8;
            parallaxManager[Settings.level / 20].MyUpdate(camPos);
			if(!hud.repairScreen.activeSelf){
				isShowingRepairKit = false;
			}
		}
	}
	/// <summary>
	/// Weighted random pick. Each slot of EnemyStats.innocentProbability has a rarity weight, and
	/// the chosen slot indexes innocentPrefabs. Example: weights [4, 2] give a total of 6. randVal
	/// 4.5 passes cur 0 and cur 4, stops at 6, and the decrement gives slot 1. randVal 2 stops at 4
	/// and gives slot 0.
	/// </summary>
	private void SpawnInnocent(){
        if(this.probabilities == null){
            this.probabilities = new Dictionary<EnemyStats.Chances, float>();
            this.probabilities.Add(EnemyStats.Chances.VERY_COMMON, 4f);
            this.probabilities.Add(EnemyStats.Chances.COMMON, 3f);
            this.probabilities.Add(EnemyStats.Chances.RARE, 2f);
            this.probabilities.Add(EnemyStats.Chances.VERY_RARE, 1f);
            for(int i=0; i<EnemyStats.innocentProbability.Length; i++){
                this.totalProbability +=  this.probabilities[EnemyStats.innocentProbability[i]];
            }
        }
        float randVal = Random.Range(0, 1000)/1000f*this.totalProbability;
        float cur = 0;
        int matchingValue = 0;
        while(matchingValue < EnemyStats.innocentProbability.Length && cur <= randVal){
            cur += this.probabilities[EnemyStats.innocentProbability[matchingValue]];
            matchingValue++;
        }
        matchingValue --;
        // On a level with an existing record, slot 8 is replaced by slot 1.
        if(Settings.record[Settings.level] != -1 && matchingValue == 8){
            matchingValue = 1;
        }
		innocentTime = GetNextInnocentTime();
		// The innocent is first parented to innocentLane, then moved into a ground lane by
		// AddToGroundLane, so its final parent is a ground lane.
		Innocent temp = ((GameObject) Instantiate(innocentPrefabs[matchingValue])).GetComponent<Innocent>();
		temp.SetUp(this, innocentStartPos);
		temp.setAudio(audioController);
		temp.transform.parent = innocentLane.transform;
		innocents.Add(temp);
        AddToGroundLane(temp.gameObject);
	}
	/// <summary>
	/// Builds a new list of everything a targeting component may hit: Enemy and Box entries,
	/// innocents and the boss. Changing it does not change the tracked lists.
	/// </summary>
	public List<Shootable> GetEnemies(){
		List<Shootable> ret = new List<Shootable>();
		for(int i=0; i<enemies.Count; i++){
			if(enemies[i] is Enemy){
				ret.Add(enemies[i]);
			}else if(enemies[i] is Box){
				ret.Add(enemies[i]);
			}
		}
		for(int i=0; i<innocents.Count; i++){
			if(innocents[i] is Innocent){
				ret.Add(innocents[i]);
			}
		}
		if(boss != null){
			ret.Add(boss);
		}
		return ret;
	}
	private bool inTutorial;
	private int tutStage;
	private int totalEnemies;
	/// <summary>
	/// Called every frame once the level is cleared. It counts finishTime up to
	/// Settings.FINISH_TIME and only then grants rewards and opens the completion screen.
	/// </summary>
	private void LevelFinished(){
        if(!triggeredUnlock){
            triggeredUnlock = true;
            // A level cleared for the first time (record -1) shows the unlock for the next level
            // if one exists. The HUD buttons are hidden while it is shown.
            if(Settings.record[Settings.level] == -1 && this.unlockCircle.unlockItems[Settings.level + 1] != null){
                this.unlockCircle.gameObject.SetActive(true);
                this.unlockCircle.unlockItems[Settings.level+1].SetActive(true);
                hud.HideButtons();
                showingUnlock = true;
            }
        }
        // The finish countdown pauses while the unlock circle is open or the gun is reloading.
        if(!unlockCircle.gameObject.activeSelf && ! gun.IsReloading())
			finishTime += Time.deltaTime;
		if(finishTime > Settings.FINISH_TIME){
            // shotsFired counts only shots that hit something (see HandleTouch). Grenade-only also
            // needs no air support, drop item 0 equipped and a grenade used.
            if(shotsFired == 0){
                Settings.levelsWithoutShooting ++;
                if(!usedAir && Settings.currentDropItem == 0 && usedGrenade){
                    Settings.grenadeOnlyLevels ++;
                }
            }
            if(damageThisLevel == 0){
                Settings.levelsNoDamage ++;
            }
			int stars = 2;
			// Replays earn reduced XP, and the factor falls with each block of 20 levels. Example:
			// 100 XP on a replay of level 45 becomes 60.
			if(Settings.record[Settings.level] != -1){
				if(Settings.level < 20){
					levelXP *= 0.8f;
				}else if(Settings.level < 40){
					levelXP *= 0.7f;
				}else if(Settings.level < 60){
					levelXP *= 0.6f;
				}else if(Settings.level < 80){
					levelXP *= 0.5f;
				}else{
					levelXP *= 0.4f;
				}
			}
			Settings.exp += levelXP;
            Settings.totalExp += (int) levelXP;
            Settings.statXP = (int) levelXP;
			if(inTutorial){
				if(Settings.dropCount[0] == 0){
					Settings.dropCount[0] ++;
				}
			}
            this.audioController.StopAllSounds();
            this.menuController.ToLevelCompleteScreen(stars);
		}
	}
	/// <summary>
	/// Spawns the current wave row without advancing wavePhase, so every boss wave repeats the same
	/// row. Ground enemies avoid the boss's lane 0.
	/// </summary>
	private void SpawnNextBossWave(){
		for(int i=0; i < waveData[wavePhase].Length; i++){
			Enemy temp = (Enemy) Instantiate(enemyPrefabs[waveData[wavePhase][i]]);
			temp.SetUp(this);
			if(temp.GetRoute() == Enemy.Route.GROUND){
				AddToGroundLane(temp.gameObject, true);
			}else if(temp.GetRoute() == Enemy.Route.AIR){
				temp.transform.parent = airLanes.transform.GetChild(Random.Range(0,airLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}else if(temp.GetRoute() == Enemy.Route.BOAT){
				temp.transform.parent = boatLanes.transform.GetChild(Random.Range(0,boatLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}else if(temp.GetRoute() == Enemy.Route.RAIL){
				temp.transform.parent = railLanes.transform.GetChild(Random.Range(0,railLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}
			temp.SetAudio(audioController, tk2dCam);
			enemies.Add(temp);
		}
	}
	public void AddXp(float amount){
		levelXP += amount;
	}
	/// <summary>
	/// Tutorial stages 3, 4 and 5 each advance one step per wave. Stage 4 forces a box drop after 3
	/// seconds, in addition to the normal TestBoxSpawn roll.
	/// </summary>
	private void SpawnNextWave(){
        if(inTutorial && tutStage == 3){
            tutStage = 4;
            hud.ShowBoxTutorial();
            StartCoroutine(DropABox(3));
        }else if(inTutorial && tutStage == 4){
            tutStage = 5;
            hud.HideBoxTutorial();
            hud.ShowGrenadeTutorial(0);
        }else if(inTutorial && tutStage == 5){
            tutStage = 6;
            hud.ShowCivilianTutorial();
        }
		// Each entry is instantiated from enemyPrefabs and placed in a lane for its route.
		// Non-ground routes get depth from their lane's child count, as for the boss.
		for(int i=0; i < waveData[wavePhase].Length; i++){
			Enemy temp = (Enemy) Instantiate(enemyPrefabs[waveData[wavePhase][i]]);
			temp.SetUp(this);
			if(temp.GetRoute() == Enemy.Route.GROUND){
				AddToGroundLane(temp.gameObject);
			}else if(temp.GetRoute() == Enemy.Route.AIR){
				temp.transform.parent = airLanes.transform.GetChild(Random.Range(0,airLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}else if(temp.GetRoute() == Enemy.Route.BOAT){
				temp.transform.parent = boatLanes.transform.GetChild(Random.Range(0,boatLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}else if(temp.GetRoute() == Enemy.Route.RAIL){
				temp.transform.parent = railLanes.transform.GetChild(Random.Range(0,railLanes.transform.childCount));
				temp.transform.localPosition = new Vector3(temp.transform.localPosition.x, temp.transform.localPosition.y,
					-(temp.transform.parent.childCount * 0.11f));
			}
			temp.SetAudio(audioController, tk2dCam);
			enemies.Add(temp);
		}
		// Advancing here makes Update finish the level once wavePhase reaches waveData.Length and
		// the field is clear.
		wavePhase++;
		TestBoxSpawn();
	}
	private bool usedAir;
	private bool usedGrenade;
	/// <summary>
	/// Launches the equipped air support if it is not already active and resets the charge to 0.
	/// The switch maps support index 0–4 to its own clip, with the background music faded.
	/// </summary>
	public void TriggerAirSupport(){
		if(Settings.currentAirSupport != -1){
			if(!airSupport[Settings.currentAirSupport].gameObject.activeSelf){
				airSupport[Settings.currentAirSupport].gameObject.SetActive(true);
                airSupportTime = 0f;
                switch(Settings.currentAirSupport){
                    case 0:
                        this.audioController.PlayClipWithBGMFade(AudioController.ClipName.airsupport1);
                        break;
                    case 1:
                        this.audioController.PlayClipWithBGMFade(AudioController.ClipName.airsupport2);
                        break;
                    case 2:
                        this.audioController.PlayClipWithBGMFade(AudioController.ClipName.airsupport3);
                        break;
                    case 3:
                        this.audioController.PlayClipWithBGMFade(AudioController.ClipName.airsupport4);
                        break;
                    case 4:
                        this.audioController.PlayClipWithBGMFade(AudioController.ClipName.airsupport5);
                        break;
                }
                usedAir = true;
			}
		}
	}
	/// <summary>
	/// Uses one charge of the equipped drop item if any remain and it is not already deployed. Only
	/// items 1, 3 and 4 play a sound. Item 0 marks a grenade as used for the grenade-only stat.
	/// </summary>
	public void TriggerDrop(){
		if(Settings.currentDropItem != -1){
			if(Settings.dropCount[Settings.currentDropItem] > 0){
				if(!dropItem[Settings.currentDropItem].gameObject.activeSelf){
					Settings.dropCount[Settings.currentDropItem] --;
					dropItem[Settings.currentDropItem].gameObject.SetActive(true);
                    switch(Settings.currentDropItem){
                        case 0:
                            usedGrenade = true;
                            break;
                        case 1:
                            audioController.PlayClip(AudioController.ClipName.oil);
                            break;
                        case 3:
                            audioController.PlayClip(AudioController.ClipName.spikes);
                            break;
                        case 4:
                            audioController.PlayClip(AudioController.ClipName.smoke);
                            break;
                    }
                    Settings.dropsUsed[Settings.currentDropItem]++;
				}
			}
		}
	}
	/// <summary>
	/// Health is clamped at 0, but damageThisLevel adds the full amount. Any hit, even one beyond
	/// zero health, spoils the no-damage stat.
	/// </summary>
	public void ShootPlayer(float damage){
		Settings.health -= damage;
        damageThisLevel += damage;
		if(Settings.health < 0){
			Settings.health = 0;
		}
	}

	/// <summary>
	/// Returns the first Enemy in list order, dead or alive, or null if there is none.
	/// </summary>
	public Enemy GetFirstEnemy(){
		for(int i=0; i<enemies.Count; i++){
			if(enemies[i] is Enemy){
				return (Enemy)enemies[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Always returns an array of length count. It is filled in list order with living Enemy
	/// entries, and the rest stays null. Example: count 3 with one living enemy gives [e, null,
	/// null].
	/// </summary>
	public Enemy[] GetNearestEnemies(int count){
		Enemy[] ret = new Enemy[count];
		for(int i=0, numberOfGenerated = 0; numberOfGenerated < ret.Length && i < enemies.Count; i++){
			if(enemies[i] is Enemy){
				Enemy curEnemy = (Enemy) enemies[i];
				if(curEnemy.GetHealth() > 0){
					ret[numberOfGenerated] = curEnemy;
					numberOfGenerated++;
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// The result is the living Enemy with the largest x. The seed is the first Enemy in the list,
	/// whatever its health. Example: Enemies at x = 1, 5, 3 (all alive) give the one at 5.
	/// </summary>
	public Enemy GetNearestEnemy(){
		if(enemies.Count == 0){
			return null;
		}
		int index = 0;
		Enemy ret = null;
		while(index < enemies.Count && ret == null){
			if(enemies[index] is Enemy){
				ret = (Enemy) enemies[index];
			}
			index++;
		}
		if(ret == null){
			return null;
		}
		while(index < enemies.Count){
			if(enemies[index] is Enemy && enemies[index].GetHealth() > 0){
				if(enemies[index].transform.position.x > ret.transform.position.x){
					ret = (Enemy) enemies[index];
				}
			}
			index++;
		}
		return ret;
	}

	/// <summary>
	/// Touches that hit anything through the menu camera are treated as UI taps and do nothing
	/// here. Otherwise the aim point is moved up by a seventh of the screen height (about 154 px on
	/// a 1080 px screen) so it sits above the finger. The gun moves to where that ray meets the
	/// back layer.
	/// </summary>
	private void HandleTouch(Vector2 position){
        Vector3 pixelPos =  new Vector3(position.x, position.y);
        Ray ray = menuCamera.ScreenPointToRay(pixelPos);
        RaycastHit hit = new RaycastHit();
        float sizeOfAddition = Screen.height / 7f;
        if(!Physics.Raycast(ray, out hit, 1000)){
            pixelPos =  new Vector3(position.x, position.y + sizeOfAddition);
            ray = gameCamera.ScreenPointToRay(pixelPos);
            if(Physics.Raycast(ray, out hit, 1000, m_BackLayerMask)){
                gun.transform.position = new Vector3(hit.point.x, hit.point.y, gun.transform.position.z);
            }

            if(shooting){
                if(ammo > 0){
                    if(gun.Shoot()){
                        if(tutStage == 1){
                            tutStage = 2;
                            hud.HideShootTutorial();
                        }
                        Settings.bulletsFired ++;
                        bool hasHit = false;
                        ammo -= 1;
                        List<GameObject> hitEnemies = new List<GameObject>();
                        // RaycastAll goes through every collider on the enemy layer, so one bullet
                        // damages everything along the ray. hitEnemies stops a collider from being
                        // handled twice. One shot counts as at most one hit, however many targets
                        // it damages.
                        RaycastHit[] hits = Physics.RaycastAll(ray, 1000, m_EnemyLayerMask);
                        for(int i=0; i<hits.Length; i++){
                            hit = hits[i];
                            if(!hitEnemies.Contains(hit.collider.gameObject)){
                                for(int j=0; j<enemies.Count; j++){
                                    if(hit.collider.gameObject == enemies[j].myCollider.gameObject){
                                        hasHit = true;
                                        // Damage comes from the current gun's table at its upgrade
                                        // level. The same value is applied to enemies, innocents
                                        // and the boss.
                                        enemies[j].Shoot((Settings.gunDamage[Settings.currentGun][Settings.gunLevel[Settings.currentGun]]));}
                                }

                                for(int j=0; j< innocents.Count; j++){
                                    if(hit.collider.gameObject == innocents[j].myCollider.gameObject){
                                        hasHit = true;
                                        innocents[j].Shoot((Settings.gunDamage[Settings.currentGun][Settings.gunLevel[Settings.currentGun]]));}
                                }
                                if(boss != null && hit.collider.gameObject == boss.myCollider.gameObject){
                                    hasHit = true;
                                    boss.Shoot((Settings.gunDamage[Settings.currentGun][Settings.gunLevel[Settings.currentGun]]));
                                }
                                hitEnemies.Add(hit.collider.gameObject);
                            }
                        }
                        if(hasHit){
                            Settings.bulletsHit++;
                            Settings.statHits++;
                            shotsFired++;
                        }else{
                            Settings.statMiss++;
                        }
                    }
                }
            }
        }
	}
}
