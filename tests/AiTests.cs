/*
 * Drives the enemy components through scripted frames and checks the motion, aim, firing and path
 * choices they produce. Each test builds scene objects in a first action given to GameRun.Play,
 * lets frames pass with typed "wait N" commands, and checks in later actions. Objects are held in
 * locals declared outside the actions so later checks can reach them. Distances sit just inside or
 * outside a component's range so that one move flips the expected outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;

namespace SuicideBomber.Tests
{
    public class AiTests
    {
        [Fact]
        public void ChaseProximityAttackAndBladesDoTheirTick()
        {
            T2DSceneObject chaser = null;
            T2DSceneObject gunner = null;
            T2DSceneObject heli = null;
            AiProximityAttackComponent proximity = new AiProximityAttackComponent { AttackDistance = 30, PercentAccuracy = 100 };
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject target = GameRun.Scene("target", 0, -100);
                chaser = GameRun.Scene("chaser", 0, 0, new AiPlayerChaseComponent { TargetObject = target, Speed = 20 });
                // The near object is 20 east of the gunner at (100, -80), inside the
                // AttackDistance of 30.
                proximity.TargetObject = GameRun.Scene("near", 120, -80);
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                gunner = GameRun.Scene("gunner", 100, -80, new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 1, ShotSpeed = 10, FireSound = "" }, proximity);
                heli = GameRun.Scene("heli", 0, 0, new BladeSpinComponent { Speed = 100 });
            }), "wait 4", (Action)(() =>
            {
                // The chaser heads from the origin straight at (0, -100) at Speed 20, so the
                // velocity is (0, -20). Its rotation of 0 faces negative Y, and the gunner faces
                // east, 90, toward the near object.
                GameRun.AssertNear(new Vector2(0, -20), chaser.Physics.Velocity);
                Assert.Equal(0, chaser.Rotation);
                Assert.Equal(90, gunner.Rotation, 3);
                Assert.True(proximity.IsAttackInProgress);
                // The heli's expected 40 is 4 × 100 = 400 degrees wrapped past 360. The first
                // bullet moves east at ShotSpeed 10.
                Assert.Equal(4, GameRun.Unnamed().Count);
                GameRun.AssertNear(new Vector2(10, 0), GameRun.Unnamed()[0].Physics.Velocity);
                Assert.Equal(40, heli.Rotation);
                // 31 away is just past the AttackDistance of 30. One frame later the attack must
                // be over and no fifth bullet added.
                proximity.TargetObject.Position = new Vector2(131, -80);
            }), "wait 1", (Action)(() =>
            {
                Assert.False(proximity.IsAttackInProgress);
                Assert.Equal(4, GameRun.Unnamed().Count);
            }));
        }

        [Fact]
        public void ProximityShotsStrayNoFurtherFromTheTargetThanTheAccuracyAllows()
        {
            GameRun.Play((Action)(() =>
            {
                // The lowest roll: the widest miss that a PercentAccuracy of 50 allows.
                Game.Instance.ggRandom = new GameRun.FixedRandom((min, max) => min);
                T2DSceneObject bullet = GameRun.Template(new T2DSceneObject(), "bulletTemplate");
                AiProximityAttackComponent proximity = new AiProximityAttackComponent { TargetObject = GameRun.Scene("west", -20, 0), AttackDistance = 30, PercentAccuracy = 50 };
                GameRun.Scene("gunner", 0, 0, new WeaponComponent { ProjectileTemplate = bullet, FireDelay = 1, ShotSpeed = 10, FireSound = "" }, proximity);
            }), "wait 1", (Action)(() =>
            {
                // The target is due west, angle 270, so the miss is how far the heading is off
                // 270. With the lowest roll it must stay within 50 for a PercentAccuracy of 50.
                float miss = Math.Abs(T2DVectorUtil.AngleFromVector(GameRun.Unnamed().Single().Physics.Velocity) - 270);
                Assert.True(miss <= 50, "missed by " + miss);
            }));
        }

        [Fact]
        public void AvoidFleesWithinThirtyAndOtherwiseStandsStill()
        {
            T2DSceneObject near = null;
            T2DSceneObject far = null;
            GameRun.Play((Action)(() =>
            {
                T2DSceneObject target = GameRun.Scene("target", 0, 0);
                AiPlayerChaseComponent.EnemyAITypes avoid = AiPlayerChaseComponent.EnemyAITypes.Avoid;
                // The two objects are 29 and 31 below the target, either side of the distance of
                // 30 at which Avoid flees.
                near = GameRun.Scene("near", 0, 29, new AiPlayerChaseComponent { TargetObject = target, AIType = avoid, Speed = 20 });
                far = GameRun.Scene("far", 0, 31, new AiPlayerChaseComponent { TargetObject = target, AIType = avoid, Speed = 20 });
            }), "wait 1", (Action)(() =>
            {
                // Fleeing runs straight away at Speed 20; the far one keeps a zero velocity and
                // its exact spot.
                GameRun.AssertNear(new Vector2(0, 20), near.Physics.Velocity);
                Assert.Equal(0, near.Rotation);
                Assert.Equal(Vector2.Zero, far.Physics.Velocity);
                Assert.Equal(new Vector2(0, 31), far.Position);
            }));
        }

        /// <summary>
        /// The path nodes visited in order, over 100 ticks, along three nodes 10 apart.
        /// </summary>
        private static List<int> WalkPath(bool reverse)
        {
            // Speed 60 against nodes 10 apart takes the walker well past the path's end within 100
            // frames.
            AiPathFollowingComponent path = new AiPathFollowingComponent { PathName = "node", Speed = 60, ReverseAtEndOfPath = reverse };
            List<int> visited = new List<int>();
            // A node is appended only when it differs from the last entry, so the list keeps the
            // order of nodes, not how long each was held.
            Action record = () =>
            {
                if (visited.Count == 0 || visited[visited.Count - 1] != path.CurrentPathNode)
                {
                    visited.Add(path.CurrentPathNode);
                }
            };
            GameRun.Play((Action)(() =>
            {
                for (int i = 0; i < 3; i++)
                {
                    GameRun.Scene("node" + i, 10 * i, 0);
                }
                GameRun.Scene("walker", 0, 0, path);
            }), Enumerable.Repeat(new object[] { "wait 1", record }, 100).SelectMany(step => step).ToArray());
            return visited;
        }

        [Fact]
        public void PathFollowingWalksTheNodesAndReversesAtTheEnd()
        {
            // Reversing walks out to node 2, back through 1 to 0, then out again.
            Assert.Equal(new[] { 0, 1, 2, 1, 0, 1, 2 }, WalkPath(true).Take(7));
        }

        [Fact]
        public void PathFollowingLoopsToTheFirstNodeWhenNotReversing()
        {
            // Without reversing, node 0 follows node 2.
            Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, WalkPath(false).Take(6));
        }

        [Fact]
        public void BrainPatrolsAndChasesWhileAnAttackIsInProgress()
        {
            T2DSceneObject player = null;
            AiPathFollowingComponent path = new AiPathFollowingComponent { PathName = "node", Speed = 10 };
            AiPlayerChaseComponent chase = new AiPlayerChaseComponent { Speed = 20 };
            GameRun.Play((Action)(() =>
            {
                // The player starts 100 away, outside the AttackDistance of 20, so the path should
                // stay active.
                GameRun.Scene("node0", 0, -100);
                player = GameRun.Scene("player", 100, 0);
                chase.TargetObject = player;
                AiProximityAttackComponent proximity = new AiProximityAttackComponent { TargetObject = player, AttackDistance = 20 };
                GameRun.Scene("enemy", 0, 0, new WeaponComponent(), proximity, path, chase, new AiBrainComponent());
            }), "wait 3", (Action)(() =>
            {
                Assert.True(path.Active);
                Assert.False(chase.Active);
                // 10 away is inside the 20, so three frames later the chase should replace the
                // path.
                player.Position = new Vector2(10, 0);
            }), "wait 3", (Action)(() =>
            {
                Assert.False(path.Active);
                Assert.True(chase.Active);
            }));
        }
    }
}
