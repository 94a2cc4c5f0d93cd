/*
 * Declares two enums, two event delegates and the empty argument classes those delegates take.
 * None of these types holds behaviour, and the argument classes carry no data, so handlers learn
 * only the sender.
 */
using System;


using OpenTK;



namespace EmulatedAerofly
{
    public enum DebugCategory
    {
        Critical,
        Mistake,
        Unused,
        Unknown,
        Infomation,
        Obsolete
    }
    public enum EditUpdateKind
    {
        Absolute,
        Relative
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void ObjectListEventHandler(object sender, ObjectListEventArgs e);

    /// <summary>
    /// Arguments of an ObjectEventHandler.
    /// </summary>
    public class ObjectEventArgs : EventArgs
    {
    }
    /// <summary>
    /// Arguments of an ObjectListEventHandler.
    /// </summary>
    public class ObjectListEventArgs : EventArgs
    {
    }


}
