// Part of the UnityEngine stand-in (Unity is the host and is not rebuilt): the attribute that shows a
// private field in Unity's editor. It has no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
