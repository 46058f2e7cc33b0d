using UnityEngine;

namespace BrataRen.Framework.Logger
{
    public static class GGLogger
    {
        public static LogWriter GetLogWriter(string name)
        {
            return new LogWriter(name);
        }
    }

    /// <summary>
    /// Writes each message under the writer's name through Debug.Log.
    /// </summary>
    public class LogWriter
    {
        private readonly string _name;

        public LogWriter(string name)
        {
            _name = name;
        }

        public void Info(string message)
        {
            Debug.Log("[" + _name + "] " + message);
        }
    }
}
