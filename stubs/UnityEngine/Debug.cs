// Stand-in for the engine (see README.md): Debug.Log, written to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Writes the message as one line to standard output; null reads "Null".</summary>
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
