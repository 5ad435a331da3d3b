/*
 * Declares entry points implemented inside the runtime rather than in C#. InternalCall methods
 * have no managed body, and HelloFromNative returns whatever Hoge returns.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace President
{
    public class PresidentNative
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        static extern string Hoge();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public static extern void InitSerializer(object list, object dic, object ext);

        public static string HelloFromNative()
        {
            return Hoge();
        }
    }
}
