// Stand-in for the third-party UI library: the parts import DevExpress.XtraBars, which holds the bars of
// the main window. A namespace exists in an assembly only through a type, so it holds an internal marker.
namespace DevExpress.XtraBars { internal static class NamespaceDoc { } }
