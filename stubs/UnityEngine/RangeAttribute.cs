// Stand-in for the Unity engine's Range attribute (UnityEngine): the editor's slider limits, not enforced here; not Unity's code.
using System;

namespace UnityEngine
{
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
