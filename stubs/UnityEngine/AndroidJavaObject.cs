// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): a Java object on Android.
// There is no Android runtime here and nothing creates one; the calls exist so the code compiles.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private AndroidJavaObject()
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new NotSupportedException("There is no Android runtime.");
        }

        public void Call(string methodName, params object[] args)
        {
            throw new NotSupportedException("There is no Android runtime.");
        }
    }
}
