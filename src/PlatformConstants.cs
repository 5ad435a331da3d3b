/*
 * Holds two static read-only platform settings: a flag for using the file system, set to true, and
 * a platform directory name.
 */
using UnityEngine;

namespace President
{
    public class PlatformConstants
    {
        public static readonly bool useFileSystem = true;
        public static readonly string platformDirectory = "a";
    }
}
