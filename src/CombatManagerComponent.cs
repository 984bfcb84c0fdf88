/*
 * Builds the combat set-up from eight scene-object templates assigned in the editor. On
 * registration it clones each template, registers the clones with the object database and keeps
 * references to them. Only one instance can be registered at a time; it is published through the
 * static Instance property and cleared when that same instance unregisters. ScheduledRestart marks
 * each still-registered clone for deletion and then builds a fresh set through StartCombat. CopyTo
 * passes on the template references only, so a copied component makes its own clones when it
 * registers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
    /// <summary>
    /// Component for managing the low level combat.
    /// </summary>
    [TorqueXmlSchemaType]
    public class CombatManagerComponent : TorqueComponent, ITickObject
    {
        /// <summary>
        /// Holds the registered instance. Any other instance is refused while it is registered.
        /// </summary>
        static CombatManagerComponent _instance;
        bool _restartPending;
        
        //Assigned in the props view.
        T2DSceneObject _heliTemplate;
        T2DSceneObject _jeepTemplate;
        T2DSceneObject _tankTemplate;
        T2DSceneObject _aimTemplate;
        T2DSceneObject _nmeHeliTemplate;
        T2DSceneObject _nmeJeepTemplate;
        T2DSceneObject _nmeTankTemplate;
        T2DSceneObject _nmeTruckTemplate;
        //Instance refs.
        T2DSceneObject _aim;
        /// <summary>
        /// These clone fields, with _aim above, hold only the set made by the latest StartCombat
        /// call. Each call overwrites them, which is why ScheduledRestart marks the old clones for
        /// deletion before building new ones.
        /// </summary>
        T2DSceneObject _heli;
        T2DSceneObject _jeep;
        T2DSceneObject _tank;
        T2DSceneObject _nmeheli;
        T2DSceneObject _nmejeep;
        T2DSceneObject _nmetank;
        T2DSceneObject _nmetruck;
        
        
        /// <summary>
        /// The scene object that owns this component
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// Returns the registered instance, or null while none is.
        /// </summary>
        public static CombatManagerComponent Instance
        {
            get { return _instance; }
        }

        public T2DSceneObject AimTemplate
        {
            get { return (_aimTemplate); }
            set { _aimTemplate = value; }
        }

        public T2DSceneObject HeliTemplate
        {
            get { return (_heliTemplate); }
            set { _heliTemplate = value; }
        }

         public T2DSceneObject JeepTemplate
        {
            get { return (_jeepTemplate); }
            set { _jeepTemplate = value; }
        }

        public T2DSceneObject TankTemplate
        {
            get { return (_tankTemplate); }
            set { _tankTemplate = value; }
        }

        public T2DSceneObject NMEHeliTemplate
        {
            get { return (_nmeHeliTemplate); }
            set { _nmeHeliTemplate = value; }
        }

        public T2DSceneObject NMEJeepTemplate
        {
            get { return (_nmeJeepTemplate); }
            set { _nmeJeepTemplate = value; }
        }

        public T2DSceneObject nmeTankTemplate
        {
            get { return (_nmeTankTemplate); }
            set { _nmeTankTemplate = value; }
        }

         public T2DSceneObject NMETruckTemplate
        {
            get { return (_nmeTruckTemplate); }
            set { _nmeTruckTemplate = value; }
        }

        public virtual void ProcessTick(Move move, float dt)
        {
        }

        public virtual void InterpolateTick(float k)
        {
        }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // The cast throws InvalidCastException if obj is not a CombatManagerComponent. Only
            // template references are copied; the clone fields stay empty in the copy until its
            // own StartCombat runs.
            CombatManagerComponent combatManager = (CombatManagerComponent)obj;
            combatManager.AimTemplate = AimTemplate;
            combatManager.HeliTemplate = HeliTemplate;
            combatManager.JeepTemplate = JeepTemplate;
            combatManager.TankTemplate = TankTemplate;
            combatManager.NMEHeliTemplate = NMEHeliTemplate;
            combatManager.NMEJeepTemplate = NMEJeepTemplate;
            combatManager.nmeTankTemplate = nmeTankTemplate;
            combatManager.NMETruckTemplate = NMETruckTemplate;
        }

        /// <summary>
        /// Every template must be set before this runs, since Clone is called on each without a
        /// null check and an unset one throws. Calling this again without first marking the
        /// previous clones leaves them registered with no field referring to them.
        /// </summary>
        public void StartCombat()
        {
            //Preallocate the aim sprite.
            _aim = _aimTemplate.Clone() as T2DSceneObject;
            // The aim clone is the only one given a name, which lets it be looked up as
            // "AimTarget" in the object database.
            _aim.Name = "AimTarget";
            TorqueObjectDatabase.Instance.Register(_aim);
            //Preallocate the heli sprite.
            _heli = _heliTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_heli);
            //Preallocate the jeep sprite.
            _jeep = _jeepTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_jeep);
            //Preallocate the tank sprite.
            _tank = _tankTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_tank);
           //Preallocate the NME heli sprite.
            _nmeheli = _nmeHeliTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_nmeheli);
            //Preallocate the NME jeep sprite.
            _nmejeep = _nmeJeepTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_nmejeep);
            //Preallocate the NME tank sprite.
            _nmetank = _nmeTankTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_nmetank);
            //Preallocate the NME truck sprite.
            _nmetruck = _nmeTruckTemplate.Clone() as T2DSceneObject;
            TorqueObjectDatabase.Instance.Register(_nmetruck);
            
        }

        /// <summary>
        /// The signature matches a scheduled-event callback, so the scheduler can run it. The null
        /// check covers fields never filled by StartCombat, and the IsRegistered check skips clones
        /// already removed. MarkForDelete defers removal rather than deleting on the spot.
        /// </summary>
        public void ScheduledRestart(object sender, ScheduledEventArguments scheduleEventArguments)
        {
            _restartPending = false;
            //Delete the aim sprite.
            if (_aim != null && _aim.IsRegistered == true)
            {
                _aim.MarkForDelete = true;
                
            }
            //Delete the heli sprite.
            if (_heli != null && _heli.IsRegistered == true)
            {
                _heli.MarkForDelete = true;
                
            }

            //Delete the jeep sprite.
            if (_jeep != null && _jeep.IsRegistered == true)
            {
                _jeep.MarkForDelete = true;
                
            }

              //Delete the tank sprite.
            if (_tank != null && _tank.IsRegistered == true)
            {
                _tank.MarkForDelete = true;

            }

            //Delete the NME heli sprite.
            if (_nmeheli != null && _nmeheli.IsRegistered == true)
            {
                _nmeheli.MarkForDelete = true;

            }

            //Delete the NME jeep sprite.
            if (_nmejeep != null && _nmejeep.IsRegistered == true)
            {
                _nmejeep.MarkForDelete = true;

            }

            //Delete the NME tank sprite.
            if (_nmetank != null && _nmetank.IsRegistered == true)
            {
                _nmetank.MarkForDelete = true;

            }

            //Delete the NME truck sprite.
            if (_nmetruck != null && _nmetruck.IsRegistered == true)
            {
                _nmetruck.MarkForDelete = true;

            }

            // Runs only after all marking, because it replaces every clone field and the old
            // references would otherwise be lost before they were marked.
            StartCombat();
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Base registration must succeed first; returning false refuses the registration.
            if (!base._OnRegister(owner))
                return false;

            if (!(owner is T2DSceneObject))
                return false;

            // While another instance holds _instance, this one is refused here, so the first stays
            // in charge and no second set of clones is made.
            if (_instance != null)
                return false;
            _instance = this;

            // Clones are made only after the registration is accepted, so a refused instance makes
            // none.
            StartCombat();

            return true;
        }

        protected override void _OnUnregister()
        {
            // The identity check stops an instance that never took _instance from clearing the one
            // that did.
            if (_instance == this)
                _instance = null;
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
    }
}
