// Stand-in for the Unity engine's Space attribute (UnityEngine): an editor layout gap with no effect here; not Unity's code.
using System;

namespace UnityEngine
{
    public sealed class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The gap is only for the editor's layout, so it is not kept.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }
}
