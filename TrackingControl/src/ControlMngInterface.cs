/*
 * Delegate type taking an int control type and returning bool.
 */
namespace TrackingControl
{
    public delegate bool ControlCtrlDelegate(int CtrlType);
}
