// Stand-in for the Unity engine's HideInInspector attribute (UnityEngine): an editor hint with no effect here; not Unity's code.
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
