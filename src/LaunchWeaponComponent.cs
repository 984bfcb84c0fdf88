using System;
using System.Collections.Generic;
using System.Linq;

using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;
using Microsoft.Xna.Framework;

namespace SuicideBomber
{
    [TorqueXmlSchemaType]
    public class LaunchWeaponComponent : TorqueComponent, ITickObject
    {
        #region Fields
        //--------------------------------------------------------------
        private TorqueObjectType _enemyType;     /// type of object this weapon is supposed to collide with

        /// <summary>
        /// This is static, so every LaunchWeaponComponent shares one damage value. The last
        /// HitPoints set, including through CopyTo, applies to all bullets.
        /// </summary>
        private static int _hitPoints;            /// how many hit points this missle will take away from an enemy
        private int _fireDelay;                 /// how often per tick the weapon fire is allowed to be activated
        /// <summary>
        /// Counts FireWeapon calls since the last spawn. It is reset on register and after each
        /// shot.
        /// </summary>
        private int _delayCount;
        private float _shotSpeed;               /// how fast projectiles fired from this weapon travel
        private Vector2 _direction;             /// direction in which the projectiles are fired
        private T2DSceneObject _projectileTemplate;   /// object that is used as a template to spawn projectiles
        private string _fireweaponEventName;

        private TorqueEvent<string> _fireweaponEvent;
        #endregion

        #region Public Members
        //--------------------------------------------------------------
        /// <summary>
        /// access to the owner of this component as a T2D object
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        /// <summary>
        /// enemy type to give to the bullets launched by this weapon as restriction
        /// on which objects can collide with these bullets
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
        /// how many hit points each bullet fired by this weapon will take away
        /// from an enemy
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int HitPoints
        {
            get
            {
                return _hitPoints;
            }
            set
            {
                _hitPoints = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int FireDelay
        {
            get
            {
                return _fireDelay;
            }
            set
            {

                _fireDelay = value;
            }
        }

        /// <summary>
        /// speed at which the projectiles are fired
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "160")]
        public float ShotSpeed
        {
            get
            {
                return _shotSpeed;
            }
            set
            {
                _shotSpeed = value;
            }
        }

        /// <summary>
        /// object used as a template for spawning the bullets, attributes like shot speed
        /// and others will be applied just prior to spawning the bullet
        /// </summary>
        public T2DSceneObject ProjectileTemplate
        {
            get
            {
                return _projectileTemplate;
            }
            set
            {
                _projectileTemplate = value;
            }
        }

        /// <summary>
        /// The direction to set this weapon to shoot the projects in.
        /// </summary>
        public Vector2 Direction
        {
            // Write-only; CopyTo hands it to a clone.
            set
            {
                _direction = value;
            }
        }

        /// <summary>
        /// the direction in the form of an angle
        /// </summary>
        public float DirectionAngle
        {
            set
            {
                _direction = T2DVectorUtil.VectorFromAngle(value);
            }
        }

        /// <summary>
        /// delegate used in the registration of the other on collision trigger 
        /// in order to handle the weapon's bullets and to apply damage to
        /// enemies 
        /// </summary>
        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate WeaponDamage
        {
            get
            {
                return ApplyDamage;
            }
        }

