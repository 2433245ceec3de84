// Namespaces that files of this game import but that hold no type in this build.

namespace GP.Primitives { }

namespace GP.Joints { }

namespace GP.Constraints { }

namespace GP.Utility { }

namespace GP.UserData { }

namespace GP.Ceremony.ElderTreeWorlds { }

namespace GerbilPhysics { }

namespace GP.Physics { }

namespace GP.Effects { }

namespace GP.GeometryUtility { }

namespace GP.Presentation { }
