// Stands in for XNA 4's Microsoft.Xna.Framework.GamerServices (Xbox LIVE services), which MonoGame does not have and
// is not available here. The game imports the namespace in many files and uses one name from it: LivePermissions,
// compared with None (no LIVE connection); the game's GamerManager answers ReadWrite for the player on this device.
// Nothing else is declared, so no name clashes with the game's own GP.Live_Integration types.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum LivePermissions
    {
        None,
        ReadWrite
    }
}
