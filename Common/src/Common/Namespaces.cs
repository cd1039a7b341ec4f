// The parts import these namespaces of the core although they take no type from them. A namespace
// exists in an assembly only through a type, so each holds an internal marker class.
namespace Autodesk.Takeoff.Common.Projects { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.DatabaseConnector.Model { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Events { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Locations { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.MeasurementTools { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.PolyLine { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Polygon { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Presentation { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.ViewService { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.Logger { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.RawUOM { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.ApplicationCore { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Estimating { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Interface { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Tool { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.View { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Calculate { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.FormulaEditor { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Common.Interfaces.Helpers { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.AutoTakeoffUtilities { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.Common.Map { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.Data { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Utilities.Diagnostics { internal static class NamespaceDoc { } }
