using System;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Xunit;

namespace SuicideBomber.Tests
{
    public class AiTests
    {
        [Fact]
        public void BrainPatrolsAndChasesWhileAnAttackIsInProgress()
        {
            T2DSceneObject player = null;
            AiPathFollowingComponent path = new AiPathFollowingComponent { PathName = "node", Speed = 10 };
            AiPlayerChaseComponent chase = new AiPlayerChaseComponent { Speed = 20 };
            GameRun.Play((Action)(() =>
            {
                GameRun.Scene("node0", 0, -100);
                player = GameRun.Scene("player", 100, 0);
                chase.TargetObject = player;
                AiProximityAttackComponent proximity = new AiProximityAttackComponent { TargetObject = player, AttackDistance = 20 };
                GameRun.Scene("enemy", 0, 0, new WeaponComponent(), proximity, path, chase, new AiBrainComponent());
            }), "wait 3", (Action)(() =>
            {
                Assert.True(path.Active);
                Assert.False(chase.Active);
                player.Position = new Vector2(10, 0);
            }), "wait 3", (Action)(() =>
            {
                Assert.False(path.Active);
                Assert.True(chase.Active);
            }));
        }
    }
}
