/*
 * Checks the combat manager's life cycle. Registering its object spawns vehicles from its
 * templates, a scheduled restart deletes and replaces them, and a second manager is refused while
 * one is registered. The old manager's object is deleted before a copy is registered in the last
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using Xunit;

namespace SuicideBomber.Tests
{
    public class CombatManagerTests
    {
        [Fact]
        public void ManagerMakesOneLiveVehiclePerTemplateRestartsThemAndRefusesASecondManager()
        {
            CombatManagerComponent manager = new CombatManagerComponent();
            List<T2DSceneObject> first = null;
            T2DSceneObject combat = null;
            GameRun.Play((Action)(() =>
            {
                Func<string, T2DSceneObject> template = name => GameRun.Template(new T2DSceneObject(), name);
                manager.AimTemplate = template("aimTemplate");
                manager.HeliTemplate = template("heliTemplate");
                manager.JeepTemplate = template("jeepTemplate");
                manager.TankTemplate = template("tankTemplate");
                manager.NMEHeliTemplate = template("nmeHeliTemplate");
                manager.NMEJeepTemplate = template("nmeJeepTemplate");
                manager.nmeTankTemplate = template("nmeTankTemplate");
                manager.NMETruckTemplate = template("nmeTruckTemplate");
                combat = GameRun.Scene("combat", 0, 0, manager);

                // Seven vehicle templates give seven unnamed vehicles. The aim target is found by
                // its name, AimTarget, and must be a live object, not a template.
                first = GameRun.Unnamed();
                Assert.Equal(7, first.Count);
                T2DSceneObject aim = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("AimTarget");
                Assert.False(aim.IsTemplate);
                first.Add(aim);
                Assert.Same(manager, CombatManagerComponent.Instance);

                // The restart marks all eight objects for deletion; they leave the database at the
                // next frame.
                manager.ScheduledRestart(null, null);
                Assert.All(first, vehicle => Assert.True(vehicle.MarkForDelete));

                T2DSceneObject second = new T2DSceneObject();
                second.Components.AddComponent(new CombatManagerComponent { AimTemplate = manager.AimTemplate });
                // Registering a second manager while one is the Instance fails and leaves Instance
                // unchanged.
                Assert.False(TorqueObjectDatabase.Instance.Register(second));
                Assert.Same(manager, CombatManagerComponent.Instance);
            }), "wait 1", (Action)(() =>
            {
                Assert.All(first, vehicle => Assert.False(vehicle.IsRegistered));
                Assert.Equal(7, GameRun.Unnamed().Count);
                Assert.NotNull(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("AimTarget"));
                combat.MarkForDelete = true;
            }), "wait 1", (Action)(() =>
            {
                // Once the old manager is gone, the next level's manager takes over.
                CombatManagerComponent next = new CombatManagerComponent();
                // With the old manager's object deleted a frame earlier, the new manager filled by
                // CopyTo registers and becomes Instance.
                manager.CopyTo(next);
                T2DSceneObject nextObject = new T2DSceneObject();
                nextObject.Components.AddComponent(next);
                Assert.True(TorqueObjectDatabase.Instance.Register(nextObject));
                Assert.Same(next, CombatManagerComponent.Instance);
            }));
        }
    }
}
