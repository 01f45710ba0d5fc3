// Stand-in for the engine (see README.md): data folders and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Environment variable that points persistentDataPath elsewhere (for tests).</summary>
        public const string PersistentDataPathVariable = "PERSISTENT_DATA_PATH";

        /// <summary>The folder beside the game's binaries that holds Resources/.</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        /// <summary>A folder under the user's home, or the one the environment variable names.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(PersistentDataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".switchboard-game");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Stand-in only: set by Quit; the host's loop ends on it.</summary>
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }
}
