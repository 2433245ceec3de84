// Stands in for ProjectMercury's ModifierCollection (ProjectMercury particle library, not available here).
// The game fills it with a collection initialiser and indexes it.
using System.Collections.Generic;

namespace ProjectMercury.Modifiers
{
    public class ModifierCollection : List<Modifier>
    {
    }
}
