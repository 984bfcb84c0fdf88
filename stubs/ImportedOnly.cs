// Stand-in for the namespaces of XNA 3.1 and Torque X that the game imports but takes nothing from.
// A namespace exists in a referenced assembly only through a type, so each holds one empty type.
namespace Microsoft.Xna.Framework.Content
{
    internal class NamespaceAnchor
    {
    }
}

namespace Microsoft.Xna.Framework.Net
{
    internal class NamespaceAnchor
    {
    }
}

namespace Microsoft.Xna.Framework.Media
{
    internal class NamespaceAnchor
    {
    }
}

namespace GarageGames.Torque.SceneGraph
{
    internal class NamespaceAnchor
    {
    }
}

namespace GarageGames.Torque.Materials
{
    internal class NamespaceAnchor
    {
    }
}

namespace GarageGames.Torque.Debugging
{
    internal class NamespaceAnchor
    {
    }
}

namespace GarageGames.Torque.Util
{
    internal class NamespaceAnchor
    {
    }
}
