/*
 * Base class for enemies that drive forward to a stop point and then fire at the player on a
 * timer, while subclasses turn each event into sprite changes. SetUp runs MyStart, which calls the
 * subclass's Initialize to set enemyID and route, then loads stats from EnemyStats, then calls
 * CheckValues. Each frame MyUpdate moves the enemy or shoots. UpdateOil can push ground enemies
 * back. Shoot applies hits, fires the half-death and death callbacks, and pays gold and experience
 * on a kill.
 */
using UnityEngine;

public abstract class Enemy : Shootable {
	private float speed;
	public float health;
	public float maxHealth;
	/// <summary>
	/// Local x at which the enemy stops and starts shooting; MyStart lowers it at random for each
	/// instance.
	/// </summary>
	public float targetPosition = 6f;
	
	/// <summary>
	/// Indexes the EnemyStats tables; negative values pick boss rows at index -enemyID - 1.
	/// </summary>
	protected int enemyID;

	protected float damage = 1f;

	public int myValue;
	public int myExpValue;

	protected Game game;
	
	private float shotInterval;
	private float toNextShot;

	public GameObject center;

	protected bool stopped;

	public HealthBar healthBar;
	
	public enum Route {
		GROUND, RAIL, BOAT, AIR
	}

	public AudioController audionController;
	public void SetAudio(AudioController audionController, tk2dCamera cam) {
		this.cam = cam;
		this.audionController = audionController;
	}
	
	public tk2dCamera cam;

	public tk2dSprite mainSprite;

	protected Route route;
	
	protected abstract void CheckValues();
	protected abstract void Initialize();

	public abstract void TriggerShoot();
	public abstract void TriggerStop();
	public abstract void TriggerDeath();
	public abstract void TriggerHalfDeath();
	
	void Start() {
		transform.localPosition = new Vector3(-(1.3f + (Random.Range(0, 400) / 100.0f)), 0, transform.localPosition.z);
	}
	
	public void MyStart() {
		// Lowers the stop point by 0 to 0.99, and above level 70 by up to another 0.495, so from 6
		// it can end as low as 4.515.
		targetPosition -= Random.Range(0, 100) / 100.0f;

		if(Settings.level > 70) {
			targetPosition -= Random.Range(0, 100) / 200.0f;
		}

		Initialize();
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0.10f);
		
		// Initialize must run first because it sets enemyID; -1 reads boss row 0 and -5 reads row
		// 4.
		if(enemyID < 0) {
			speed = EnemyStats.bossSpeed[-enemyID - 1];
			damage = EnemyStats.bossDamage[-enemyID -1];
			shotInterval = EnemyStats.bossShotInterval[-enemyID -1];
			health = EnemyStats.bossHealth[-enemyID -1];
			maxHealth = health;
			myValue = EnemyStats.bossValue[-enemyID -1];
			myExpValue = EnemyStats.bossExp[-enemyID - 1];
		}
		else {
			speed = EnemyStats.speed[enemyID];
			damage = EnemyStats.damage[enemyID];
			shotInterval = EnemyStats.shotInterval[enemyID];
			health = EnemyStats.health[enemyID];
			maxHealth = health;
			myValue = EnemyStats.value[enemyID];
			myExpValue = EnemyStats.exp[enemyID];
		}

		healthBar.gameObject.SetActive(false);

