// Stand-in for 2D Toolkit's sprite collection class (a paid add-on that can't be had here); no part of the game.
public class tk2dSpriteCollectionData : UnityEngine.Object
{
}