        [TorqueXmlSchemaType]
        public static T2DOnCollisionDelegate PerimeterStop
        {
            get
            {
                

                return StopPerimeter;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
        public string FireWeaponEventName
        {
            get
            {
                return _fireweaponEventName;
            }
            set
            {
                _fireweaponEventName = value;
            }
        }
        #endregion

        #region ITickObject implementation
        //--------------------------------------------------------------
        public virtual void ProcessTick(Move move, float dt)
        {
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

            LaunchWeaponComponent wc = obj as LaunchWeaponComponent;


            wc.EnemyType = EnemyType;
            wc.HitPoints = HitPoints;
            wc.ShotSpeed = ShotSpeed;
            wc.FireDelay = FireDelay;
            wc.ProjectileTemplate = ProjectileTemplate;
            wc.FireWeaponEventName = FireWeaponEventName;
            wc._direction = _direction;
        }

        #endregion
            
        #region Public Methods
        // not the most efficient way to do this, normally you would have one
        // weapon fire "bullet" decorations that would be reused and recycled
        // but this provides us some flexibility to adjust the weapon as the
        // game goes on, so remember, if it ever is about speed, optimize then
        //--------------------------------------------------------------
        /// <summary>
        /// Fires the weapon by spawning the projectile template and setting the shot speed
        /// and direction, the ProjectileTemplate is cloned here so that it will not 
        /// be affected by the application of the LaunchWeapon properties
        /// </summary>
        public void FireWeapon()
        {
            _delayCount++;

            // Spawns on exactly the FireDelay-th call. With 5, calls 1 to 4 do nothing and call 5
            // fires. A FireDelay of 0 or less is never matched, so nothing fires.
            if (_delayCount == _fireDelay)
            {
                // clone the projectile template
                T2DSceneObject obj = _projectileTemplate.Clone() as T2DSceneObject;

                // set the position of the object
                obj.Position = SceneObject.Position;

                // set the projectiles to collide with the right type of enemies
                obj.Collision.CollidesWith = _enemyType;

                // set the rotation of the object to that of the shot direction
                obj.Rotation = T2DVectorUtil.AngleFromVector(_direction);

                // spawn the object
                obj.Physics.Velocity = _direction * _shotSpeed;
                // Position, collision type and velocity are all set on the clone before Register,
                // so the projectile goes live fully configured and the template is left unchanged.
                TorqueObjectDatabase.Instance.Register(obj);

                // keep track of the fired count
                Game.Instance.LaunchCount++;

                _delayCount = 0;
            }
        }
        #endregion;

        #region private methods
        //--------------------------------------------------------------
        /// <summary>
        /// called by the collision management of the torque engine and
        /// takes away hitpoints (damage) from an enemy 
        /// </summary>
        /// <param name="ourObject">the objects that collided</param>
        /// <param name="theirObject">this object</param>
        /// <param name="info">info about the collision</param>
        /// <param name="resolve">resolution behaviour</param>
        /// <param name="physicsMaterial">collision material</param>
        public static void ApplyDamage(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)
        {
            // apply hit points
            DestructibleComponent destr = theirObject.Components.FindComponent<DestructibleComponent>();
            
            if (destr != null)
              {
                // Both calls receive the same objects in this order. The damage is the shared
                // static _hitPoints.
                destr.BoomBoom(ourObject);
                destr.ReduceHealth(_hitPoints, theirObject);
            }
        }
        //--------------------------------------------------------------


        

        public static void StopPerimeter(
            T2DSceneObject ourObject,
            T2DSceneObject theirObject,
            T2DCollisionInfo info,
            ref T2DResolveCollisionDelegate resolve,
            ref T2DCollisionMaterial physicsMaterial)
        {
            // Matched by exact object name. Only an object named "perimeter" halts the moving
            // object.
            if (theirObject.Name == "perimeter")
            {
                ourObject.Physics.Velocity = Vector2.Zero;
            }
        }

        #endregion

        #region TorqueObject implementation
        //--------------------------------------------------------------
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            if (!(owner is T2DSceneObject))
                return false;

            // Listens on the event named by FireWeaponEventName at registration time. Changing the
            // name afterwards does not re-subscribe.
            _fireweaponEvent = new TorqueEvent<string>(_fireweaponEventName);
            TorqueEventManager.Instance.MgrListenEvents<string>(_fireweaponEvent, FireEventHandler, null);

            _delayCount = 0;
            return true;
        }

        protected override void _OnUnregister()
        {
            TorqueEventManager.Instance.MgrSilenceEvents<string>(_fireweaponEvent, FireEventHandler);
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }
        #endregion

        #region Private methods
        protected void FireEventHandler(string eventName, string ProjectileTemplateName)
        {
            // A null payload, or a name that nothing has, keeps the current template. A name that
            // is found replaces ProjectileTemplate for this and all later shots.
            if (ProjectileTemplateName != null)
            {
                ProjectileTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(ProjectileTemplateName) ?? ProjectileTemplate;
            }
            FireWeapon ();
        }
        #endregion
    }
}
