/*
 * Runs one theory over MoveToComponent and its colour classes. A unit drives at its Speed toward
 * the aiming object's point for its colour, stops exactly there, pauses its moving cue and plays
 * its static cue. A second unit deleted on its way must stop its moving cue, and a third with no
 * target must stay put. The expected points are (0, -12) for green, (-45, 0) for blue and (45, 0)
 * for red.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace SuicideBomber.Tests
{
    public class MoveToTests
    {
        [Theory]
        [InlineData(typeof(MoveToComponent), "green", 0, -12)]
        [InlineData(typeof(MoveToGreen), "green", 0, -12)]
        [InlineData(typeof(MoveToBlue), "blue", -45, 0)]
        [InlineData(typeof(MoveToRed), "red", 45, 0)]
        public void UnitDrivesToItsColoursPointAndStops(Type type, string colour, float x, float y)
        {
            // dynamic lets one body set the same properties on every component type.
            dynamic unit = Activator.CreateInstance(type);
            dynamic early = Activator.CreateInstance(type);
            T2DSceneObject unitObject = null;
            T2DSceneObject earlyObject = null;
            T2DSceneObject lostObject = null;
            Vector2 point = new Vector2(x, y);
            string output = GameRun.Play((Action)(() =>
            {
                unit.TargetObject = GameRun.Scene("aiming", 0, 0, new MovementComponent());
                unit.Color = colour;
                unit.Speed = 60;
                unit.MovingSound = "engine";
                unit.StaticSound = "idle";
                unitObject = GameRun.Scene("unit", 0, 30, unit);
                early.TargetObject = unit.TargetObject;
                early.Color = colour;
                early.MovingSound = "engine";
                earlyObject = GameRun.Scene("early", 0, 30, early);
                // With no target a unit stands where it is.
                lostObject = GameRun.Scene("lost", 5, 5, (TorqueComponent)Activator.CreateInstance(type));
            }), "wait 1", (Action)(() =>
            {
                // Deleted on its way: its engine must fall silent.
                earlyObject.MarkForDelete = true;
                // One frame in, the speed is 60 and the rotation points from the start (0, 30)
                // toward the colour's point.
                Assert.Equal(60, Vector2.Distance(unitObject.Physics.Velocity, Vector2.Zero), 3);
                Assert.Equal(T2DVectorUtil.AngleFromTarget(new Vector2(0, 30), point), unitObject.Rotation, 3);
                Assert.True(GameRun.Field<Cue>(unit, "_cueMoving").IsPlaying);
            }), "wait 90", (Action)(() =>
            {
                // From (0, 30) the point is 42 units away for green and about 54 for red or blue.
                // Ninety frames later the unit must sit exactly on it, with zero velocity.
                Assert.Equal(point, unitObject.Position);
                Assert.Equal(Vector2.Zero, unitObject.Physics.Velocity);
                Assert.True(GameRun.Field<Cue>(unit, "_cueMoving").IsPaused);
                Assert.True(GameRun.Field<Cue>(unit, "_staticCue").IsPlaying);
                Assert.False(GameRun.Field<Cue>(early, "_cueMoving").IsPlaying);
                Assert.Equal(new Vector2(5, 5), lostObject.Position);
                // Deleting the stopped unit must end its static cue by the next frame.
                unitObject.MarkForDelete = true;
            }), "wait 1", (Action)(() =>
            {
                Assert.False(GameRun.Field<Cue>(unit, "_staticCue").IsPlaying);
            }));
            Assert.Contains("sound idle\n", output);
            Assert.Contains("sound engine\n", output);
        }
    }
}
