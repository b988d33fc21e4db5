using System.Collections;
using UnityEngine;

namespace ParkingGame
{
    public static class Util
    {
        /// <summary>
        /// A coroutine that lasts the given number of frames.
        /// </summary>
        public static IEnumerator WaitForFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Sets the render queue that the Standard shader's _Mode gives: Opaque (0) -1 (the shader's
        /// own), Cutout (1) 2450, Fade (2) and Transparent (3) 3000. A material without _Mode reads
        /// 0 and gets the shader's own queue.
        /// </summary>
        public static void setBackStandardShaderRenderQueue(Material material)
        {
            switch ((int)material.GetFloat("_Mode"))
            {
                case 1:
                    material.renderQueue = 2450;
                    break;
                case 2:
                case 3:
                    material.renderQueue = 3000;
                    break;
                default:
                    material.renderQueue = -1;
                    break;
            }
        }
    }
}
