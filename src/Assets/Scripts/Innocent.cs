/*
 * Base for civilian vehicles that drive left from a spawn point, take damage and pay out money
 * when destroyed. SetUp calls MyStart, which runs the subclass Initialize to pick the stats slot
 * and then loads speed, health and value from EnemyStats; Start later places the vehicle 1.8 units
 * right of the anchor. Each frame MyUpdate moves the vehicle left until it passes targetPosition,
 * then flags it finished. Shoot lowers health and calls TriggerDeath once, and subclasses set
 * isFinished themselves after their death animation.
 */
using UnityEngine;

public abstract class Innocent : Shootable
{
    private float speed;

    public float health, maxHealth;

    protected int enemyID;

    public int myValue;

    protected abstract void Initialize();

    protected Game game;

    public GameObject center;

    protected bool stopped;

    public abstract void TriggerDeath();

    private Vector2 startPos;

    protected bool isFinished;

    /// <summary>
    /// Local x where driving stops. MyStart subtracts 0 to 0.99 on each call, so vehicles stop at
    /// slightly different points.
    /// </summary>
    private float targetPosition = -4;

    public HealthBar healthBar;

    public AudioController audioController;

    protected Route route;

    public override bool IsFinished()
    {
        return isFinished;
    }

    private void Start()
    {
        Initialize();

        // startPos comes from SetUp, so SetUp must run before Unity calls Start; otherwise the
        // vehicle is placed at x 1.8 from a zero anchor.
        transform.localPosition = new Vector3(startPos.x + 1.8f, 0f, transform.localPosition.z);
    }

    public override void UpdateOil()
    {

    }

    public void MyStart()
    {
        targetPosition -= Random.Range(0, 100) / 100f;

        Initialize();
        speed = EnemyStats.innocentSpeed[enemyID];

        // On level 0 every vehicle gets 5 health, whatever its stats slot.
        if (Settings.level == 0)
        {
            health = 5;
        }
        else
        {
            health = EnemyStats.innocentHealth[enemyID];
        }

        maxHealth = health;
        myValue = EnemyStats.innocentValue[enemyID];

        healthBar.gameObject.SetActive(false);
    }

    public void SetUp(Game game, GameObject rightAnchor)
    {
        MyStart();

        startPos = rightAnchor.transform.localPosition;
        this.game = game;
    }

    public void setAudio(AudioController audioController)
    {
        this.audioController = audioController;
    }

    public override float GetHealth()
    {
        return health;
    }

    private void Update()
    {
        MyUpdate();
    }

    public float GetTargetX()
    {
        Vector3 v = transform.localPosition;
        // Moves the transform to targetPosition just long enough to read its world x, then
        // restores the original local position.
        transform.localPosition = new Vector3(targetPosition, transform.localPosition.y, transform.localPosition.z);

        float f = transform.position.x;

        transform.localPosition = v;

        return f;
    }

    public float GetXInSeconds(float deltaTime)
    {
        Vector3 v = transform.localPosition;

        // Predicts where center will be after deltaTime: with speed 2 and deltaTime 0.5 the local
        // x drops by 1, clamped at targetPosition.
        transform.localPosition = new Vector3(v.x - speed * deltaTime, v.y, v.z);

        if (speed != 0)
        {
            if (transform.localPosition.x < targetPosition)
            {
                transform.localPosition = new Vector3(targetPosition, v.y, v.z);
            }
        }

        float f = center.transform.position.x;

        transform.localPosition = v;

        return f;
    }

    public override void Shoot(float damage)
    {
        // Once health is at or below zero, further hits only hide the health bar, so the death
        // rewards are paid once.
        if (health > 0)
        {
            health -= damage;

            if (health <= 0)
            {
                TriggerDeath();
                Destroy(myCollider);

                Settings.totalGold += myValue;
                Settings.money += myValue;

                Settings.statKills++;
                Settings.statMoney += myValue;
                healthBar.gameObject.SetActive(false);

                Settings.totalCivilianKills++;

                if (audioController != null)
                {
                    audioController.PlayClip(AudioController.ClipName.smallExplosion);
                }
            }
            else
            {
                healthBar.gameObject.SetActive(true);

                healthBar.SetPercentage(health / maxHealth);
            }
        }
        else
        {
            healthBar.gameObject.SetActive(false);
        }
    }

    public override void MyUpdate()
    {
        if (health > 0 && !Game.IsPaused())
        {
            Vector3 v = transform.localPosition;

            if (!stopped)
            {
                if (transform.localPosition.x < targetPosition) // Stop when it gets here to give some space
                {
                    stopped = true;
                }
                else
                {
                    transform.localPosition = new Vector3(v.x - speed * Time.deltaTime, v.y, v.z);
                }
            }
            else if (stopped)
            {
                isFinished = true;
            }
        }
    }

    public Route GetRoute()
    {
        return route;
    }

    public enum Route
    {
        GROUND, RAIL, BOAT, AIR
    }
}
