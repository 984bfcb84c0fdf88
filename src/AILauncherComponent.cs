using System;

using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
    /// <summary>
    /// Spawns shots from a random screen edge toward TargetObject until the level's launch quota is
    /// reached.
    /// </summary>
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency(Type = typeof(WeaponComponent))]
    public class AILauncherComponent : TorqueComponent, ITickObject
    {
        #region fields

        private T2DSceneObject _sceneObject = null;   /// reference to this object as a T2D object

        private T2DSceneObject _targetObject = null;  /// target object to attack



        /// <summary>
        /// indicates that the attack is in progress and will not have its direction
        /// calculated, this means that only the very first direction determined
        /// will be the direction in which an attack occurs until the wrapping takes
        /// place
        /// </summary>
        private bool _attackInProgress = false;

        /// <summary>
        /// indicates how quickly bullets are thrown at the target
        /// </summary>
        /// 
        private int _LaunchRate;

        private bool _active = true;
        #endregion;

        #region public methods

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

        ///<summary>
        /// The rate at which bullets are launched
        ///</summary>
        [TorqueXmlSchemaType(DefaultValue = "10")]
        public int LaunchRate
        {
            get
            {

                return _LaunchRate;
            }
            set
            {

                _LaunchRate = value;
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
        #endregion

        #region ITickObject implementation
        //--------------------------------------------------------------
        public virtual void ProcessTick(Move move, float dt)
        {
           
            // if not active ignore all updates, this is a good debug tool
            if (!_active)
                return;

            // Requires TargetObject to be set and a LaunchWeaponComponent on the owner; both are
            // dereferenced without checks.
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

            AILauncherComponent ai = (AILauncherComponent)obj;

            ai.TargetObject = TargetObject;
            ai.LaunchRate = LaunchRate;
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



            // Launching stops once LaunchCount reaches LevelCount. LaunchCount only goes up when
            // FireWeapon actually spawns a projectile.
            if (Game.Instance.LaunchCount < Game.Instance.LevelCount)
            {
                int r = Game.Instance.ggRandom.Next(0, 1000);

                if (r < _LaunchRate)
                {

                    // Next's upper bound is exclusive, so the value is 0 to 2 and every case of
                    // the switch is covered.
                    int enterDir = Game.Instance.ggRandom.Next(0, 3);

                    float xPos = -75;
                    float yPos = -32;

                    switch (enterDir)
                    {

                        case 0: // left
                            xPos = -75;
                            // The y value falls in -32..23, because the upper bound is exclusive.
                            yPos = Game.Instance.ggRandom.Next(-32, 24);
                            break;

                        case 1: // top
                            // The x value falls in -59..59.
                            xPos = Game.Instance.ggRandom.Next(-60, 60);
                            yPos = -45;
                            break;

                        case 2: // right
                            xPos = 75;
                            yPos = Game.Instance.ggRandom.Next(-32, 24);
                            break;


                    }  // end switch
                    // The object is repositioned before the angle is taken, so the aim is computed
                    // from the new edge position.
                    SceneObject.Position = new Microsoft.Xna.Framework.Vector2(xPos, yPos);


                    // get angle to target
                    float angle = T2DVectorUtil.AngleFromTarget(_sceneObject.Position, _targetObject.Position);


                    // update the rotation
                    _sceneObject.Rotation = angle;

                    _attackInProgress = true;

                    // get the weapon firing component and trigger it
                    LaunchWeaponComponent wpcom = Owner.Components.FindComponent<LaunchWeaponComponent>();
                    wpcom.Direction = T2DVectorUtil.VectorFromAngle(angle);
                    // FireWeapon only spawns on every FireDelay-th call, so some launch attempts
                    // here produce no projectile.
                    wpcom.FireWeapon();
                }
            }

        }
        #endregion;
    }
}
