// Stand-in for the Unity engine's Range attribute (UnityEngine): the editor's slider limits, not enforced here; not Unity's code.
using System;

namespace UnityEngine
{
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The limits are only for the editor's slider, so they are not kept.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }
}
