namespace Autodesk.Takeoff.Plugin
{
}
