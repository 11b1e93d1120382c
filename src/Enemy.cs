/*
 * Drives a grid-walking enemy: Init sets life, speed and a starting velocity from Type, and that
 * velocity is kept in m_Velocity until FixedUpdate copies it to the Rigidbody whenever
 * m_IsNeedUpdateVelocity is set. Hitting a wall, box or bomb picks a new direction, by reversal
 * for HORIZONTAL and VERTICAL or by raycasting the four axes for BOTH and SMART. Fire tagged
 * FIREBOMB removes one life at most once per immortality window, which Update counts down. SMART
 * enemies also stop on a random 2 to 4 second cycle, mark a rounded grid cell with an effect and
 * drop a boss bomb there half a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// These must match Animator state names exactly, since SwitchAnimation both checks the current
    /// state and cross-fades by name.
    /// </summary>
    const string ANIM_RUN = "Run";
    const string ANIM_ATTACK = "Attack";
    const string ANIM_DEAD = "Dead";
    const string ANIM_HURT = "Hurt";

    public ENEMY_TYPE Type;
    float Speed { get; set; }
    protected Animator m_Animator;
    protected Rigidbody m_Rigidbody;
    Vector3 m_Velocity;
    public int Life;
    /// <summary>
    /// Seconds left during which fire cannot remove life; Init starts it at 1 and each hit resets
    /// it to GameConfig.TIME_IMMORTAL.
    /// </summary>
    float m_TimeImmortal;
    /// <summary>
    /// Grid cell chosen by BossAction and read later by the delayed SpawmBomb call, so the bomb
    /// lands where the enemy stood when it stopped.
    /// </summary>
    Vector3 m_PosSpawnBomb;

    /// <summary>
    /// Runs from both OnEnable and Start, so a reactivated enemy gets its type's life and speed and
    /// a fresh second of immortality again; SMART gets 5 lives and speed 1.5, every other type 1
    /// and 1.
    /// </summary>
    void Init()
    {
        m_TimeImmortal = 1f;
        m_Velocity = Vector3.left;
        // FixedUpdate pushes the starting velocity to the Rigidbody again.
        m_IsNeedUpdateVelocity = true;

        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();

        if (Type == ENEMY_TYPE.SMART)
        {
            Life = 5;
            Speed = 1.5f;
            m_Animator.speed = 1.5f;
        }
        else
        {
            Life = 1;
            Speed = 1f;
            m_Animator.speed = 1f;
        }


        // Replaces the Vector3.left set above for each listed type: HORIZONTAL starts along +x,
        // the others along +z, scaled by Speed, so SMART starts at (0, 0, 1.5).
        switch (Type)
        {
            case ENEMY_TYPE.HORIZONTAL:
                m_Velocity = new Vector3(1f, 0f, 0f) * Speed;
                break;
            case ENEMY_TYPE.VERTICAL:
            case ENEMY_TYPE.BOTH:
            case ENEMY_TYPE.SMART:
                m_Velocity = new Vector3(0f, 0f, 1f) * Speed;
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// A zero-length CrossFade switches instantly; the layer 0 state check keeps repeated calls
    /// from restarting an animation already playing.
    /// </summary>
    public void SwitchAnimation(string name)
    {
        if (m_Animator != null && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            m_Animator.CrossFade(name, 0);
        }
    }

    /// <summary>
    /// Casts an unlimited ray from the enemy's position along one world axis, hitting only
    /// colliders on the MapElement layer, and returns the hit so the caller can read its distance.
    /// </summary>
    RaycastHit DetectDistanceToWallOrBox(DIRECTION direction)
    {
        int mask = LayerMask.GetMask(new string[] { "MapElement" });
        Vector3 rayDirection = Vector3.zero;
        switch (direction)
        {
            case DIRECTION.UP:
                rayDirection = new Vector3(0, 0, 1);
                break;
            case DIRECTION.LEFT:
                rayDirection = Vector3.left;
                break;
            case DIRECTION.DOWN:
                rayDirection = new Vector3(0, 0, -1);
                break;
            case DIRECTION.RIGHT:
                rayDirection = Vector3.right;
                break;

        }

        RaycastHit hit;
        Physics.Raycast(transform.position, rayDirection, out hit, Mathf.Infinity, mask);
        return hit;
    }

    /// <summary>
    /// Set whenever m_Velocity changes; FixedUpdate applies the velocity once and clears it, so it
    /// writes the Rigidbody only after a direction change, an Init or a bomb drop.
    /// </summary>
    bool m_IsNeedUpdateVelocity = true;
    void UpdateDirectionVelocity()
    {
        switch (Type)
        {
            case ENEMY_TYPE.HORIZONTAL:
            case ENEMY_TYPE.VERTICAL:
                // Negates and scales by Speed; with Speed 1 for these types, (0, 0, 1) simply
                // becomes (0, 0, -1).
                m_Velocity *= -1 * Speed;
                break;
            case ENEMY_TYPE.BOTH:
            case ENEMY_TYPE.SMART:
                // A direction is kept only when its ray hits a map element at least 1 unit away,
                // and one is then chosen uniformly; if none qualifies, m_Velocity stays as it was.
                List<Vector3> vectors = new List<Vector3>();
                RaycastHit hit = DetectDistanceToWallOrBox(DIRECTION.LEFT);
                if (hit.distance >= 1)
                {
                    vectors.Add(Vector3.left * Speed);
                }
                hit = DetectDistanceToWallOrBox(DIRECTION.UP);
                if (hit.distance >= 1)
                {
                    vectors.Add(new Vector3(0, 0, 1) * Speed);
                }

                hit = DetectDistanceToWallOrBox(DIRECTION.RIGHT);
                if (hit.distance >= 1)
                {
                    vectors.Add(Vector3.right * Speed);
                }

                hit = DetectDistanceToWallOrBox(DIRECTION.DOWN);
                if (hit.distance >= 1)
                {
                    vectors.Add(new Vector3(0, 0, -1) * Speed);
                }

                if (vectors.Count > 0)
                {
                    m_Velocity = vectors[Random.Range(0, vectors.Count)];
                }

                break;
        }
        m_IsNeedUpdateVelocity = true;
    }

    /// <summary>
    /// Wall, box and both bomb tags turn the enemy, while FIREBOMB costs a life; OnTriggerEnter
    /// applies the same rules to trigger colliders.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == GameConfig.TAG_WALL
            || other.gameObject.tag == GameConfig.TAG_BOX
            || other.gameObject.tag == GameConfig.BOMB
            || other.gameObject.tag == GameConfig.BOMBBOSS)
        {
            UpdateDirectionVelocity();
            return;
        }

        if (other.gameObject.tag == GameConfig.FIREBOMB)
        {
            // The timer keeps several fire contacts within one window from costing more than one
            // life, though the death and hurt checks below still run on every contact.
            if (m_TimeImmortal <= 0)
            {
                Life--;
                m_TimeImmortal = GameConfig.TIME_IMMORTAL;
            }


            // Death deactivates the enemy, spawns the death effect from the pool and lowers
            // GameManager's count of living enemies.
            if (Life <= 0)
            {
                gameObject.SetActive(false);
                PoolManager.Instance.GetFreeObject(GameConfig.EFFECT_ENEMY_DEAD, transform.position, true);
                GameManager.Instance.NumberEnemy--;
            }
            else if (Type == ENEMY_TYPE.SMART)
            {
                SwitchAnimation(ANIM_HURT);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == GameConfig.TAG_WALL
            || other.tag == GameConfig.TAG_BOX
            || other.tag == GameConfig.BOMB
            || other.gameObject.tag == GameConfig.BOMBBOSS)
        {
            UpdateDirectionVelocity();
            return;
        }

        if (other.gameObject.tag == GameConfig.FIREBOMB)
        {
            if (m_TimeImmortal <= 0)
            {
                Life--;
                m_TimeImmortal = GameConfig.TIME_IMMORTAL;
            }


            if (Life <= 0)
            {
                gameObject.SetActive(false);
                PoolManager.Instance.GetFreeObject(GameConfig.EFFECT_ENEMY_DEAD, transform.position, true);
                GameManager.Instance.NumberEnemy--;
            }
            else if (Type == ENEMY_TYPE.SMART)
            {
                SwitchAnimation(ANIM_HURT);
            }

            return;
        }
    }

    public void SetAnimation(string name)
    {
        if (m_Animator != null && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName(name))
        {
            m_Animator.CrossFade(name, 0);
        }
    }

    bool m_IsCanAttackBomb = true;
    void SetIsCanAttackBomb()
    {
        m_IsCanAttackBomb = true;
    }

    /// <summary>
    /// Reached only through Invoke by name, 0.5 seconds after BossAction; renaming it or
    /// SetIsCanAttackBomb means the delayed call no longer finds it.
    /// </summary>
    void SpawmBomb()
    {
        SwitchAnimation(ANIM_ATTACK);
        PoolManager.Instance.GetFreeObject(GameConfig.BOMBBOSS, m_PosSpawnBomb, true);
        m_IsNeedUpdateVelocity = true;

        m_Animator.applyRootMotion = false;
    }

    /// <summary>
    /// Called every frame for SMART enemies, with the flag letting only one cycle run at a time;
    /// Random.Range(2, 5) on ints yields 2, 3 or 4, so the next cycle may start that many seconds
    /// after this one.
    /// </summary>
    void BossAction()
    {
        if (m_IsCanAttackBomb)
        {
            // Stops the enemy and lets the animation drive motion until SpawmBomb turns root
            // motion off and asks FixedUpdate to restore m_Velocity.
            m_Rigidbody.velocity = Vector3.zero;
            m_Animator.applyRootMotion = true;

            m_IsCanAttackBomb = false;
            int time = Random.Range(2, 5);
            Invoke("SetIsCanAttackBomb", time);
            Invoke("SpawmBomb", 0.5f);

            // Snaps x and z to the nearest whole unit at a fixed height of 0.4, so (-3.4, 0.5,
            // -1.6) becomes (-3, 0.4, -2).
            m_PosSpawnBomb = new Vector3(Mathf.Round(transform.position.x), 0.4f, Mathf.Round(transform.position.z));



            PoolManager.Instance.GetFreeObject(GameConfig.EFFECT_BOMBBOSS, m_PosSpawnBomb, true);
        }
    }

    // Update is called once per frame
    void Update()
    {
       
        if (Type == ENEMY_TYPE.SMART)
        {
            BossAction();
        }


        // Counts down in scaled time, so it does not advance while the game is paused with
        // timeScale 0.
        if (m_TimeImmortal > 0)
            m_TimeImmortal -= Time.deltaTime;
    }

    private void FixedUpdate()
    {
        if (m_IsNeedUpdateVelocity)
        {
            m_Rigidbody.velocity = m_Velocity;
            m_IsNeedUpdateVelocity = false;
        }
    }


}
