/*
 * Holds shared constants: tag names compared against GameObject tags, map item names, pool keys
 * for enemies, pickups and effects, upgrade limits and defaults, plus the writable OBJECT_SIZE
 * that map loading sets.
 */
using UnityEngine;

public class GameConfig 
{
    public const int MAX_LEVEL = 5;
	/// <summary>
	/// These must match the project's tag names exactly, because every comparison is plain string
	/// equality.
	/// </summary>
	public const string TAG_WALL = "Wall";
	public const string TAG_BOX = "Box";
    public const string TAG_GROUND = "Ground";
    public const string TAG_BOOM = "Bomb";
    public const string TAG_FIREBOOM = "FirePlayer";
    public const string TAG_FIREBOOMBOSS = "FireBoss";
    public const string TAG_PLAYER = "Player";
    public const string TAG_ENEMY = "Enemy";
    public const string TAG_PICKUP = "PickUp";

	public const string MAP_ITEM_BOX = "Box";
	public const string MAP_ITEM_GROUND= "Ground";
	public const string MAP_ITEM_WALL = "Wall";

    /// <summary>
    /// Enemy also compares this as a collider tag, while Fire checks TAG_BOOM.
    /// </summary>
    public const string BOMB = "BombPlayer";
    /// <summary>
    /// Used both as a tag Enemy turns away from and as the pool key SMART enemies spawn their bomb
    /// with.
    /// </summary>
    public const string BOMBBOSS = "BombBoss";
    /// <summary>
    /// Tag of the fire that costs an Enemy a life.
    /// </summary>
    public const string FIREBOMB = "FireBomb";
    /// <summary>
    /// Same value as TAG_FIREBOOMBOSS, and PLAYER below equals TAG_PLAYER, so either name matches
    /// the same tag.
    /// </summary>
    public const string FIREBOMBBOSS = "FireBoss";
    public const string PLAYER = "Player";

    public const string ENEMY_BLUE_JELLY = "EnemyBlueJelly";
    public const string ENEMY_GREEN_JELLY = "EnemyGreenJelly";
    public const string ENEMY_ORANGE_JELLY = "EnemyOrangeJelly";
    public const string ENEMY_PURPLE_JELLY = "EnemyPurpleJelly";
    public const string ENEMY_RED_JELLY = "EnemyRedJelly";
    public const string ENEMY_ZIPPERMOUTH = "EnemyZippermouth";
    public const string ENEMY_ZOMBIE = "EnemyZombie";
    public const string ENEMY_KNIGHT = "EnemyKnight";
    public const string ENEMY_STONEFROGBLUE = "EnemyStoneFrogBlue";
    public const string ENEMY_STONEFROGGREEN = "EnemyStoneFrogGreen";
    public const string ENEMY_STONEFROGRED = "EnemyStoneFrogRed";

    /// <summary>
    /// Pool keys that PlayerFire spawns when fire clears a box; the effect names below are pool
    /// keys as well.
    /// </summary>
    public const string PICKUP_DIAMOND = "PickUpDiamond";
    public const string PICKUP_POISON = "PickUpPoisonPurple";
    public const string PICKUP_PICKUP_SMILE = "PickupSmiley";
    public const string PICKUP_BOMB = "PickUpBomb";
    public const string PICKUP_HEART = "PickUpHeart";
    public const string PICKUP_HOURGLASS = "PickUpHourglass";
    public const string PICKUP_LIGHTNING = "PickUpLightning";
    public const string PICKUP_SHIELDMETAL = "PickUpShieldMetal";

    public const string EFFECT_PICKUP = "PickUpEffect";
    public const string EFFECT_BOMB = "BombEffect";
    public const string EFFECT_BOMBBOSS = "EffectBoomBoss";
    public const string EFFECT_DIAMOND = "Diamond";
    public const string EFFECT_LIGHTNING = "Lightning";
    public const string EFFECT_HEART = "Heart";
    public const string EFFECT_HOURGLASS = "Hourglass";
    public const string EFFECT_GETBOMB = "GetBomb";
    public const string EFFECT_POISON = "Poison";
    public const string EFFECT_ENEMY_DEAD = "EnemyDead";
    public const string EFFECT_PLAYER_DEAD = "PlayerDead";
    public const string EFFECT_PLAYER_HURT = "PlayerHurt";

    public const int PICKUP_GEM_DEFAULT = 200;
    public const int PICKUP_TIME_DEFAULT = 180;
    public const int PICKUP_LIFE_DEFAULT = 1;
    public const float PICKUP_SOUND_DEFAULT = 0.5f;
    public const float PICKUP_MUSIC_DEFAULT = 0.5f;
    public const int PICKUP_BOMB_DEFAULT = 1;


	public const int FIREBOMB_MAX = 5;
	public const int BOMB_MAX = 5;
	public const int SPEED_MAX = 5;
	/// <summary>
	/// Seconds an enemy ignores further fire after losing a life.
	/// </summary>
	public const float TIME_IMMORTAL = 1;


	public const int MAX_MAP = 60;

    public const int PRICE_ITEM = 120;

	/// <summary>
	/// Static and writable; MapManager.Load sets it to one unit per cell before placing any tile.
	/// </summary>
	public static Vector3 OBJECT_SIZE;
}
