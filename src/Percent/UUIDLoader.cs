using System;
using System.IO;
using UnityEngine;

namespace Percent
{
    /// <summary>
    /// This install's id: made once and kept in the persistent data folder.
    /// </summary>
    public static class UUIDLoader
    {
        private static string path => Path.Combine(Application.persistentDataPath, "uuid");

        public static string uuid
        {
            get
            {
                if (!hasUUID())
                {
                    File.WriteAllText(path, Guid.NewGuid().ToString());
                }
                return tryGetUUID();
            }
        }

        public static bool hasUUID()
        {
            return File.Exists(path);
        }

        public static string tryGetUUID()
        {
            return hasUUID() ? File.ReadAllText(path) : null;
        }
    }
}
