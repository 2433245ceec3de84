// Namespaces the game's files import but in which no type of the game is left. Declared here so that
// their using directives compile.

namespace GP.Physics
{
}

namespace GP.Effects
{
}

namespace GP.GeometryUtility
{
}

namespace GP.Presentation
{
}
