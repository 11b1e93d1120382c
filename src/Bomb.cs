using UnityEngine;

/// <summary>
/// Counts down its time to live, then sets fire on its own cell and up to its reach each way: a wall
/// or edge stops the fire before it, a box takes the last fire of that way.
/// </summary>
public class Bomb : MonoBehaviour
{
    public float TimeToLive = 2;
    public bool IsBossBomb;
    /// <summary>
    /// Reach of the boss's bomb; the player's reaches as far as its Fire level.
    /// </summary>
    public int BossReach = 2;
    private float m_TimeToLive;

    void OnEnable()
    {
        // A pooled bomb starts its countdown over each time it is placed.
        m_TimeToLive = TimeToLive;
    }

    /// <summary>
    /// 0 sets the bomb off on its next frame.
    /// </summary>
    public void SetTimeToLive(float time)
    {
        m_TimeToLive = time;
    }

    void Update()
    {
        m_TimeToLive -= Time.deltaTime;
        if (m_TimeToLive <= 0)
        {
            Explode();
        }
    }

    void Explode()
    {
        string fireName = IsBossBomb ? GameConfig.FIREBOMBBOSS : GameConfig.FIREBOMB;
        int reach = IsBossBomb ? BossReach : GameManager.Instance.levelItems[ItemUpgradeType.Fire];
        int mask = LayerMask.GetMask(new string[] { "MapElement" });
        Vector3 pos = transform.position;

        PoolManager.Instance.GetFreeObject(fireName, pos, true);
        foreach (Vector3 direction in new Vector3[] { Vector3.forward, Vector3.back, Vector3.left, Vector3.right })
        {
            int length = reach;
            RaycastHit hit;
            if (Physics.Raycast(pos, direction, out hit, reach, mask))
            {
                // The element's face is half a cell before its centre, so it stands distance + 0.5
                // cells away.
                length = (int)(hit.distance + 1);
                if (hit.collider.tag != GameConfig.TAG_BOX)
                {
                    length--;
                }
            }

            for (int i = 1; i <= length; i++)
            {
                PoolManager.Instance.GetFreeObject(fireName, pos + direction * i, true);
            }
        }

        gameObject.SetActive(false);
        // The player's bomb gives back the bomb that SpawnBomb took.
        if (!IsBossBomb)
        {
            GameManager.Instance.levelItems[ItemUpgradeType.Bomb]++;
        }
    }
}
