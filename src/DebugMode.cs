/*
 * Tells whether this is a debug build. Awake reads it once from Unity; IsDebug answers from then
 * on, reading it on first use if Awake has not run.
 */
using UnityEngine;

namespace UMU
{
    public static class DebugMode
    {
        private static bool? isDebug;

        public static bool IsDebug
        {
            get
            {
                if (isDebug == null)
                {
                    Awake();
                }
                return isDebug.Value;
            }
        }

        public static void Awake()
        {
            isDebug = Debug.isDebugBuild;
        }
    }
}
