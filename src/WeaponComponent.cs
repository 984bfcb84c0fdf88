using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.T2D;//requires this using statement to get T2D features
using GarageGames.Torque.Sim;
using GarageGames.Torque.XNA;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using GarageGames.Torque.GameUtil;

namespace SuicideBomber
{
    /// <Summary>
    /// WeaponComponent.
    /// This component is a weapon. 
    /// </Summary>
    [TorqueXmlSchemaType()]
    public class WeaponComponent : TorqueComponent, ITickObject
    {
        //declare member variables
        private TorqueObjectType _enemyType;
        /// <summary>
        /// Static, so every WeaponComponent shares one value; setting HitPoints on any instance
        /// changes the damage dealt by all of them and by the static collision handlers below.
        /// </summary>
        private static int _hitPoints;
        private int _fireDelay;
        /// <summary>
        /// Counts FireWeapon calls since the last shot; reset to 0 on register and after each shot.
        /// </summary>
        private int _delayCount;   // work counter    
        float _shotSpeed;
        Vector2 _direction;
        /// <summary>
        /// Cloned for every shot, so it must be set before the first shot fires; FireEventHandler
        /// can replace it by name.
        /// </summary>
        T2DSceneObject _projectileTemplate;
        T2DParticleEffect _projectileDamageTemplate;
        string _fireweaponEventName;
        string _fireSound;
        private TorqueEvent<string> _fireweaponEvent;

        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public TorqueObjectType EnemyType
        {
            get { return _enemyType; }
            set { _enemyType = value; }
        }
        /// <Summary>
        /// Indicates the hit points the weapon will do.
        /// </Summary>
        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int HitPoints
        {
            get { return _hitPoints; }
            set { _hitPoints = value; }
        }

        ///<Summary>
        ///Indicates the delay in seconds before the next shot
        ///</Summary>
        [TorqueXmlSchemaType(DefaultValue = "5")]
        public int FireDelay
        {
            get { return _fireDelay; }
            set { _fireDelay = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "160")]
        public float ShotSpeed
        {
            get { return _shotSpeed; }
            set { _shotSpeed = value; }
        }

        public T2DSceneObject ProjectileTemplate
        {
            get { return _projectileTemplate; }
            set { _projectileTemplate = value; }
        }

        /// <summary>
        /// Write-only; FireWeapon multiplies this by ShotSpeed, so a unit vector gives a bullet
        /// speed equal to ShotSpeed.
        /// </summary>
        public Vector2 Direction
        {
            set { _direction = value;}
        }

        /// <summary>
        /// Converts an angle to a direction vector, so callers can aim by rotation instead of by
        /// vector.
        /// </summary>
        public float DirectionAngle
        {
            set { _direction = T2DVectorUtil.VectorFromAngle(value); }
        }

        /// <Summary>
        /// The weaponDamage property is used to take damage points away from an AI.
        /// Because components cannot have post-serialization initialization derived
        /// they are obtained from an public static property.
        /// </Summary>
        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate WeaponDamage
        {
            get
            {
                return ApplyDamage;
            }
        }

        /// <Summary>
        /// The NMEJeepWeaponDamage property is used to subtract damage points from the base.
        /// Because components cannot have post-serialization initialization derived
        /// they are obtained from an public static property.
        /// </Summary>
        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate NMEJeepWeaponDamage
        {
            get
            {
                return NMEJeepDamage;
            }
        }

        // Tank
        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate NMETankWeaponDamage
        {
            get
            {
                return NMETankDamage;
            }
        }
        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate NMEHeliWeaponDamage
        {
            get
            {
                return NMEHeliDamage;
            }
        }

        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate NMETruckWeaponDamage
        {
            get
            {
                return NMETruckDamage;
            }
        }

        [TorqueXmlSchemaType()]
        public static T2DOnCollisionDelegate AITurretAim
        {
            get
            {
                return TurretAim;
            }
        }

        /// <summary>
        /// The fire sound (the name of an xact sound) for this weapon.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "")]
        public string FireSound
        {
            get { return _fireSound; }
            set { _fireSound = value; }
        }
        /// <summary>
        /// The event name of the fire weapon event for this weapon. Subscribers
        /// to this event's template will be notified when the weapon is to fire.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "FireWeapon")]
        public string FireWeaponEventName
        {
            get { return _fireweaponEventName; }
            set { _fireweaponEventName = value; }
        }

        /// <summary>
        /// Present to satisfy ITickObject; firing is driven by collision and events, not by ticks.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {

        }

        public virtual void InterpolateTick(float k)
        {
        }

