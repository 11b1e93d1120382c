/*
 * Fire subclass overriding ActionFire with an empty body.
 */
using UnityEngine;

public class BossFire : Fire
{
    public override void ActionFire()
    {
    }
}
