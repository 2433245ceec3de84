// Stands in for XNA 4's Microsoft.Xna.Framework.Storage (storage devices), which MonoGame does not have and is not
// available here. The game only imports the namespace (InAppPurchMenuScreen.cs) and uses nothing from it. A namespace
// with no types is not visible to other assemblies, so it holds this one internal type and nothing else.
namespace Microsoft.Xna.Framework.Storage
{
    internal static class StorageNamespace
    {
    }
}
