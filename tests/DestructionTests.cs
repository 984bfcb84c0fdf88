using System;
using GarageGames.Torque.T2D;
using Xunit;

namespace SuicideBomber.Tests
{
    public class DestructionTests
    {
        private static T2DCollisionInfo _info;
        private static T2DResolveCollisionDelegate _resolve;
        private static T2DCollisionMaterial _material;

        private static void Hit(T2DSceneObject bullet, T2DSceneObject target)
        {
            WeaponComponent.WeaponDamage(bullet, target, _info, ref _resolve, ref _material);
        }

        [Fact]
        public void AKillCountsOneDeathHoweverManyHitsItTakes()
        {
            GameRun.Play((Action)(() =>
            {
                WeaponComponent weapon = new WeaponComponent { HitPoints = 5 };
                T2DSceneObject enemy = GameRun.Scene("jeep", 30, 60, new DestructibleComponent { Health = 10, Points = 2, DestructionSound = "boom" });
                T2DSceneObject bullet = GameRun.Scene("bullet", 30, 60);

                Hit(bullet, enemy);
                Assert.Equal(0, Game.Instance.DeathCount);
                Hit(bullet, enemy);
                Hit(bullet, enemy);

                Assert.Equal(1, Game.Instance.DeathCount);
                Assert.Equal(1, Game.Instance.KillCount);
                Assert.True(enemy.MarkForDelete);
            }), "wait 1");
        }
    }
}
