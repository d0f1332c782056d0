using System;

/// <summary>
/// Flip and rotation flags stored with a tile.
/// </summary>
[Flags]
public enum tk2dTileFlags
{
    None = 0x00000000,
    /// <summary>
    /// Flags use the top byte, so they can be ORed with a tile index held in the lower 24 bits.
    /// </summary>
    FlipX = 0x01000000,
    FlipY = 0x02000000,
    Rot90 = 0x04000000
}
