// Stands in for ProjectMercury's EmitterCollection (ProjectMercury particle library, not available here).
// The game fills it with a collection initialiser, indexes it and enumerates it.
using System.Collections.Generic;

namespace ProjectMercury.Emitters
{
    public class EmitterCollection : List<Emitter>
    {
    }
}
