/*
 * Declares the settings record a caller fills in to describe one moving, scaling text effect.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using ProjectMercury.Renderers;
using ProjectMercury;

using Plugin.InAppBilling;

#endregion
namespace GP
{
    /// <summary>
    /// Holds public fields only, with no defaults or checks, so a new instance has zero vectors,
    /// zero life and a default colour until it is filled in.
    /// </summary>
    public class TextEffectDefinition
    {
        public Vector2 StartPosition; //of the text effect
        public Vector2 Direction; //of the movement
        public float Speed; //of the text effect
        public string Text;
        public float Life;
        public float StartScale;
        public float EndScale;
        public Color Color;
        public bool IsUsingWorldCamera;
        public bool IsUsingShadow;
    }
}
