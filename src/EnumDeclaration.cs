#region FadeInOutStatus

/// <summary>
/// Maintains which form of Fade-in/out the passed object will have
/// </summary>
public enum FadeInOutStatus
{
    /// <summary>
    /// Fade in only
    /// </summary>
    In,

    /// <summary>
    /// Fade out only
    /// </summary>
    Out,

    /// <summary>
    /// Fade-in--fade-out
    /// </summary>
    InOut,

    /// <summary>
    /// Fade-in followed by fade-out after collision with any object
    /// </summary>
    In_OutAfterCollision,

    /// <summary>
    /// Fade-in after collision with any object
    /// </summary>
    InAfterCollision,

    /// <summary>
    /// Fade-out after collision with any object
    /// </summary>
    OutAfterCollision,

    /// <summary>
    /// Fade-out followed by fade-in after collision with any object
    /// </summary>
    InOutAfterCollision
}

#endregion

/// <summary>
/// Order sets the underlying ints; inserting in the middle changes the values stored or serialized.
/// </summary>
public enum Music
{
    DEATH,
    DUNGEON_EARTH,
    DUNGEON_HEAVEN,
    MAIN_TITLE,
    NONE,
    BOSS_EARTH,
    BOSS_EARTH_END
}

/// <summary>
/// New sound effects belong at the end so existing int values stay the same.
/// </summary>
public enum SoundEffect
{
    ARROW_IMPACT,
    ARROW_SHOT,
    BOSS_EARTH_FOOTSTEP,
    DOOR_OPEN_DOMESTIC,
    DOOR_OPEN_STONE,
    DOOR_OPEN_METAL,
    DOOR_CLOSE_METAL,
    FOOTSTEP_HARD,
    GRUNT_NINJA,
    GRUNT_WARRIOR,
    SHIELD_LOWER,
    SHIELD_PARRY,
    SHIELD_RAISE,
    SHURIKEN_THROW,
    SHURIKEN_IMPACT,
    SWITCH_FLIP,
    SWORD_SWING,
    SWORD_SWIPE,
    SWORD_IN,
    UI_PING_CONFIRM,
    UI_PING_MAIN,
    WALL_CLINK,
    ITEM_PICKUP,
    GRUNT_EVILWARRIOR,
    GRUNT_EVILNINJA,
    NINJA_RUSH,
    PARRY_CONFIRM,
    FOOTSTEP_SHUFFLE,
    SWORD_SLASH,
    WHOOSH,
    THUMP,
    THUMP_DISTORTED,
    FOOTSTEP_DASH_SHORT
}

#region RandomMoveCoordinates

public enum RandomMoveCoordinates
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}

#endregion
