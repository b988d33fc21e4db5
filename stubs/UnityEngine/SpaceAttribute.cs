// Stand-in for the Unity engine's Space attribute (UnityEngine): an editor layout gap with no effect here; not Unity's code.
using System;

namespace UnityEngine
{
    public sealed class SpaceAttribute : Attribute
    {
        public readonly float height;

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }
}