       /// <Summary>
        /// Clone this component.
        /// </Summary>
        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);
            // Static HitPoints makes its line a self-assignment of the shared value. Direction is
            // write-only, so its field is copied directly.
            WeaponComponent t = obj as WeaponComponent;
            t.EnemyType = EnemyType;
            t.HitPoints = HitPoints;
            t.ShotSpeed = ShotSpeed;
            t.FireDelay = FireDelay;
            t.ProjectileTemplate = ProjectileTemplate;
            t.FireWeaponEventName = FireWeaponEventName;
            t.FireSound = FireSound;
            t._direction = _direction;
        }
        
        /// <summary>
        /// Fires only on every FireDelay-th call; FireDelay 5 means calls 1 to 4 do nothing and
        /// call 5 shoots. The count uses equality, so a FireDelay of 0 or below never fires, and
        /// lowering FireDelay under the current count stops firing because the count keeps climbing
        /// past it.
        /// </summary>
        public void FireWeapon()
        {
            _delayCount++;
            if (_delayCount == _fireDelay)
            {
                T2DSceneObject bullet = _projectileTemplate.Clone() as T2DSceneObject;
                bullet.Position = SceneObject.Position;
                // The clone only collides with the enemy type, so it passes through friendly
                // objects.
                bullet.Collision.CollidesWith = _enemyType;
                // The sprite faces its direction of travel.
                bullet.Rotation = T2DVectorUtil.AngleFromVector(_direction);
                bullet.Physics.Velocity = _direction * _shotSpeed;
                // The clone has no effect in the scene until it is registered.
                TorqueObjectDatabase.Instance.Register(bullet);
                // An empty FireSound means a silent weapon.
                if (_fireSound != "")
                {
                    Game.Instance.SoundGroup.PlaySound(_fireSound);
                }
                // Resetting only after a shot keeps the delay measured between shots.
                _delayCount = 0;
            }
        }

        /// <Summary>
        /// The ApplyDamage method is used to apply the weapon's damage to the object hit.
        /// </Summary>
        /// <param name="ourObject">T2DSceneObject</param>
        /// <param name="theirObject">T2DSceneObject</param>
        /// <param name="info">T2DCollisionInfo</param>
        /// <param name="resolve">T2DResolveCollisionDelegate</param>
        /// <param name="physicsMaterial">T2DCollisionMaterial</param>
        public static void ApplyDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // Objects without a DestructibleComponent are ignored, so hitting scenery has no
            // effect.
            DestructibleComponent theirDestructible = theirObject.Components.FindComponent<DestructibleComponent>();
            if (theirDestructible != null)
            {
                // Damage is the shared static HitPoints value.
                theirDestructible.ReduceHealth(_hitPoints, theirObject);
                theirDestructible.BoomBoom(ourObject);
            }
        }

        /// <Summary>
        /// The NMETruckDamage method is used to determine the damage points , from an AI, the base is subjected to.
        /// </Summary>
        /// <param name="ourObject">T2DSceneObject</param>
        /// <param name="theirObject">T2DSceneObject</param>
        /// <param name="info">T2DCollisionInfo</param>
        /// <param name="resolve">T2DResolveCollisionDelegate</param>
        /// <param name="physicsMaterial">T2DCollisionMaterial</param>
        public static void NMETruckDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            DestructibleComponent theirDestructible = theirObject.Components.FindComponent<DestructibleComponent>();

            if (theirDestructible != null)
            {
                // Truck hits use a fixed 50 damage and ignore HitPoints.
                theirDestructible.SimpleReduceHealth(50, theirObject);

                // The named template must exist in the object database; FindObject returning null
                // would make Clone throw here.
                T2DParticleEffect fireEffect = (T2DParticleEffect)TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("flakTemplate").Clone();
                fireEffect.Position = ourObject.Position;
                TorqueObjectDatabase.Instance.Register(fireEffect);

                Game.Instance.SoundGroup.PlaySound("explosion02");
                // Only truck hits count toward DeathCount.
                Game.Instance.DeathCount += 1;
            }
        }

        public static void NMEJeepDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            DestructibleComponent theirDestructible = theirObject.Components.FindComponent<DestructibleComponent>();

            if (theirDestructible != null)
            {
                theirDestructible.SimpleReduceHealth(_hitPoints, theirObject);

                // The named template must exist in the object database, as the cast and Clone have
                // no null check.
                T2DParticleEffect mgSparks = (T2DParticleEffect)TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("mgHitTemplate").Clone();
                mgSparks.Position = ourObject.Position;
                TorqueObjectDatabase.Instance.Register(mgSparks);
            }
        }

        // Tank
        public static void NMETankDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            DestructibleComponent theirDestructible = theirObject.Components.FindComponent<DestructibleComponent>();

            if (theirDestructible != null)
            {
                theirDestructible.SimpleReduceHealth(_hitPoints, theirObject);

                // The named template must exist in the object database, as the cast and Clone have
                // no null check.
                T2DParticleEffect tankSparks = (T2DParticleEffect)TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tankHitTemplate").Clone();
                tankSparks.Position = ourObject.Position;
                TorqueObjectDatabase.Instance.Register(tankSparks);
                Game.Instance.SoundGroup.PlaySound("explosion01");
            }
        }

        // heli
        public static void NMEHeliDamage(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            DestructibleComponent theirDestructible = theirObject.Components.FindComponent<DestructibleComponent>();

            if (theirDestructible != null)
            {
                theirDestructible.SimpleReduceHealth(_hitPoints, theirObject);
                // Shares the flak effect with truck hits but plays a different sound.
                T2DParticleEffect fireEffect = (T2DParticleEffect)TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("flakTemplate").Clone();
                fireEffect.Position = ourObject.Position;
                TorqueObjectDatabase.Instance.Register(fireEffect);

                Game.Instance.SoundGroup.PlaySound("BaseHit");
            }
        }

        /// <Summary>
        /// The TurretAim method is used to direct the player gun rotation and to fire the projectile.
        /// </Summary>
        /// <param name="ourObject">T2DSceneObject</param>
        /// <param name="theirObject">T2DSceneObject</param>
        /// <param name="info">T2DCollisionInfo</param>
        /// <param name="resolve">T2DResolveCollisionDelegate</param>
        /// <param name="physicsMaterial">T2DCollisionMaterial</param>
        public static void TurretAim(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial)
        {
            // Whatever object triggers this collision, the single object named "tGunn" is the one
            // aimed, so only one turret can be steered this way.
            T2DSceneObject ourWeapon = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tGunn");

            if (ourWeapon != null)
            {
                // Turns the gun toward the colliding object, then sets the firing direction to the
                // same angle so bullets leave along the barrel.
                float tAngle = T2DVectorUtil.AngleFromTarget(ourWeapon.Position, theirObject.Position);
                ourWeapon.Rotation = tAngle;
                // Assumes tGunn carries a WeaponComponent; without one, wc is null and the next
                // line throws.
                WeaponComponent wc = ourWeapon.Components.FindComponent<WeaponComponent>();
                wc.Direction = T2DVectorUtil.VectorFromAngle(tAngle);
                // Each contact counts one step toward FireDelay, so a target must stay in contact
                // long enough to draw a shot.
                wc.FireWeapon();
            }
        }

        /// <summary>
        /// Eligible to be added to an object
        /// </summary>
        /// <param name="owner">The object that this component is being added to.</param>
        /// <returns>True, if the component was added.</returns>
        protected override bool _OnRegister(TorqueObject owner)
        {
            // Registration fails without a T2DSceneObject owner, since SceneObject casts Owner and
            // FireWeapon reads its Position.
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // the owner must be T2DSceneObject
            if (!(owner is T2DSceneObject))
            {
                //failure. This component can only be added to T2DSceneObjects
                return false;
            }

            // Create the event template instance for this talent.
            _fireweaponEvent = new TorqueEvent<string>(_fireweaponEventName);
            // Register the event handler for this event.
            TorqueEventManager.Instance.MgrListenEvents(_fireweaponEvent, new TorqueEventDelegate<string>(this.FireEventHandler), null);

            // Starts each registered weapon with a full delay before its first shot.
            _delayCount = 0;
            return true;
        }
        
        /// <summary>
        /// Override this method to get notification for when the component has been removed
        /// from the owner.
        /// </summary>
        /// <remarks>
        /// It is not guaranteed that this method will be called on application shutdown.
        /// </remarks>
        protected override void _OnUnregister()
        {
            TorqueEventManager.Instance.MgrSilenceEvents(_fireweaponEvent, new TorqueEventDelegate<string>(this.FireEventHandler));
            base._OnUnregister();
        }

        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        /// <summary>
        /// A null template name, or one that is not found, keeps the current ProjectileTemplate.
        /// </summary>
        protected void FireEventHandler(string eventName, string ProjectileTemplateName)
        {
            if (ProjectileTemplateName != null)
            {
                ProjectileTemplate = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(ProjectileTemplateName) ?? ProjectileTemplate;
            }
            FireWeapon();
        }
    }
}
