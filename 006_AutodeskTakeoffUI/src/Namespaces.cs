// The part imports these namespaces of its own although it takes no type from them. A namespace exists in
// an assembly only through a type, so each holds an internal marker class.
namespace Autodesk.Takeoff.UI.Statistics { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.TreeList { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.Navigation { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.Data.Command { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.Dialog.DialogModel { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.Hotkey { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.DataViewer.Visualization.Dialog.DialogController { internal static class NamespaceDoc { } }
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Interface { internal static class NamespaceDoc { } }
