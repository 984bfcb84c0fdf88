/*
 * Checks what happens when a destructible object runs out of health: the death and kill counts,
 * the score, the effect and sound, repair and turret drops, fires on the base and the end of the
 * game. Each test runs the program through GameRun.Play and does its work inside an Action,
 * building objects in code and calling the game's components directly. A following "wait 1" lets
 * one frame pass, so objects marked for delete are gone before a last Action checks IsRegistered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;
using GarageGames.Torque.T2D;
using Xunit;

namespace SuicideBomber.Tests
{
    public class DestructionTests
    {
        private static void Hit(T2DSceneObject bullet, T2DSceneObject target)
        {
            GameRun.Collide(WeaponComponent.WeaponDamage, bullet, target);
        }

        /// <summary>
        /// Registers a one-health jeep at (x, y) and kills it at once, so each call adds one death
        /// and runs the game's per-kill drops at that point.
        /// </summary>
        private static void Kill(float x, float y)
        {
            DestructibleComponent enemy = new DestructibleComponent { Health = 1, DestructionSound = "" };
            GameRun.Scene("jeep", x, y, enemy);
            enemy.ReduceHealth(1, null);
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
                // These hits land after the kill, and both counts stay at one, so a death is
                // counted only once.
                Hit(bullet, enemy);
                Hit(bullet, enemy);

                Assert.Equal(1, Game.Instance.DeathCount);
                Assert.Equal(1, Game.Instance.KillCount);
                Assert.True(enemy.MarkForDelete);
            }), "wait 1");
        }

        [Fact]
        public void AKillScoresPointsTimesItsDistanceFromTheBaseWithEffectAndSound()
        {
            T2DSceneObject enemy = null;
            string output = GameRun.Play((Action)(() =>
            {
                // Every ggRandom.Next(min, max) returns max - 1, which fixes each roll the kill
                // makes.
                Game.Instance.ggRandom = new GameRun.FixedRandom((min, max) => max - 1);
                T2DParticleEffect boom = GameRun.Template(new T2DParticleEffect(), "boomTemplate");
                DestructibleComponent health = new DestructibleComponent { Health = 5, Points = 2, DestructionEffect = boom, DestructionSound = "explode" };
                enemy = GameRun.Scene("jeep", 30, 60, health);
                health.ReduceHealth(5, null);

                // 100 matches Points 2 times 50, the distance from (30, 60) to (0, 20), where the
                // other tests place the fort.
                Assert.Equal(100, Game.Instance.LevelScore);
                Assert.Equal(100, Game.Instance.Score);
                Assert.Equal(1, Game.Instance.DeathCount);
                Assert.Equal(1, Game.Instance.KillCount);
                // Clones carry no Name, so the one unnamed object is the destruction effect,
                // placed where the enemy died.
                Assert.Equal(new Vector2(30, 60), GameRun.Unnamed().Single().Position);
            }), "wait 1", (Action)(() => Assert.False(enemy.IsRegistered)));
            Assert.Contains("sound explode\n", output);
        }

        [Fact]
        public void RepairPowerUpCanHealTheBaseFromLevelTwo()
        {
            DestructibleComponent fort = new DestructibleComponent { Health = 500, MaxHealth = 1000 };
            string output = GameRun.Play((Action)(() =>
            {
                // Every roll returns its minimum for both kills.
                Game.Instance.ggRandom = new GameRun.FixedRandom((min, max) => min);
                GameRun.Template(new T2DSceneObject(), "repairTemplate");
                GameRun.Scene("fort", 0, 20, fort);
                // BaseHealth is tracked apart from the fort's Health, so both start at 500 and
                // both are checked after the heal.
                Game.Instance.BaseHealth = 500;
                Game.Instance.CurrentLevel = 1;
                Kill(0, 0);
                Assert.Equal(500, fort.Health);

                Game.Instance.CurrentLevel = 2;
                // From level 2 the same kind of kill heals 100, taking the fort from 500 to 600.
                // It also plays powerUp1 and leaves the repair clone at the kill point (7, 8).
                Kill(7, 8);
                Assert.Equal(600, fort.Health);
                Assert.Equal(600, Game.Instance.BaseHealth);
                Assert.Equal(new Vector2(7, 8), GameRun.Unnamed().Single().Position);
            }));
            Assert.Contains("sound powerUp1\n", output);
        }

        [Fact]
        public void TheTurretComesFromLevelFiveAtTurretWinAndOnlyOnce()
        {
            T2DSceneObject fort = null;
            GameRun.Play((Action)(() =>
            {
                Game.Instance.ggRandom = new GameRun.FixedRandom((min, max) => max - 1);
                GameRun.Template(new T2DSceneObject(), "gunsTemplate");
                GameRun.Template(new T2DSceneObject(), "tGunnTemplate");
                fort = GameRun.Scene("fort", 0, 20, new DestructibleComponent { Health = 1000, MaxHealth = 1000 });
                // With turretWin at 1 the turret is due on the first death. DeathCount goes back
                // to 0 around each level-5 kill, so every kill reaches it again.
                Game.Instance.turretWin = 1;
                Game.Instance.CurrentLevel = 4;
                Kill(0, 0);
                Assert.Null(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tGunn"));

                Game.Instance.CurrentLevel = 5;
                Game.Instance.DeathCount = 0;
                for (int i = 0; i < 2; i++)
                {
                    Kill(0, 0);
                    Game.Instance.DeathCount = 0;
                }
                List<T2DSceneObject> mounted = new List<T2DSceneObject>();
                // Both kills met turretWin, yet exactly one object is mounted at "turret", and it
                // is the registered tGunn.
                fort.GetMountedObjects("turret", mounted);
                Assert.Same(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tGunn"), mounted.Single());
                Assert.Equal(new Vector2(0, 20), GameRun.Unnamed().Single().Position);
            }));
        }

        [Fact]
        public void BaseHitsLightFiresAFullHealPutsThemOutAndZeroEndsTheGame()
        {
            DestructibleComponent fort = new DestructibleComponent { Health = 1000, MaxHealth = 1000 };
            T2DSceneObject fortObject = null;
            List<T2DSceneObject> fires = new List<T2DSceneObject>();
            GameRun.Play((Action)(() =>
            {
                Game.Instance.InitBaseLinks();
                Game.Instance.MixBaseLinks();
                for (int i = 1; i <= 3; i++)
                {
                    GameRun.Template(new T2DSceneObject(), "onFire" + i);
                }
                fortObject = GameRun.Scene("fort", 0, 20, fort);
                // Slot 7 is read before the damage, so the test knows which link will take the
                // fire.
                string link = Game.Instance.BaseLinks[7];
                // Hits of 150 and then 10 leave 840. The test expects one fire mounted at that
                // link and slot 7 emptied.
                fort.SimpleReduceHealth(150, null);
                fort.SimpleReduceHealth(10, null);

                fortObject.GetMountedObjects(link, fires);
                Assert.Single(fires);
                Assert.Null(Game.Instance.BaseLinks[7]);
                Assert.Equal(840, Game.Instance.BaseHealth);

                T2DSceneObject turret = GameRun.Scene("tGunn", 0, 20);
                turret.Mount(fortObject, "turret", true);
                // The heal stops at MaxHealth 1000 and marks the fire for delete. Its link goes
                // back into slot 7, and the mounted turret is kept.
                fort.IncreaseHealth(1000);
                Assert.Equal(1000, fort.Health);
                Assert.True(fires[0].MarkForDelete);
                List<T2DSceneObject> kept = new List<T2DSceneObject>();
                fortObject.GetMountedObjects("*", kept);
                Assert.Same(turret, kept.Single());
                Assert.False(turret.MarkForDelete);
                Assert.NotNull(Game.Instance.BaseLinks[7]);
                Assert.False(Game.Instance.GameOver);

                // Losing the last 1000 health sets GameOver at once, not on a later frame.
                fort.SimpleReduceHealth(1000, null);
                Assert.True(Game.Instance.GameOver);
            }), "wait 1", (Action)(() =>
            {
                Assert.False(fires[0].IsRegistered);
                Assert.False(fortObject.IsRegistered);
            }));
        }
    }
}
