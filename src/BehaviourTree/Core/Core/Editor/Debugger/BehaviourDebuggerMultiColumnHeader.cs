/*
 * Declares an empty serializable class in the editor debugger namespace.
 */
using System;

namespace BehaviourTreeCore.Editor.Debugger
{
    [Serializable]
    public class BehaviourDebuggerMultiColumnHeader
    {
    }
}
