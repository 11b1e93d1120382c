/*
 * Controls the player. Each unpaused frame it runs the level timer, reads the input axes and turns
 * the player toward them, while FixedUpdate sets velocity from the same input scaled by the Speed
 * upgrade. Enemy contact costs a life unless a one-second immunity is running, and during that
 * immunity the player is also held still. The level ends through GameOver when time or lives run
 * out, or through LevelComplete when no enemies remain; each of these pauses GameManager so the
 * checks stop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour
{
    protected Animator m_Animator;
    protected AnimatorStateInfo m_StateInfo;

    private const string m_HurtState = "Hurt";
    private const string m_WinState = "Win";
    private const string m_DeathState = "Death";
    private const string m_CrouchState = "Crouch";
    private const string m_RunState = "Run";
    public const string m_IdleState = "Idle";

    private Vector3 m_Move;
    /// <summary>
    /// Seconds of immunity left. Both the hurt check and FixedUpdate read it, and it counts down
    /// only while unpaused.
    /// </summary>
    private float m_TimeImmortal;

    private Rigidbody m_Rigidbody;
    private float m_MovingTurnSpeed = 360;
    private float m_StationaryTurnSpeed = 180;

    public bool m_IsDidAction;

    void Start()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Waits a frame after activating the player before setting the first second of immunity and
    /// the animation speed.
    /// </summary>
    IEnumerator Init()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();

        GameManager.Instance.mainPlayer.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        m_TimeImmortal = 1;
        UpdateSpeed();
        m_StateInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
    }
    void UpdateSpeed()
    {
        // Speed level 3 gives 0.7 + 0.3 = 1.0, which is normal animation speed.
        m_Animator.speed = 0.7f + GameManager.Instance.levelItems[ItemUpgradeType.Speed] * 0.1f;
    }
    void CountDownTime()
    {
        // Time runs down only in unpaused frames; running out opens the game-over panel.
        GameManager.Instance.TimeMap -= Time.deltaTime;
        if (GameManager.Instance.TimeMap <= 0)
        {
            UIInGameManager.Instance.GameOver.gameObject.SetActive(true);
            GameOver();
        }
        // The last enemy of the map is dead: the level is complete, once, since it pauses the game.
        else if (GameManager.Instance.NumberEnemy <= 0)
        {
            UIInGameManager.Instance.GameComplete.gameObject.SetActive(true);
            LevelComplete();
        }
    }
    public void SetAnimation(string name)
    {
        // Skips the cross-fade when that state is already playing, so repeated calls don't restart
        // it. A zero duration switches at once.
        if (m_Animator != null)
            if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName(name))
            {
                m_Animator.CrossFade(name, 0f);
            }
    }
    bool CheckIsCannotSpawnBomb()
    {
        return m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_DeathState)
            || m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_WinState)
            || m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_HurtState);
    }
    public void SpawnBomb()
    {
        // No bomb can be placed while dying, winning or hurt. The Bomb upgrade entry doubles as
        // the stock of bombs, and each drop uses one.
        if (!CheckIsCannotSpawnBomb())
        {
            if(GameManager.Instance.levelItems[ItemUpgradeType.Bomb] > 0)
            {
                GameManager.Instance.levelItems[ItemUpgradeType.Bomb]--;
                SoundManager.Instance.PlayOnShoot(SoundType.PutBomb);
                SetAnimation(m_CrouchState);
                // Snaps to the nearest whole x and z at height 0.4, so a player at (2.6, 0, -1.4)
                // drops a bomb at (3, 0.4, -1).
                Vector3 setPos = new Vector3(Mathf.Round(transform.position.x), 0.4f, Mathf.Round(transform.position.z));
                PoolManager.Instance.GetFreeObject("BombPlayer", setPos);

                PoolManager.Instance.GetFreeObject("BombEffect", setPos);
            }
        }
    }
    private void RotatePlayer(Vector3 move)
    {
        // Only Idle and Run swap here, so input does not cut short Crouch or Hurt.
        if (move == Vector3.zero)
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_RunState))
            {
                SetAnimation(m_IdleState);
            }
        }
        else
        {
            if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_IdleState))
            {
                SetAnimation(m_RunState);
            }
        }

        // convert the world relative moveInput vector into a local-relative
        // turn amount and forward amount required to head in the desired
        // direction.
        if (move.magnitude > 1f) move.Normalize();
        // move is a copy, so normalizing it here leaves m_Move unchanged for FixedUpdate.
        move = transform.InverseTransformDirection(move);

        // Gives the angle in radians from the player's facing. Input to the right gives local
        // (1,0,0), so turnAmount is 1.57 and forwardAmount is 0; the turn rate is then the
        // stationary 180, and the player turns 1.57 × 180 × deltaTime. Input from behind gives a
        // negative forwardAmount, which Lerp clamps to 0.
        float turnAmount = Mathf.Atan2(move.x, move.z);

        float forwardAmount = move.z;

        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, forwardAmount);
        transform.Rotate(0, turnAmount * turnSpeed * Time.deltaTime, 0);
    }

    public void ProcessWhenIsHurt()
    {
        // A hit resets the one-second immunity, which also freezes the player in FixedUpdate.
        if (m_TimeImmortal <= 0)
        {
            m_TimeImmortal = 1;
            GameManager.Instance.Life--;
            if(GameManager.Instance.Life <= 0)
            {
                SetAnimation(m_DeathState);
                PoolManager.Instance.GetFreeObject("PlayerDead", transform.position);               
                SoundManager.Instance.PlayOnShoot(SoundType.PlayerDead);           
                SoundManager.Instance.PlayOnShoot(SoundType.GameOver);
                UIInGameManager.Instance.GameOver.gameObject.SetActive(true);
                m_IsDidAction = true;
                GameOver();
            }
            else
            {
                PoolManager.Instance.GetFreeObject("PlayerHurt", transform.position);
                SetAnimation(m_HurtState);
                SoundManager.Instance.PlayOnShoot(SoundType.PlayerHurt);
            }
        }
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            ProcessWhenIsHurt();
        }
    }
    /// <summary>
    /// Awards and saves through GameComplete.UpdateUI, cancels this component's pending Invoke
    /// calls and pauses the game.
    /// </summary>
    public void LevelComplete()
    {
        TSingleton<Promotion>.Instance.ShowIconPromo();
        m_IsDidAction = false;
        Debug.Log("Enter here Level Complete");
        UIInGameManager.Instance.GameComplete.UpdateUI();
        SoundManager.Instance.StopMusic();
        CancelInvoke();

        WindowsGateway.ShowInterstitial();
        Plugin.AdmobController.instance.showInterstitial();
        GameManager.Instance.IsPause = true;
    }
    public void GameOver()
    {
        TSingleton<Promotion>.Instance.ShowIconPromo();
        m_IsDidAction = false;
        Debug.Log("GameOver....");
        SoundManager.Instance.PlayOnShoot(SoundType.Click);
        SoundManager.Instance.PauseMusic();
        Plugin.AdmobController.instance.showInterstitial();
        CancelInvoke();
        GameManager.Instance.IsPause = true;
    }
    void Update()
    {
        if (GameManager.Instance.IsPause)
        {
            return;
        }
        CountDownTime();
        if (m_TimeImmortal > 0)
        {
            m_TimeImmortal -= Time.deltaTime;
        }

        // The timer keeps running during Death or Win, but input is ignored.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_DeathState) ||
            m_Animator.GetCurrentAnimatorStateInfo(0).IsName(m_WinState))
            return;

        float h = ETCInput.GetAxis("Horizontal"); // setup h variable as our horizontal input axis
        float v = ETCInput.GetAxis("Vertical"); // setup v variables as our vertical input axis

        m_Move = v * Vector3.forward + h * Vector3.right;
        RotatePlayer(m_Move);
    }

    void FixedUpdate()
    {
        if (m_TimeImmortal > 0)
        {
            m_Rigidbody.velocity = Vector3.zero;
        }
        else
        {
            // m_Move is not normalized. With a unit-length input and Speed level 2, the speed is 2
            // + 1 = 3 units per second.
            m_Rigidbody.velocity = m_Move * (2 + GameManager.Instance.levelItems[ItemUpgradeType.Speed] * 0.5f);
        }
    }
}
