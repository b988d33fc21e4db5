/*
 * Checks small scenery components by stepping the host in 0.1 s frames. The components are a lamp
 * that toggles two objects, a UV offset animator in smooth and step modes, a state behaviour that
 * writes a random float, and a static batching component. Each component is set up on new
 * GameObjects before any frame runs. Texture offsets are compared after rounding to four places so
 * float noise cannot fail the tuples.
 */
using System;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class SceneryAnimationTests : SceneTest
    {
        [Fact]
        public void LightsSwapEvery16Frames()
        {
            (_, GameObject off, GameObject on) = Lights();
            // The initial state holds through 15 frames; the 16th frame swaps it, and 16 more swap
            // it back.
            Frames(15);
            Assert.Equal((false, true), (off.activeSelf, on.activeSelf));
            Frames(1);
            Assert.Equal((true, false), (off.activeSelf, on.activeSelf));
            Frames(16);
            Assert.Equal((false, true), (off.activeSelf, on.activeSelf));
        }

        [Fact]
        public void ReenabledLightsRestartOneLoop()
        {
            (GameObject go, GameObject off, GameObject on) = Lights();
            Frames(5);
            // Re-enabling five frames in resets the lamp: off is shown at once, and the next swap
            // comes a full 16 frames later.
            go.SetActive(false);
            go.SetActive(true);
            Assert.Equal((true, false), (off.activeSelf, on.activeSelf));
            Frames(15);
            Assert.Equal((true, false), (off.activeSelf, on.activeSelf));
            Frames(1);
            Assert.Equal((false, true), (off.activeSelf, on.activeSelf));
        }

        [Fact]
        public void SmoothScrollMovesEveryNamedTexture()
        {
            Material m = new Material(Shader.Find("Water"));
            Uv(m, false, u =>
            {
                u.SmoothVerticleUVSpeed = 0.5f;
                u.SmoothHorizontalUVSpeed = -0.25f;
                u.TextureToChange = new[] { "_MainTex", "_DetailTex" };
            });
            // Three 0.1 s frames give x = -0.25 * 0.3 = -0.075 and y = 0.5 * 0.3 = 0.15, applied
            // to both listed textures.
            Frames(3);

            Assert.Equal((-0.075f, 0.15f), Round(m.GetTextureOffset("_MainTex")));
            Assert.Equal((-0.075f, 0.15f), Round(m.GetTextureOffset("_DetailTex")));
        }

        /// <summary>
        /// Every row starts from Yoffset 0.5 and the result shows where the value jumps back. For
        /// example, 0.5 + 2.5 * 0.3 = 1.25 after 3 frames is kept, while 4 frames give 0.5 instead
        /// of 1.5.
        /// </summary>
        [Theory]
        [InlineData(false, 2.5f, 3, 1.25f)]
        [InlineData(false, 2.5f, 4, 0.5f)]
        [InlineData(true, 2.5f, 10, -1f)]
        [InlineData(true, -2.5f, 4, 0f)]
        [InlineData(true, -2.5f, 10, 1f)]
        public void SmoothScrollJumpsBackOutsideTheRange(bool bottom, float speed, int frames, float y)
        {
            Material m = new Material(Shader.Find("Water"));
            Uv(m, false, u =>
            {
                u.Yoffset = 0.5f;
                u.IsStartFromBottam = bottom;
                u.SmoothVerticleUVSpeed = speed;
            });
            Frames(frames);

            Assert.Equal((0f, y), Round(m.GetTextureOffset("_MainTex")));
        }

        [Fact]
        public void StepScrollAddsTheListedValuesInTurn()
        {
            Material m = new Material(Shader.Find("Sign"));
            Uv(m, false, u =>
            {
                u.AnimationType = AnimationType.Step;
                u.VerticleUV = new List<float> { 0.25f, 0.5f };
                u.HorizontalUV = new List<float> { 0.1f };
            });
            List<(float, float)> seen = new List<(float, float)>();
            for (int i = 0; i < 5; i++)
            {
                // Samples every two frames. x grows by the single listed 0.1 per sample, while y
                // adds 0.25 and 0.5 in turn, reaching 1 and then reading 0 at the fourth sample.
                Frames(2);
                seen.Add(Round(m.GetTextureOffset("_MainTex")));
            }

            Assert.Equal(new[] { (0.1f, 0.25f), (0.2f, 0.75f), (0.3f, 1f), (0.4f, 0f), (0.5f, 0.25f) }, seen);
        }

        [Theory]
        [InlineData(true, 0f)]
        [InlineData(false, 0.05f)]
        public void ScrollUsesOwnOrSharedMaterial(bool instantiate, float sharedY)
        {
            Material m = new Material(Shader.Find("Water"));
            Renderer r = Uv(m, instantiate, u => u.SmoothVerticleUVSpeed = 0.5f);
            Frames(1);

            Assert.Equal(sharedY, Round(m.GetTextureOffset("_MainTex")).Item2);
            Assert.Equal(0.05f, Round(r.sharedMaterial.GetTextureOffset("_MainTex")).Item2);
        }

        [Fact]
        public void EnteringTheStateSetsARandomValue()
        {
            Animator a = new GameObject("Crowd").AddComponent<Animator>();
            int s = Animator.StringToHash("Idle");
            a.AddStateBehaviour(s, new AnimatorRandom { outputParameterName = "Pick" });
            a.Play(s);
            float first = a.GetFloat("Pick");
            // Playing the state again re-enters it and draws a new value; the pinned numbers need
            // the same random sequence on every run.
            a.Play(s);

            Assert.Equal((0.726243258f, 0.817325354f), (first, a.GetFloat("Pick")));
        }

        [Fact]
        public void BatchCombinesItsObjectAtStart()
        {
            GameObject go = new GameObject("Houses");
            go.AddComponent<Batch>();
            // Combining waits for the first frame rather than happening inside AddComponent.
            Assert.False(StaticBatchingUtility.IsCombined(go));
            Frames(1);

            Assert.True(StaticBatchingUtility.IsCombined(go));
        }

        static (GameObject, GameObject, GameObject) Lights()
        {
            GameObject go = new GameObject("Lamp"), off = new GameObject("Off"), on = new GameObject("On");
            // Kept inactive while the two targets are assigned, so the lamp has them before it
            // first runs.
            go.SetActive(false);
            DeluxeLightAnim l = go.AddComponent<DeluxeLightAnim>();
            l.lightOff = off;
            l.lightOn = on;
            go.SetActive(true);
            return (go, off, on);
        }

        static Renderer Uv(Material m, bool instantiate, Action<UVOffsetAnimation> set)
        {
            GameObject go = new GameObject("Uv");
            Renderer r = go.AddComponent<Renderer>();
            r.sharedMaterial = m;
            UVOffsetAnimation u = go.AddComponent<UVOffsetAnimation>();
            // set runs before any frame advances, so every option is in place when the tests start
            // stepping.
            u.instantiateMaterial = instantiate;
            set(u);
            return r;
        }

        static (float, float) Round(Vector2 v)
        {
            // Four decimal places absorb accumulated float error from repeated 0.1 s additions.
            return (MathF.Round(v.x, 4), MathF.Round(v.y, 4));
        }

        static void Frames(int n)
        {
            // Each frame advances the clock by 0.1 s, the unit behind every expected offset above.
            for (int i = 0; i < n; i++)
            {
                Host.Frame(0.1f);
            }
        }
    }
}
