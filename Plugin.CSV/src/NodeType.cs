/*
 * Lists node kinds: Unknown as the zero default, then Group, Item, Assembly and Field.
 */
namespace Autodesk.Takeoff.Plugin.CSV
{
    public enum NodeType
    {
        Unknown = 0,
        Group,
        Item,
        Assembly,
        Field
    }
}
