// Stands in for ProjectMercury's RotationRange (ProjectMercury particle library, not available here).
// The game only sets Roll, the rotation in radians a particle is released with (2D: around the screen's Z axis).
namespace ProjectMercury
{
    public struct RotationRange
    {
        public Range Roll { get; set; }
    }
}
