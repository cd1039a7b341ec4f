// The parts import these namespaces of the core although they take no type from them. A namespace
// exists in an assembly only through a type, so each holds an internal marker class.
namespace Autodesk.Takeoff.Core.Interfaces { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Common { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Workbook { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Entities.UI { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Calculate.RelatedFormulaBinding { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Interop { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Navigation { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.EntityCommand { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.XmlComModel { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Commands.ExecuteImpl { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Core.Managers { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.Calculate.Interfaces { internal static class NamespaceDoc { } }
