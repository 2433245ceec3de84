/*
 * Carries the data for a block scoring effect: where it happens, the stereo pan for its sound, the
 * combo strength, and whether particle effects are shown.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GP
{
    public class BlockScoreEffectEventArgs : System.EventArgs
    {
        public Vector2 Position { get; set; }
        public float PositionPanForAudio { get; set; }
        public ComboStrength ComboStrength { get; set; }
        public bool ShowParticleEffects { get; set; }
    }
}
