// Stands in for ProjectMercury's BillboardStyle (ProjectMercury particle library, not available here).
// The values the game names; the 2D SpriteBatch renderer draws every style the same way.
namespace ProjectMercury
{
    public enum BillboardStyle
    {
        Scaled,
        Spherical,
        Aligned
    }
}
