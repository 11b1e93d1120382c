public enum ItemUpgradeType
{
    Bomb,
    Fire,
    Remote,
    Speed,
    Time,
    Life
}

public enum ENEMY_TYPE
{
    HORIZONTAL,
    VERTICAL,
    BOTH,
    SMART
}

public enum DIRECTION
{
    UP,
    LEFT,
    DOWN,
    RIGHT
}

/// <summary>
/// The numbers that a map file's Data holds for its cells.
/// </summary>
public enum CellType
{
    WALL = 0,
    EDGE = 1,
    BOX = 2,
    GROUND = 3
}

/// <summary>
/// Numbered as GameManager.RandomPickUpWithRatio rolls them: NONE (0) is never rolled, 1 to 6 are.
/// </summary>
public enum PickUpType
{
    NONE = 0,
    DIAMOND,
    POISON,
    BOMB,
    HEART,
    HOURGLASS,
    LIGHTNING
}

/// <summary>
/// SoundManager keeps one clip for each, in this order.
/// </summary>
public enum SoundType
{
    PutBomb,
    PlayerDead,
    GameOver,
    PlayerHurt,
    Click
}

public enum SceneEnum
{
    GamePlay
}
