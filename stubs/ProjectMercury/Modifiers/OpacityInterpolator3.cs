// Stands in for ProjectMercury's OpacityInterpolator3 (ProjectMercury particle library, not available here).
// Opacity goes from InitialOpacity to MedianOpacity by the Median age (0..1), then to FinalOpacity.
// Where MedianOpacity is left unset the opacity holds at InitialOpacity until the Median age.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    public class OpacityInterpolator3 : Modifier
    {
        float? _medianOpacity;

        public float InitialOpacity { get; set; }
        public float Median { get; set; }
        public float MedianOpacity
        {
            get { return _medianOpacity ?? InitialOpacity; }
            set { _medianOpacity = value; }
        }
        public float FinalOpacity { get; set; }

        internal override void Process(float elapsedSeconds, ref Particle particle)
        {
            if (particle.Age < Median)
            {
                particle.Opacity = MathHelper.Lerp(InitialOpacity, MedianOpacity, particle.Age / Median);
            }
            else
            {
                particle.Opacity = MathHelper.Lerp(MedianOpacity, FinalOpacity, (particle.Age - Median) / (1f - Median));
            }
        }
    }
}
