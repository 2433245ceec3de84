namespace GP
{
    /// <summary>
    /// How a MessageBoxScreen comes and goes: bouncing in scale and alpha along the bounce curves,
    /// or bouncing in scale while simply fading.
    /// </summary>
    public enum MessageBoxTransitionEffect
    {
        /// <summary>
        /// Listed first, so an unset field of this type holds Bounce.
        /// </summary>
        Bounce,
        Fade,
    }
}
