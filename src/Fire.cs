/*
 * Fire pieces arm their BoxCollider for half a second each time they are enabled, then switch it
 * off. While armed, a trigger contact hurts the player's solid collider, sets a bomb's time to
 * live to zero, destroys a box, or calls the ActionFire and ActionFireBox hooks that subclasses
 * override.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    protected BoxCollider m_BoxCollider;

    public virtual void ActionFire()
    {
        
    }

    public virtual void ActionFireBox()
    {
        
    }

    private void Start()
    {
        m_BoxCollider = gameObject.GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Fetched here as well because OnEnable runs before Start on the first activation.
    /// </summary>
    private void OnEnable()
    {
        m_BoxCollider = gameObject.GetComponent<BoxCollider>();
        if (m_BoxCollider != null)
        {
            m_BoxCollider.enabled = true;
            Invoke("DisableCollider", 0.5f);
        }
    }

    protected void DisableCollider()
    {
        if (m_BoxCollider != null)
        {
            m_BoxCollider.enabled = false;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log("Fire OnCollisionEnter: " + other.gameObject.tag);
    }

  

    /// <summary>
    /// Branches are checked in order and only the first match runs; a box is destroyed before
    /// ActionFireBox is called.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == GameConfig.TAG_PLAYER && !other.isTrigger)
        {
            GameManager.Instance.mainPlayer.ProcessWhenIsHurt();
        }
        else if (other.gameObject.tag == GameConfig.TAG_BOOM )
        {
            Bomb bomb = other.gameObject.GetComponent<Bomb>();
            if (bomb)
            {
                bomb.SetTimeToLive(0);
            }
        }
        else if(other.gameObject.tag == GameConfig.TAG_ENEMY)
        {
            ActionFire();
        }
        else if (other.tag == GameConfig.TAG_BOX)
        {
            Destroy(other.gameObject);
            ActionFireBox();
        }
    }
}
