using System;
using System.Collections.Generic;


using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;


namespace SuicideBomber
{
    /// <summary>
    /// Holds the static fireRange collision handler, which aims and fires the colliding object's
    /// WeaponComponent at whatever enters its range.
    /// </summary>
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency(Type = typeof(WeaponComponent))]
    public class CollisionAttackComponent1 : TorqueComponent, ITickObject
    {

        #region fields
        //--------------------------------------------------------------
        private TorqueObjectType _enemyType;                  // object type to attack against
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
        /// Delegate to handle collisions for the firerange
        /// The object will look for any object that collides with it's firing range and fire a weapon
        /// the weapon firing component must be added before activation
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate FireRange
        {
            // Meant to be assigned as an on-collision delegate from XML. The owning object needs a
            // WeaponComponent.
            get
            {
                return fireRange;
            }
        }

        /// <summary>
        /// enemy object type
        /// </summary>
        public TorqueObjectType EnemyType
        {
            get
            {
                return _enemyType;
            }
            set
            {
                _enemyType = value;
            }
        }

        /// <summary>
        /// when called by the attacking object, turns the object in the direction of the target and fires the fireWeapon script
        /// </summary>
        public static void fireRange(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)
        {

            // change the object's direction to attack the vest target
            // first we want to get an angle to the target
            float angle = T2DVectorUtil.AngleFromTarget(ourObject.Position, theirObject.Position);

            // we could use the Direction field in the weapon to handle the firing different and it
            // would probably be better
            // get the weapon firing component and trigger it
            WeaponComponent wpcom = ourObject.Components.FindComponent<WeaponComponent>();
            // FindComponent's result is used without a null check, so an object lacking a
            // WeaponComponent throws here.
            wpcom.Direction = T2DVectorUtil.VectorFromAngle(angle);
            wpcom.FireWeapon();
        }

        #endregion


        #region ITickObject persistence
        //--------------------------------------------------------------
        public virtual void ProcessTick(Move move, float dt)
        {
            
        }

        public virtual void InterpolateTick(float k)
        {
            
        }
        #endregion

        #region TorqueComponent persistence
        //--------------------------------------------------------------
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            CollisionAttackComponent1 component = (CollisionAttackComponent1)obj;

            component.EnemyType = EnemyType;
            
        }

        #endregion

        #region TorqueObject persistence
        //--------------------------------------------------------------
        protected override bool _OnRegister(TorqueObject owner)
        {
            // register with the base
            if (!base._OnRegister(owner))
                return false;

            // make sure the owner is of the correct type
            if (!(owner is T2DSceneObject))
                return false;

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
    }
}
