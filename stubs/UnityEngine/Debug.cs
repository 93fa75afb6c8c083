// Stand-in for Unity's UnityEngine.Debug, so the library runs outside the engine:
// Log writes to standard output, LogError to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Only the message is printed; Unity also records a stack trace with each entry.
        /// </summary>
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
