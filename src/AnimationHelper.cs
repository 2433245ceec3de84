using Microsoft.Xna.Framework;

namespace GP
{
    /// <summary>
    /// Small animation formulas shared by actors.
    /// </summary>
    public static class AnimationHelper
    {
        /// <summary>
        /// Pop-in of an object appearing over totalTime: the alpha rises from 0 to its full value and the scale
        /// overshoots a little before settling at 1.
        /// </summary>
        public static void GetBounce_AlphaAndScale(float timeRemaining, float totalTime, ref float alpha, ref Vector2 scale)
        {
            // Progress goes from 0 to 1 as timeRemaining falls to 0; with 0.2 of 0.8 left it is
            // 0.75.
            float progress = MathHelper.Clamp(1.0f - (timeRemaining / totalTime), 0.0f, 1.0f);

            alpha *= progress;

            // The sine term is zero at both ends, so the scale ends at exactly 1; progress 0.5
            // gives 0.8.
            float bounce = progress + 0.3f * (float)System.Math.Sin(progress * MathHelper.Pi);
            scale = new Vector2(bounce, bounce);
        }
    }
}
