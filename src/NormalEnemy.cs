/*
 * Enemy subclass with no members of its own; Enemy supplies all behavior.
 */
using UnityEngine;

public class NormalEnemy : Enemy
{

	
}
