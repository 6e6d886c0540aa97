// Engine stand-in: the editor attribute that hides a serialized field in the inspector; nothing reads it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
