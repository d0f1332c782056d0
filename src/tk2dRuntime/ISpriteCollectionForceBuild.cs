namespace tk2dRuntime
{
    /// <summary>
    /// Implemented by objects that must be rebuilt when a sprite collection changes.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Return true when this object depends on the given collection, so ForceBuild is called
        /// after it changes.
        /// </summary>
        bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
        void ForceBuild();
    }
}
