/*
 * Drives a built game scene to check the vehicle's effect and helper components. These cover
 * exhaust particles scaled by engine rpm and optionally gated on throttle, dust tied to one
 * wheel's ground contact, a blob shadow, a velocity readout, and airborne torque from Alignhelper.
 * The helpers Exhaust and Airborne build the scene and leave it in s and d, which the test then
 * drives through input, wheels and rpm. Near compares vectors within 1e-4.
 */
using ParkingGame.Example;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class VehicleEffectsTests : SceneTest
    {
        /// <summary>
        /// Set by the helpers or the test body; xUnit makes a new instance per test, so these never
        /// carry over.
        /// </summary>
        private GameScene s;
        private Drivetrain d;

        private ParticleSystem Exhaust(bool onThrottle, float rpm, float throttle = 0f)
        {
            s = GameScene.Build();
            GameObject go = new GameObject("Exhaust");
            go.transform.parent = s.Vehicle.transform;
            ParticleSystem p = go.AddComponent<ParticleSystem>();
            // Preset to 100 so rows where the effect leaves the cap alone can assert it unchanged.
            p.maxParticles = 100;
            go.AddComponent<EngineThrotleEffects>().runWhenThrottle = onThrottle;
            d = s.Vehicle.GetComponent<Drivetrain>();
            // Both are set to the same value so the drivetrain starts and idles at the rpm the
            // test asks for.
            d.idleRPM = d.rpm = rpm;
            s.Input.Throttle = throttle;
            GameScene.Run(0.1f);
            return p;
        }

        /// <summary>
        /// Runs the scene once, then marks the first onGround wheels as grounded and the rest as
        /// airborne.
        /// </summary>
        private Rigidbody Airborne(int onGround)
        {
            s = GameScene.Build();
            GameScene.Run(0.1f);
            for (int i = 0; i < 4; i++)
            {
                s.Wheels[i].onGroundDown = i < onGround;
            }
            return s.Vehicle.GetComponent<Rigidbody>();
        }

        private static void Near(Vector3 e, Vector3 a)
        {
            Assert.True((e - a).magnitude < 1e-4f, e + " != " + a);
        }

        [Fact]
        public void ExhaustFollowsThePlayersRpm()
        {
            ParticleSystem p = Exhaust(true, 800f, 1f);
            GameScene.Run(0.4f);
            Assert.True(p.isPlaying);
            // The cap follows floor((rpm / maxRPM - 0.5) * 100). The 1..49 range means 0.4 s of
            // full throttle from 800 lifted rpm above half the maximum but not to it.
            Assert.Equal(Mathf.FloorToInt((d.rpm / d.maxRPM - 0.5f) * 100), p.maxParticles);
            Assert.InRange(p.maxParticles, 1, 49);
            s.Input.Throttle = 0f;
            GameScene.Run(1f);
            // With throttle released for a second, the rpm falls back and the system stops.
            Assert.False(p.isPlaying);
        }

        /// <summary>
        /// Since 4500 gives 25 and 5250 gives 37, the formula puts maxRPM at 6000 (ratios 0.75 and
        /// 0.875). At 3000, exactly half, the system stays stopped with the cap at 100. With
        /// runWhenThrottle, throttle 0 and 0.1 do not start it but 0.5 does.
        /// </summary>
        [Theory]
        [InlineData(4500f, 0f, false, true, 25)]
        [InlineData(5250f, 0f, false, true, 37)]
        [InlineData(3000f, 0f, false, false, 100)]
        [InlineData(4500f, 0f, true, false, 100)]
        [InlineData(4500f, 0.1f, true, false, 100)]
        [InlineData(4500f, 0.5f, true, true, 25)]
        public void ExhaustNeedsRpmAboveThresholdAndThrottleWhenAsked(float rpm, float throttle, bool onThrottle, bool plays, int max)
        {
            ParticleSystem p = Exhaust(onThrottle, rpm, throttle);
            Assert.Equal(plays, p.isPlaying);
            Assert.Equal(max, p.maxParticles);
        }

        [Fact]
        public void ExhaustChangesNothingAfterTheEndAnimation()
        {
            ParticleSystem p = Exhaust(false, 4500f);
            // 1.1 s after FinishGame the rpm still drives the cap, with 5250 giving 37. By 2.6 s a
            // drop to 3750 neither stops the particles nor changes the cap.
            s.GameManager.FinishGame();
            GameScene.Run(1f);
            d.idleRPM = d.rpm = 5250f;
            GameScene.Run(0.1f);
            Assert.Equal(37, p.maxParticles);
            GameScene.Run(1.5f);
            d.idleRPM = d.rpm = 3750f;
            GameScene.Run(0.5f);
            Assert.True(p.isPlaying);
            Assert.Equal(37, p.maxParticles);
        }

        [Fact]
        public void DustPlaysWhileItsWheelIsOnTheGround()
        {
            s = GameScene.Build();
            DustController c = s.Wheels[0].gameObject.AddComponent<DustController>();
            c.wheel = s.Wheels[0];
            c.particle = c.gameObject.AddComponent<ParticleSystem>();
            GameScene.Run(0.1f);
            // Dust plays while the wheel reports onGroundDown and stops a run after it is cleared.
            Assert.True(c.particle.isPlaying);
            s.Wheels[0].onGroundDown = false;
            GameScene.Run(0.1f);
            Assert.False(c.particle.isPlaying);
        }

        [Fact]
        public void BlobShadowHoversAboveTheTurnedCar()
        {
            s = GameScene.Build();
            GameObject b = new GameObject("Shadow");
            b.transform.parent = s.Vehicle.transform;
            b.AddComponent<BlobShadowController>();
            s.Vehicle.transform.position = new Vector3(3f, 1f, -2f);
            s.Vehicle.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // The car is turned 90 degrees about y, so its forward is world +x. The shadow sits 10
            // units above it, looks straight down, and its up points opposite the car's forward,
            // -x.
            GameScene.Run(0.1f);
            Near(new Vector3(3f, 11f, -2f), b.transform.position);
            Near(-Vector3.up, b.transform.forward);
            Near(-Vector3.right, b.transform.up);
        }

        [Fact]
        public void VelocityReadoutCopiesTheRigidbody()
        {
            s = GameScene.Build();
            ExposeRigidbodyVelocity e = s.Vehicle.AddComponent<ExposeRigidbodyVelocity>();
            s.Input.Throttle = 1f;
            GameScene.Run(0.5f);
            // The comparison is exact, so the readout must hold the same vector; the nonzero check
            // shows the car really moved under full throttle.
            Assert.Equal(s.Vehicle.GetComponent<Rigidbody>().velocity, e.velo);
            Assert.NotEqual(Vector3.zero, e.velo);
        }

        [Fact]
        public void AirborneInputsAddMassScaledTorque()
        {
            Rigidbody rb = Airborne(0);
            s.Input.Throttle = 1f;
            s.Input.Brakes = 0.2f;
            s.Input.Steering = 0.5f;
            // One 0.02 s frame, so the angular velocity is exactly one step of the applied torque.
            Host.Frame(0.02f);
            // 1200 kg: f = 0.3 * 0.02 * 6000 = 36; Force mode divides by mass, times deltaTime.
            Near(new Vector3(-720f * 36f, 0f, -125f * 36f) / 1200f * 0.02f, rb.angularVelocity);
        }

        [Theory]
        [InlineData(60f, -5000f)]
        [InlineData(120f, -10000f)]
        public void AirborneTiltIsRightedWithoutInputs(float pitch, float torque)
        {
            Rigidbody rb = Airborne(0);
            // With inputs off only the righting torque acts: 60 degrees of pitch gives -5000 about
            // x and 120 gives -10000, each divided by 1200 kg and scaled by 0.02 s.
            s.Vehicle.GetComponent<Alignhelper>().moveByInputs = false;
            s.Vehicle.transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
            Host.Frame(0.02f);
            Near(new Vector3(torque / 1200f * 0.02f, 0f, 0f), rb.angularVelocity);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void NoTorqueWithAWheelOnTheGround(int onGround)
        {
            Rigidbody rb = Airborne(onGround);
            s.Input.Throttle = 1f;
            s.Input.Steering = 1f;
            s.Vehicle.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            GameScene.Run(0.5f);
            // Any grounded wheel, from one to all four, must suppress the torque even under full
            // input and a 60 degree pitch.
            Assert.Equal(Vector3.zero, rb.angularVelocity);
        }
    }
}
