#region File Description
//-----------------------------------------------------------------------------
// DestructibleComponent, adds a component which can be be destroyed when it runs out 
// of hit points.
//-----------------------------------------------------------------------------
#endregion


using System;
using System.Collections.Generic;
using System.Linq;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;

namespace SuicideBomber
{
    /// <summary>
    /// Gives an object hit points. Ordinary kills score by distance from the base; the fortress
    /// path lights fires and ends the game.
    /// </summary>
    [TorqueXmlSchemaType]
    public class DestructibleComponent : TorqueComponent, ITickObject
    {
        private float _health;
        private float _maxHealth;
        private Int32 _points; // how many points you get if you destroy this component
        private T2DParticleEffect _destructionEffect;
        private T2DParticleEffect _hitEffect;
        private string _destructionSound;


        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        /// <summary>
        /// The set value of the health for when the object is created.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "10")]
        public float Health
        {
            get { return _health; }
            set { _health = value; }
        }

        /// <summary>
        /// Determine the max health of the object.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "10")]
        public float MaxHealth
        {
            get { return _maxHealth; }
            set { _maxHealth = value; }
        }

        /// <summary>
        /// The number of points the player gets for destroying this object
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "0")]
        public Int32 Points
        {
            get { return _points; }
            set { _points = value; }
        }

        public T2DParticleEffect DestructionEffect
        {
            get { return _destructionEffect; }
            set { _destructionEffect = value; }
        }

        public T2DParticleEffect HitTemplate
        {
            get { return _hitEffect; }
            set { _hitEffect = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "")]
        public string DestructionSound
        {
            get { return _destructionSound; }
            set { _destructionSound = value; }
        }

        public void BoomBoom(T2DSceneObject ourObject)
        {
            if (HitTemplate != null)
            {
                // Clone of the hit template placed at the struck object; the result is not
                // null-checked.
                T2DSceneObject boom = this._hitEffect.Clone() as T2DSceneObject;
                boom.Position = ourObject.Position;
                TorqueObjectDatabase.Instance.Register(boom);
            }
        }

        virtual public void ProcessTick(Move move, float dt) { }
        virtual public void InterpolateTick(float k) { }

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            DestructibleComponent destructComponent = (DestructibleComponent)obj;
            destructComponent.MaxHealth = MaxHealth;
            destructComponent.Health = Health;
            destructComponent.Points = Points;
            destructComponent.DestructionEffect = DestructionEffect;
            destructComponent.DestructionSound = DestructionSound;
            destructComponent.HitTemplate = HitTemplate;
        }

        /// <summary>
        /// Handle when this object is told to take damage.  This assumes the basic object
        /// will take the total damage of the collision.
        /// </summary>
        /// <param name="value">The amount of damage this object is to take.</param>
        /// <param name="damageSource">The object that collided with this object.</param>
        public void ReduceHealth(float value, TorqueObject damageSource)
        {
            // Once health reaches zero, further hits are ignored, so a kill is scored only once.
            if (_health > 0.0f)
            {
                _health -= value;
                // DeathCount goes up once, on the hit that takes the health to 0 or below.
                if (_health <= 0.0f && Owner.MarkForDelete == false) // if this is the first hit that will kill it
                {
                    Game.Instance.DeathCount++;
                }
                // If our health is below or equal to 0 then we explode.
                if (_health <= 0.0f)
                {
                    // maybe send out a power up
                    powerUp();
                    // if this object has a destruction effect set, explode it.
                    if (_destructionEffect != null)
                    {
                        T2DParticleEffect boom = this._destructionEffect.Clone() as T2DParticleEffect;
                        boom.Position = (Owner as T2DSceneObject).Position;
                        TorqueObjectDatabase.Instance.Register(boom);
                    }

                    // A null sound passes this test and would reach PlaySound.
                    if (_destructionSound != "")
                    {
                        Game.Instance.SoundGroup.PlaySound(_destructionSound);
                    }

                    // we likely don't want to destroy the object immediately as the collision pretains to it.
                    // so we set this flag which forces the destruction on tick.
                    T2DSceneObject temp = Owner as T2DSceneObject;

                    // find out distance from base.
                    float x = Math.Abs(temp.Position.X);
                    // Distance is measured from the point (0, 20). For example, a kill at (30, 60)
                    // is 50 away, so a 10-point object scores 500.
                    float y = Math.Abs(temp.Position.Y - 20.0f);
                    int distW = (int)(Math.Sqrt(x * x + y * y));

                    Game.Instance.LevelScore += _points * distW;
                    Game.Instance.Score += _points * distW;
                    Game.Instance.KillCount++; 

                    // Deletion is deferred through MarkForDelete instead of removing the object
                    // during the collision.
                    Owner.MarkForDelete = true;
                }
            }
        }

        public void SimpleReduceHealth(float value, TorqueObject damageSource)
        {
            _health -= value;
            // BaseHealth mirrors the fortress health as an int after every hit.
            Game.Instance.BaseHealth = (int)_health;
            // A fire is tried on every hit, before the death check.
            addFire();//assuming only fortress will call simple function
            if (_health <= 0.0f)
            {
                //BOOM BOOM!!!
                if (_destructionEffect != null)
                {
                    T2DParticleEffect fBoom = _destructionEffect.Clone() as T2DParticleEffect;
                    fBoom.Position = (Owner as T2DSceneObject).Position;
                    TorqueObjectDatabase.Instance.Register(fBoom);
                }
                Owner.MarkForDelete = true;
                // The fortress reaching zero health ends the game.
                Game.Instance.GameOver = true;
            }
        }

        public void IncreaseHealth(float value)
        {
            _health += value;
            // Only a full heal clears fires; a partial heal leaves them burning.
            if (_health >= _maxHealth)
            {
                removeFire();
                _health = _maxHealth;
            }
        }

        private void removeFire()
        {
            T2DSceneObject fort = (T2DSceneObject)Owner;
            List<T2DSceneObject> fireList = new List<T2DSceneObject>();
            fort.GetMountedObjects("*", fireList);
            for (int _index = 0; _index < fireList.Count; _index++)
            {
                // Every mounted object but the turret is a fire: each is dismounted and deleted,
                // and the free links are then reshuffled.
                if (fireList[_index].Name == "tGunn")
                    continue;
                fireList[_index].Dismount();
                fireList[_index].MarkForDelete = true;
            }
            Game.Instance.MixBaseLinks();
        }



        private void addFire()
        {
            // Each 125 health maps to one link slot, e.g. 300 health gives slot 3; no health left
            // gives slot 0. A link is cleared once used, so each slot burns at most once.
            int link = Math.Max(0, (int)Math.Ceiling(_health / 125.0f));
            if (Game.Instance.BaseLinks[link] != null)
            {
                // Next(1, 4) picks one of three fire templates, onFire1 to onFire3.
                string at = "onFire" + Game.Instance.ggRandom.Next(1, 4);
                // Clone is called before the null check, so a missing template fails there rather
                // than being skipped.
                T2DSceneObject onFire = (T2DSceneObject)(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(at)).Clone();
                if (onFire != null)
                {
                    TorqueObjectDatabase.Instance.Register(onFire);
                    onFire.Mount((T2DSceneObject)Owner, Game.Instance.BaseLinks[link], true);
                }
                Game.Instance.BaseLinks[link] = null;
            }
        }

        private void powerUp()
        {
            // The chance grows with level and is capped at 10 of the 99 possible rolls. For
            // example, at level 3 only rolls 1 and 2 succeed.
            if (Game.Instance.ggRandom.Next(1, 100) < Math.Min(Game.Instance.CurrentLevel, 10)) // max off 10 -- the rest up to you.
            {
                Game.Instance.SoundGroup.PlaySound("powerUp1");
                T2DSceneObject repair = (T2DSceneObject)(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("repairTemplate")).Clone();
                repair.Position = (Owner as T2DSceneObject).Position;
                TorqueObjectDatabase.Instance.Register(repair);

                DestructibleComponent health = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("fort").Components.FindComponent<DestructibleComponent>();
                if (health != null)
                {
                    health.IncreaseHealth(100.0f);
                    // The +100 is also tracked in BaseHealth, capped at 1000.
                    Game.Instance.BaseHealth = Math.Min(Game.Instance.BaseHealth + 100, 1000);
                }
            }
            else if (Game.Instance.CurrentLevel > 4 && Game.Instance.DeathCount == Game.Instance.turretWin &&//only allow one
                    (TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tGunn") == null))
            {
                Game.Instance.SoundGroup.PlaySound("powerUp1");
                T2DSceneObject guns = (T2DSceneObject)(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("gunsTemplate")).Clone();
                T2DSceneObject fort = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("fort");
                guns.Position = fort.Position;
                TorqueObjectDatabase.Instance.Register(guns);

                T2DSceneObject tGunn = (T2DSceneObject)(TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>("tGunnTemplate")).Clone();
                if (tGunn != null)
                {
                    // Renaming the clone to tGunn is what the lookup above uses to stop a second
                    // turret from being made.
                    tGunn.Name = "tGunn";
                    TorqueObjectDatabase.Instance.Register(tGunn);
                    tGunn.Mount(fort, "turret", true);
                    tGunn.TrackMountRotation = false;
                }
            }
        }

        protected override bool _OnRegister(TorqueObject owner)
        {
            // Handle baseclass registration
            if (!base._OnRegister(owner))
                return false;

            // Registration is refused for owners that are not scene objects, since the code casts
            // the owner to T2DSceneObject.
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
    }
}
