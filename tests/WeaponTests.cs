/*
 * Exercises the weapon components through scripted game runs. Each test registers templates and
 * named scene objects, then fires, collides or posts events and checks the unnamed objects that
 * appear as shots or effects. The steps passed to GameRun.Play run in order, and "wait N" strings
 * between them let the game advance before the next check. Shared state such as the random source,
 * launch and death counts and base health is read through Game.Instance. Tests that delete a
 * weapon mark it in one step and check in a later step, after a wait, that it no longer answers
 * its event.
 */
using System;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;

namespace SuicideBomber.Tests
{
    public class WeaponTests
    {
        [Fact]
        public void LauncherJumpsToAnEdgeAndFiresAtTheTargetUntilTheLevelIsLaunched()
        {
            T2DSceneObject launcher = null;
            // Expected shot velocity: aimed from the left-edge spawn point at the fort, at speed
            // 50 to match ShotSpeed below.
            Vector2 toFort = T2DVectorUtil.VelocityFromTarget(new Vector2(-75, -32), new Vector2(0, 20), 50);
            GameRun.Play((Action)(() =>
            {
                // Every roll launches, from the left edge at its top.
                Game.Instance.ggRandom = new GameRun.FixedRandom((min, max) => min);
                // The last step expects the launch count to stop at this value.
                Game.Instance.LevelCount = 3;
                T2DSceneObject fort = GameRun.Scene("fort", 0, 20);
                T2DSceneObject shell = GameRun.Template(new T2DSceneObject(), "shellTemplate");
                // The first wait only moves and aims the launcher; the first shell is out only
                // after the second wait.
                launcher = GameRun.Scene("launcher", 0, 0, new AILauncherComponent { TargetObject = fort, LaunchRate = 10 },
                    new LaunchWeaponComponent { ProjectileTemplate = shell, FireDelay = 2, ShotSpeed = 50 });
            }), "wait 1", (Action)(() =>
            {
                // With the fixed random always returning its minimum, the launcher lands at (-75,
                // -32), turned to face the fort.
                Assert.Equal(new Vector2(-75, -32), launcher.Position);
                Assert.Equal(T2DVectorUtil.AngleFromTarget(launcher.Position, new Vector2(0, 20)), launcher.Rotation);
                Assert.Equal(0, Game.Instance.LaunchCount);
            }), "wait 1", (Action)(() =>
            {
                Assert.Equal(1, Game.Instance.LaunchCount);
                // The single unnamed object is the first shell, moving at the precomputed
                // velocity.
                GameRun.AssertNear(toFort, GameRun.Unnamed().Single().Physics.Velocity);
            }), "wait 20", (Action)(() =>
            {
                // After twenty more waits the launch count is three, equal to LevelCount, with one
                // shell per launch.
                Assert.Equal(3, Game.Instance.LaunchCount);
                Assert.Equal(3, GameRun.Unnamed().Count);
            }));
        }

