using ParkingGame.Example;
using UnityEngine;
using Xunit;

namespace ParkingGame.Tests
{
    public class CarHealthTests : SceneTest
    {
        [Fact]
        public void CollisionWithTheLoadedVehicleLowersHealth()
        {
            GameScene scene = GameScene.Build();
            GameScene.Run(1f);

            scene.Vehicle.SendMessage("OnCollisionEnter", new Collision(new Vector3(3.9f, 0f, 0f)));

            Assert.Equal(100 - (int)(3.9f * 2.5f), scene.CarHealth.Health);
        }
    }
}
