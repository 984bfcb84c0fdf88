using System;
using System.Collections.Generic;
using System.Linq;

using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;

using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;


namespace SuicideBomber
{
    /// <summary>
    /// Steers the owner toward TargetObject (Chase) or away from it (Avoid) every tick.
    /// TargetObject must be set before ticking starts.
    /// </summary>
    [TorqueXmlSchemaType]
    public class AiPlayerChaseComponent : TorqueComponent, ITickObject
    {
       

        #region private fields
        //--------------------------------------------------------------
        private T2DSceneObject _sceneObject = null;   /// reference to this object as a T2D object

        private T2DSceneObject _TargetObject = null; /// point to which to update the angle at to face

        private EnemyAITypes _aiType;

        /// <summary>
        /// The field starts at 5, but the schema default of 10.0 applies when the value comes from
        /// XML.
        /// </summary>
        private float _speed = 5f;

        private bool _active = true;


        /// <summary>
        /// enumeration of the different AI behaviours
        /// </summary>
        public enum EnemyAITypes
        {
            /// <summary>
            /// chase after the target object
            /// </summary>
            Chase,

            /// <summary>
            /// avoid the target object
            /// </summary>
            Avoid
        }
        #endregion;


        #region Public Methods
        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        /// <summary>
        /// targeted object for the AI
        /// </summary>
        public T2DSceneObject TargetObject
        {
            get
            {
                return _TargetObject;
            }
            set
            {

                _TargetObject = value;
            }
        }

        /// <summary>
        /// the type of AI this object is to exhibit
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "Chase")]
        public EnemyAITypes AIType
        {
            get
            {
                return _aiType;
            }
            set
            {
                _aiType = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "10.0")]
        public float Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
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
        #endregion;

        #region ITickObject implementation
        //--------------------------------------------------------------
        public void ProcessTick(Move move, float elapsed)
        {
            // if not active ignore all updates, this is a good debug tool
            if (!_active)
                return;




            // else switch between AI processing
            switch (_aiType)
            {
                case EnemyAITypes.Chase:
                    // The elapsed time is passed on but not used. Velocity is a rate that the
                    // physics integrates.
                    _UpdateChase(elapsed);
                    break;

                case EnemyAITypes.Avoid:
                    _UpdateAvoid(elapsed);
                    break;
            }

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

            AiPlayerChaseComponent ai = (AiPlayerChaseComponent)obj;

            ai.TargetObject = TargetObject;
            ai.AIType = AIType;
            ai.Active = Active;
            ai.Speed = Speed;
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


        // private methods
        #region Private methods 

        // Chase
        #region Private _UpdateChase
        //--------------------------------------------------------------
        /// <summary>
        /// does the actual updating for an AI chase
        /// </summary>
        /// <param name="elapsed">elapsed time from last update</param>
        private void _UpdateChase(float elapsed)
        {
            // get angle to target
            float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _TargetObject.Position);

            // update the rotation
            _sceneObject.Rotation = angle;

            // update the velocity vector
            _sceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _TargetObject.Position, _speed);
        }
        #endregion;


        // Avoid
        #region Private _UpdateAvoid
        //--------------------------------------------------------------
        /// <summary>
        /// does the actual updating for an AI avoid
        /// </summary>
        /// <param name="elapsed">elapsed time from last update</param>
        private void _UpdateAvoid(float elapsed)
        {
            // Velocity toward the target at _speed. It is negated below so the object moves away.
            var vel = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _TargetObject.Position, _speed);
            // get angle to target
            float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _TargetObject.Position);

            // update the rotation
            _sceneObject.Rotation = angle;
            // Within 30 units the object flees at full speed. Otherwise it stands still, so an
            // avoider never approaches the target.
            var dist = Microsoft.Xna.Framework.Vector2.Distance(_TargetObject.Position, _sceneObject.Position);
            if (dist < 30)
            {
                _sceneObject.Physics.Velocity = -vel;
            }
            else
            {
                _sceneObject.Physics.Velocity = Microsoft.Xna.Framework.Vector2.Zero;
            }

        }
        #endregion;
        #endregion
    }
}
