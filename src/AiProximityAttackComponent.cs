using System;
using System.Collections.Generic;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;


namespace SuicideBomber
{

    
    /// <summary>
    /// Faces TargetObject every tick and fires the WeaponComponent while the target is within
    /// AttackDistance.
    /// </summary>
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency(Type = typeof(WeaponComponent))]
    public class AiProximityAttackComponent : TorqueComponent, ITickObject
    {
        #region private fields
        //--------------------------------------------------------------
        private T2DSceneObject _sceneObject = null;   /// reference to this object as a T2D object

        private T2DSceneObject _targetObject = null;        /// target object to attack

        private int _attackDistance;            /// attack distance in pixels

        /// <summary>
        /// indicates that the attack is in progress and will not have its direction
        /// calculated, this means that only the very first direction determined
        /// will be the direction in which an attack occurs until the wrapping takes
        /// place
        /// </summary>
        private bool _attackInProgress = false;

        private bool _active = true;

        private int _accuracy;
        #endregion


        #region public methods
        //--------------------------------------------------------------

        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        /// <summary>
        /// Targetted object to attack, it is given to this component by the item that launched
        /// the attacker
        /// </summary>
        public T2DSceneObject TargetObject
        {
            get
            {
                return _targetObject;
            }
            set
            {
                _targetObject = value;
               
            }
        }


        [TorqueXmlSchemaType(DefaultValue = "20")]
        public int AttackDistance
        {
            get
            {
                return _attackDistance;
            }
            set
            {
                 _attackDistance = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool Active
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
            }
        }



        /// <summary>
        /// indicates whether an attack is currently occurring
        /// </summary>
        public bool IsAttackInProgress
        {
            get
            {
                return _attackInProgress;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "50")]
        public int PercentAccuracy
        {
            get
            {
                return _accuracy;
            }
            set
            {
                _accuracy = value;
            }
        }
        #endregion;

        #region ITickObject implementation
        //--------------------------------------------------------------
        public virtual void ProcessTick(Move move, float dt)
        {
           	// if not active ignore all updates, this is a good debug tool
            if (!_active)
                return;

            // Requires TargetObject and a WeaponComponent on the owner, neither of which is
            // checked.
            _UpdateAttack(dt);

        }

        public virtual void InterpolateTick(float k)
        {
        }
        #endregion

        #region TorqueComponent implementation
        //--------------------------------------------------------------
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            AiProximityAttackComponent ai = (AiProximityAttackComponent)obj;

            ai.TargetObject = TargetObject; 
            ai.AttackDistance = AttackDistance;
            ai.PercentAccuracy = PercentAccuracy;
            ai.Active = Active;
        }
        #endregion

        #region TorqueObject implementation
        //--------------------------------------------------------------
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // verify that the object is of correct type
            if (!(Owner is T2DSceneObject))
                return false;

            // record a reference to this object as a scene object
            _sceneObject = Owner as T2DSceneObject;


            // setting the callback for this object as tick
            ProcessList.Instance.AddTickCallback(Owner, this, .8f);

            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion


        #region private methods
        //--------------------------------------------------------------

        private void _UpdateAttack(float elapsed)
        {
            // get angle to target
            float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _targetObject.Position);

            // update the rotation
            _sceneObject.Rotation = angle;

            
            // find the x distance
            float xdist = Math.Abs(_sceneObject.Position.X - _targetObject.Position.X);

            // find the y distance
            float ydist = Math.Abs(_sceneObject.Position.Y - _targetObject.Position.Y);

            // find the distance 
            double totalDist = Math.Sqrt(xdist * xdist + ydist * ydist);

            // use this distance to find out if an attack is to perform
            float spread = Game.Instance.ggRandom.Next(_accuracy - 100, 101 - _accuracy);
            // The shot strays up to 100 - PercentAccuracy degrees either side of the aim: with 50,
            // an aim of 90 becomes 40 to 140. The rotation was set before this, so the sprite still
            // faces the target exactly. A PercentAccuracy of 100 shoots straight; values above 100
            // make Next throw.
            angle += spread;
            // Inclusive, so a target exactly at AttackDistance is attacked. A shot is attempted
            // every tick while in range, subject to the weapon's own rate.
            if (totalDist <= _attackDistance)
            {                     
                _attackInProgress = true;

                // get the weapon firing component and trigger it
                WeaponComponent wpcom = Owner.Components.FindComponent<WeaponComponent>();
                wpcom.Direction = T2DVectorUtil.VectorFromAngle(angle);
                wpcom.FireWeapon();
            }
            else
            {
                // Cleared as soon as the target leaves range, so IsAttackInProgress reflects only
                // the current tick.
                _attackInProgress = false;
            }
        }
        #endregion;


    }
}