		CheckValues();
	}

	public void SetUp(Game game) {
		MyStart();
		// game is still unset while MyStart runs, so Initialize and CheckValues must not use it.
		this.game = game;
	}

	public override float GetHealth() {
		return health;
	}

	void Update() {
		MyUpdate();
	}
	
	public float GetTargetX() {
		Vector3 old = transform.localPosition;
		transform.localPosition = new Vector3(targetPosition, transform.localPosition.y, transform.localPosition.z);
		float ret = transform.position.x;
		transform.localPosition = old;
		return ret;
	}
	/// <summary>
	/// Predicts the center's world x after deltaTime of forward movement by moving the transform,
	/// reading the value and restoring it. For example, local x 4, speed 2 and deltaTime 1.5 give
	/// 7, which is clamped to a target of 6.
	/// </summary>
	public float GetXInSeconds(float deltaTime) {
		Vector3 old = transform.localPosition;
		transform.localPosition = new Vector3(old.x + speed * deltaTime, old.y, old.z);
		if(speed != 0) {
			if(transform.localPosition.x > targetPosition) {
				transform.localPosition = new Vector3(targetPosition, old.y, old.z);
			}
		}
		float ret = center.transform.position.x;
		transform.localPosition = old;

		return ret;
	}

	public override void UpdateOil() {
		if(GetRoute() == Route.GROUND && health > 0 && JustOnScreen(cam)) {
			stopped = false;
			
			// Pushes the enemy back by (0.9 + speed) × dt. If MyUpdate also runs that frame it
			// adds speed × dt, so the net drift is 0.9 × dt backward.
			transform.localPosition = new Vector3(transform.localPosition.x - (Time.deltaTime * 0.9f) - (speed * Time.deltaTime),
			                                      transform.localPosition.y, transform.localPosition.z);
		}
	}

	public bool OnScreen(tk2dCamera cam) {
		return (myCollider.collider.bounds.size.x / 2.0f) + center.transform.position.x >  cam.transform.position.x - cam.ScreenExtents.xMax;
	}
	public bool JustOnScreen(tk2dCamera cam) {
		return (myCollider.collider.bounds.size.x / 2.0f) + center.transform.position.x - 0.6f >  cam.transform.position.x - cam.ScreenExtents.xMax;
	}

	public override void Shoot(float damage) {
		if (health > 0 && OnScreen (cam)) {
			// Sampled before damage, so a hit that takes health from above half straight to zero
			// still fires TriggerHalfDeath before TriggerDeath.
			bool wasAboveHalfHealth = false;
			if(health > maxHealth / 2.0f) {
				wasAboveHalfHealth = true;
			}
			health -= damage;

			if(health <= 0) {
				if(wasAboveHalfHealth) {
					TriggerHalfDeath();
				}
				TriggerDeath();
				Destroy (myCollider);
				if(Settings.record[Settings.level] == -1) {
					Settings.totalGold += myValue;
					Settings.money += myValue;
					Settings.statMoney += myValue;
				}
				else {
					float money = ((float)myValue);
					Settings.totalGold += (int)money;
					Settings.money += (int)money;
					Settings.statMoney += (int)money;
				}

				game.AddXp(myExpValue);
				Settings.statKills++;
				Settings.statEnemyKills++;
				
				healthBar.gameObject.SetActive(false);
				Settings.totalEnemyKills++;

				if(audionController != null) {
					audionController.PlayClip(AudioController.ClipName.smallExplosion);
				}
			}
			else if(wasAboveHalfHealth && health <= maxHealth / 2.0f) {
				TriggerHalfDeath();
				healthBar.gameObject.SetActive(true);
				healthBar.SetPercentage(health/maxHealth);
			}
			else {
				healthBar.gameObject.SetActive(true);
				healthBar.SetPercentage(health/maxHealth);
			}
		}

		else {
			if (healthBar != null) {
				healthBar.gameObject.SetActive(false);
			}
		}
	}
	
	public override void MyUpdate() {
		if (health > 0 && !Game.IsPaused ()) {
			Vector3 old = transform.localPosition;
			if (!stopped) {
				if (transform.localPosition.x > targetPosition) {
					TriggerStop ();
					stopped = true;
				} else {
					transform.localPosition = new Vector3 (old.x + speed * Time.deltaTime, 
					                                      old.y, old.z);
				}
			}
			else if(stopped) {
				toNextShot -= Time.deltaTime;
				// toNextShot starts at 0, so the first shot comes on the first stopped frame.
				// While smoke is active the timer stays at or below 0, and the shot fires as soon
				// as the smoke ends.
				if(toNextShot <= 0) {
					if(!Smoke.isActive) {
						if(audionController != null) {
							audionController.PlayClip(AudioController.ClipName.smallShot);
						}
						TriggerShoot();
						toNextShot = shotInterval;
						game.ShootPlayer(damage);
					}
				}
			}
		}
	}

	public Route GetRoute() {
		return route;
	}
}