        [Fact]
        public void LaunchedShotsDamageStopAtThePerimeterAndTheFireEventSwapsTheShot()
        {
            T2DSceneObject launcher = null;
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject spark = GameRun.Template(new T2DParticleEffect(), "sparkTemplate");
                DestructibleComponent health = new DestructibleComponent { Health = 10, HitTemplate = (T2DParticleEffect)spark };
                T2DSceneObject enemy = GameRun.Scene("enemy", 0, 0, health);
                T2DSceneObject shell = GameRun.Scene("shell", 5, 5);
                LaunchWeaponComponent weapon = new LaunchWeaponComponent { HitPoints = 4, FireDelay = 1, FireWeaponEventName = "launch" };
                launcher = GameRun.Scene("launcher", 0, 0, weapon);

                // A weapon hit subtracts HitPoints from Health, 10 - 4 = 6, and adds one unnamed
                // object at the shell's position (5, 5).
                GameRun.Collide(LaunchWeaponComponent.WeaponDamage, shell, enemy);
                Assert.Equal(6, health.Health);
                Assert.Equal(new Vector2(5, 5), GameRun.Unnamed().Single().Position);

                shell.Physics.Velocity = new Vector2(3, 3);
                // Colliding with the enemy leaves the shell moving; the object named perimeter
                // stops it.
                GameRun.Collide(LaunchWeaponComponent.PerimeterStop, shell, enemy);
                Assert.Equal(new Vector2(3, 3), shell.Physics.Velocity);
                GameRun.Collide(LaunchWeaponComponent.PerimeterStop, shell, GameRun.Scene("perimeter", 0, 0));
                Assert.Equal(Vector2.Zero, shell.Physics.Velocity);

                T2DSceneObject rocket = GameRun.Template(new T2DSceneObject(), "rocketTemplate");
                // The event's data is a template name: a registered one becomes the new
                // ProjectileTemplate, and with FireDelay 1 a shot follows at once, so there are
                // two unnamed objects, the hit effect and this shot.
                TorqueEventManager.Instance.MgrPostEvent("launch", "rocketTemplate");
                Assert.Same(rocket, weapon.ProjectileTemplate);
                Assert.Equal(2, GameRun.Unnamed().Count);

                // A name that nothing has keeps the shot; a deleted launcher no longer listens.
                TorqueEventManager.Instance.MgrPostEvent("launch", "noSuchTemplate");
                Assert.Same(rocket, weapon.ProjectileTemplate);
                // The unknown name still fires the rocket already set, raising the count to three.
                Assert.Equal(3, GameRun.Unnamed().Count);
                launcher.MarkForDelete = true;
            }), "wait 1", (Action)(() =>
            {
                // After the wait the deleted launcher ignores the event, so no shot is added.
                TorqueEventManager.Instance.MgrPostEvent("launch", "rocketTemplate");
                Assert.Equal(3, GameRun.Unnamed().Count);
            }));
        }

        [Fact]
        public void FireEventShootsFromACloneAlongItsTemplatesAimUntilItIsDeleted()
        {
            T2DSceneObject tower = null;
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                WeaponComponent gun = new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 1, ShotSpeed = 10, FireSound = "", FireWeaponEventName = "fire" };
                // An angle of 90 points along positive X, so speed 10 gives velocity (10, 0).
                gun.DirectionAngle = 90;
                // The weapon sits on a template; the registered clone, under its own name, answers
                // the fire event using the aim set on the template.
                tower = (T2DSceneObject)GameRun.Template(new T2DSceneObject(), "towerTemplate", gun).Clone();
                tower.Name = "tower";
                TorqueObjectDatabase.Instance.Register(tower);
                // A null payload still produces one shot.
                TorqueEventManager.Instance.MgrPostEvent("fire", (string)null);
                GameRun.AssertNear(new Vector2(10, 0), GameRun.Unnamed().Single().Physics.Velocity);
                tower.MarkForDelete = true;
            }), "wait 1", (Action)(() =>
            {
                // With the clone deleted, the event adds no second shot.
                TorqueEventManager.Instance.MgrPostEvent("fire", (string)null);
                Assert.Single(GameRun.Unnamed());
            }));
        }

        [Fact]
        public void WeaponShotGoesOutWithVelocityRotationCollisionAndSound()
        {
            TorqueObjectType enemies = new TorqueObjectType();
            string output = GameRun.Play((Action)(() =>
            {
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                WeaponComponent gun = new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 2, ShotSpeed = 100, EnemyType = enemies, FireSound = "gun" };
                GameRun.Scene("tower", 10, 10, gun);
                gun.DirectionAngle = 90;
                // With FireDelay 2 the first call only counts, and the second fires.
                gun.FireWeapon();
                Assert.Empty(GameRun.Unnamed());
                gun.FireWeapon();

                // The shot starts at the tower's position, is turned to the weapon's angle, moves
                // at ShotSpeed along it, and collides with EnemyType.
                T2DSceneObject shot = GameRun.Unnamed().Single();
                Assert.Equal(new Vector2(10, 10), shot.Position);
                Assert.Equal(90, shot.Rotation, 3);
                GameRun.AssertNear(new Vector2(100, 0), shot.Physics.Velocity);
                Assert.Same(enemies, shot.Collision.CollidesWith);
            }));
            // A non-empty FireSound shows in the output as a sound line.
            Assert.Contains("sound gun\n", output);
        }

        [Fact]
        public void WeaponFiresOnEveryFireDelayThCallOnly()
        {
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                WeaponComponent everyThird = new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 3, FireSound = "" };
                WeaponComponent never = new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 0, FireSound = "" };
                GameRun.Scene("tower", 0, 0, everyThird);
                GameRun.Scene("tower2", 0, 0, never);
                // Seven calls with FireDelay 3 fire on the third and sixth, giving two shots;
                // FireDelay 0 gives none, so the total is 2.
                for (int i = 0; i < 7; i++)
                {
                    everyThird.FireWeapon();
                    never.FireWeapon();
                }
                Assert.Equal(2, GameRun.Unnamed().Count);
            }));
        }

        [Fact]
        public void EnemyHitsOnTheBaseTakeHealthWithTheirEffectAndSound()
        {
            DestructibleComponent fort = new DestructibleComponent { Health = 1000, MaxHealth = 1000 };
            string output = GameRun.Play((Action)(() =>
            {
                Game.Instance.InitBaseLinks();
                Game.Instance.MixBaseLinks();
                for (int i = 1; i <= 3; i++)
                {
                    GameRun.Template(new T2DSceneObject(), "onFire" + i);
                }
                // Each effect template gets its own Rotation so the spawned effects can be told
                // apart in the final check.
                GameRun.Template(new T2DParticleEffect(), "mgHitTemplate").Rotation = 1;
                GameRun.Template(new T2DParticleEffect(), "tankHitTemplate").Rotation = 2;
                GameRun.Template(new T2DParticleEffect(), "flakTemplate").Rotation = 3;
                T2DSceneObject fortObject = GameRun.Scene("fort", 0, 20, fort);
                new WeaponComponent().HitPoints = 20;

                // Each of the three enemy shots takes 20, so 1000 - 3 × 20 = 940, with no death
                // counted yet.
                GameRun.Collide(WeaponComponent.NMEJeepWeaponDamage, GameRun.Scene("jeepShot", 1, 0), fortObject);
                GameRun.Collide(WeaponComponent.NMETankWeaponDamage, GameRun.Scene("tankShot", 2, 0), fortObject);
                GameRun.Collide(WeaponComponent.NMEHeliWeaponDamage, GameRun.Scene("heliShot", 3, 0), fortObject);
                Assert.Equal(940, fort.Health);
                Assert.Equal(0, Game.Instance.DeathCount);
                // The truck takes 50 more, leaving 890; that value also shows as BaseHealth, and
                // DeathCount rises to one.
                GameRun.Collide(WeaponComponent.NMETruckWeaponDamage, GameRun.Scene("truck", 4, 0), fortObject);

                Assert.Equal(890, fort.Health);
                Assert.Equal(890, Game.Instance.BaseHealth);
                Assert.Equal(1, Game.Instance.DeathCount);
                // Sorted by X, the effects follow the jeep, tank, heli and truck hits; the heli
                // and truck both match the flak template's rotation 3.
                Assert.Equal(new[] { 1f, 2f, 3f, 3f }, GameRun.Unnamed().OrderBy(e => e.Position.X).Select(e => e.Rotation));
            }));
            // The explosion and base-hit sounds must appear in this order, one after another.
            Assert.Contains("sound explosion01\nsound BaseHit\nsound explosion02\n", output);
        }

        [Fact]
        public void TurretAndRangeTriggersAimAndFireAtWhatEnters()
        {
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                T2DSceneObject turret = GameRun.Scene("tGunn", 0, 0, new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 1, ShotSpeed = 10, FireSound = "" });
                T2DSceneObject tower = GameRun.Scene("tower", 0, 0, new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 1, ShotSpeed = 10, FireSound = "" });
                T2DSceneObject enemy = GameRun.Scene("enemy", 50, 0);

                // AITurretAim makes the object named tGunn fire at the second object: the turret's
                // rotation stays 0 and its shot heads up toward (0, -50) at speed 10.
                GameRun.Collide(WeaponComponent.AITurretAim, enemy, GameRun.Scene("above", 0, -50));
                Assert.Equal(0, turret.Rotation);
                GameRun.AssertNear(new Vector2(0, -10), GameRun.Unnamed().Single().Physics.Velocity);

                // Enter, Stay and the FireRange collision each make the tower fire at the enemy
                // along +X, so three shots share velocity (10, 0), apart from the turret's upward
                // one.
                MovementComponent.NME_Enter(tower, enemy);
                MovementComponent.NME_Stay(tower, enemy);
                GameRun.Collide(CollisionAttackComponent1.FireRange, tower, enemy);
                Assert.Equal(3, GameRun.Unnamed().Count(s => Vector2.Distance(s.Physics.Velocity, new Vector2(10, 0)) < 0.001f));
            }));
        }
    }
}
