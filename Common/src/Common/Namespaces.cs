// The parts import these namespaces of the core before they hold a type of their own here.
namespace Autodesk.Takeoff.Common
{
}

namespace Autodesk.Takeoff.Utilities
{
}
