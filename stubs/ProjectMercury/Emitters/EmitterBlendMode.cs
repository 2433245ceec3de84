// Stands in for ProjectMercury's EmitterBlendMode (ProjectMercury particle library, not available here).
// The game names both Add and Additive; the renderer treats them alike.
namespace ProjectMercury.Emitters
{
    public enum EmitterBlendMode
    {
        Alpha,
        Add,
        Additive
    }
}
