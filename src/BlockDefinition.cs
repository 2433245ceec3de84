using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// Everything a Block is built from (filled in with an object initializer).
    /// </summary>
    public class BlockDefinition
    {
        /// <summary>
        /// Fields left out of the object initializer keep their defaults: zero overrides, false
        /// flags, a null letter.
        /// </summary>
        public string tagName;
        public float x;
        public float y;
        public float blockWidth;
        public float blockHeight;
        public BlockStyle blockStyle;
        public BlockPersonality blockPersonality;
        public Material blockMaterial;

        // values above zero replace those of the material
        public float massOverride;
        public float frictionOverride;
        public float restitutionOverride;

        public Color color;
        public Color borderColor;
        public bool isFailureBlock;
        public bool isIgnoredByThreshold;
        public bool isSilent;
        /// <summary>
        /// Nullable, so a block can carry no letter at all.
        /// </summary>
        public char? letter;
        public Color letterColBottom;
        public Category collisionCategory;
        public bool isWithoutMarker;
        public bool isCullable;

        // the block's body starts disabled (falling letter messages)
        public bool isCreatedAsInactive;

        /// <summary>
        /// The world and screens the block is built into travel with the definition.
        /// </summary>
        public World physicsSimulator;
        public GameScreen gameScreen;
        public ScreenManager screenManager;
    }
}
