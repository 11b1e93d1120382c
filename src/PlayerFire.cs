/*
 * Player fire that turns a destroyed box into a random pickup from the pool, while its
 * enemy-contact hook is empty.
 */
using UnityEngine;

public class PlayerFire : Fire
{
    /// <summary>
    /// Maps a pickup type to its pool key; types without a case give string.Empty.
    /// </summary>
    protected string GetNamePickUp(PickUpType type)
    {
        string nameEffect = string.Empty;
        switch (type)
        {
            case PickUpType.DIAMOND:
                nameEffect = GameConfig.PICKUP_DIAMOND;
                break;
            case PickUpType.POISON:
                nameEffect = GameConfig.PICKUP_POISON;
                break;
            case PickUpType.BOMB:
                nameEffect = GameConfig.PICKUP_BOMB;
                break;
            case PickUpType.HEART:
                nameEffect = GameConfig.PICKUP_HEART;
                break;
            case PickUpType.HOURGLASS:
                nameEffect = GameConfig.PICKUP_HOURGLASS;
                break;
            case PickUpType.LIGHTNING:
                nameEffect = GameConfig.PICKUP_LIGHTNING;
                break;
            default:
                break;
        }
        return nameEffect;
    }
    /// <summary>
    /// The fire is deactivated first, and its position is still read afterward to place the pickup;
    /// a rolled type with no case in GetNamePickUp spawns nothing.
    /// </summary>
    public override void ActionFireBox()
    {
        gameObject.SetActive(false);
        PickUpType type = (PickUpType)GameManager.Instance.RandomPickUpWithRatio();
        string nameEffect = GetNamePickUp(type);
        if (nameEffect != string.Empty)
        {
            PoolManager.Instance.GetFreeObject(nameEffect, transform.position, true);
        }
    }

    public override void ActionFire()
    {
    }

}
