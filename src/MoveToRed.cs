/*
 * A component that, every tick, turns its owning scene object toward a position read from another
 * object and sets a velocity toward it, snapping into place once closer than one unit. On
 * registration it requires a T2DSceneObject owner and looks up, on TargetObject, a Vector2 value
 * interface named by Color. It also prepares the moving sound cue, starts the static sound and
 * registers itself for tick callbacks. Each ProcessTick runs _DoMove, which plays or resumes the
 * moving cue while away from the target and pauses it on arrival. Unregistering stops both cues.
 * TargetObject and Color must be set before registration, because the lookup happens only then.
 */
namespace SuicideBomber
{
    using System;
    using GarageGames.Torque.Core;
    using GarageGames.Torque.MathUtil;
    using GarageGames.Torque.T2D;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Sim = GarageGames.Torque.Sim;

    /// <summary>
    /// Moves a component to its target position
    /// at a the specified rate.
    /// </summary>
    [TorqueXmlSchemaType]
    public class MoveToRed : TorqueComponent, Sim.ITickObject
    {
        /// <summary>
        /// Casts Owner on every read. Registration refuses owners that are not T2DSceneObject, so
        /// this is non-null while ticking.
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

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

        T2DSceneObject _TargetObject;

        /// <summary>
        /// Speed to move at.
        /// </summary>
        [TorqueXmlSchemaType(DefaultValue = "10.0")]
        public float Speed { get { return _speed; } set { _speed = value; } }
        /// <summary>
        /// Passed as the speed argument to VelocityFromTarget on every tick.
        /// </summary>
        private float _speed = 5f;

        [TorqueXmlSchemaType(DefaultValue = "green")]
        public string Color
        {
            get
            {
                return _color;
            }

            set
            {
                _color = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "")]
        public string MovingSound
        {
            get
            {
                return _movingSound;
            }

            set
            {
                _movingSound = value;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "")]
        public string StaticSound
        {
            get
            {
                return _staticSound;
            }

            set
            {
                _staticSound = value;
            }
        }

        private T2DSceneObject _sceneObject;
        /// <summary>
        /// Read on every tick, so a change in the target's value is followed. It stays null when
        /// TargetObject was null at registration.
        /// </summary>
        private ValueInterface<Vector2> _targetPosition;
        /// <summary>
        /// Fetched but not started at registration. _DoMove plays, resumes and pauses it.
        /// </summary>
        private Cue _cueMoving;
        /// <summary>
        /// Used as the interface name in the target lookup, so it selects which of the target's
        /// Vector2 values is followed.
        /// </summary>
        private string _color;
        private string _movingSound;
        private string _staticSound;
        /// <summary>
        /// Started at registration and stopped immediately at unregistration.
        /// </summary>
        private Cue _staticCue;

        #region ITickObject Members

        /// <summary>
        /// <see cref="GarageGames.Torque.Sim.ITickObject"/>
        /// </summary>
        /// <param name="move">Last player move</param>
        /// <param name="dt">Elasped time</param>
        public virtual void ProcessTick(Sim.Move move, float dt)
        {
            _DoMove();
        }

        /// <summary>
        /// <see cref="GarageGames.Torque.Sim.ITickObject"/>
        /// </summary>
        /// <param name="k"></param>
        public virtual void InterpolateTick(float k)
        {
        }

        #endregion

        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

            // The cast requires obj to be a MoveToRed. Only configuration is copied. The target
            // interface and the cues are rebuilt when the copy registers.
            MoveToRed com = (MoveToRed)obj;
            com.TargetObject = TargetObject;
            com.Speed = Speed;
            com.Color = Color;
            com.MovingSound = MovingSound;
            com.StaticSound = StaticSound;
        }

        /// <summary>
        /// <see cref="GarageGames.Torque.Core.TorqueComponent"/>
        /// </summary>
        /// <param name="owner">Owner to register with.</param>
        /// <returns>True if succesfully registered, false otherwise.</returns>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
            {
                return false;
            }

            // Refusing other owners keeps both SceneObject and _sceneObject non-null in _DoMove.
            if (owner is T2DSceneObject)
            {
                _sceneObject = Owner as T2DSceneObject;
            }

            else
            {
                return false;
            }

            // With no target, _targetPosition stays null and _DoMove does nothing.
            if (TargetObject != null)
            {
                _targetPosition = TargetObject.Components.GetInterface<ValueInterface<Vector2>>("Vector2", _color);
            }

            if (MovingSound != "")
            {
                // GetCue only prepares the cue. Nothing is heard until _DoMove first finds the
                // object away from its target.
                _cueMoving = SuicideBomber.Game.Instance.SoundGroup.GetCue(_movingSound);
            }

            if (StaticSound != "")
            {
                _staticCue = SuicideBomber.Game.Instance.SoundGroup.PlaySound(_staticSound);
            }

            // This hooks ProcessTick into the simulation for this owner. Without it _DoMove would
            // never run.
            Sim.ProcessList.Instance.AddTickCallback(Owner, this, 0.8f);
            return true;
        }

        protected override void _OnUnregister()
        {
            if (_staticCue != null)
            {
                _staticCue.Stop(AudioStopOptions.Immediate);
            }

            if (_cueMoving != null)
            {
                _cueMoving.Stop(AudioStopOptions.Immediate);
            }

            base._OnUnregister();
        }

        /// <summary>
        /// <see cref="TorqueComponent"/>
        /// </summary>
        /// <param name="owner">The owner to register the interface with.</param>
        protected override void _RegisterInterfaces(TorqueObject owner)
        {
            base._RegisterInterfaces(owner);
        }

        /// <summary>
        /// Perform a single step in the move.
        /// </summary>
        private void _DoMove()
        {
            // Movement runs only while a target interface exists and the positions are not exactly
            // equal. After the snap below they are equal, so nothing runs and the cue stays paused
            // until the target value changes.
            if (_targetPosition != null && SceneObject.Position != _targetPosition.Value)
            {
                if (_cueMoving != null)
                {
                    // A paused cue is resumed so the sound continues where it stopped. A cue that
                    // is neither paused nor playing is started with Play.
                    if (_cueMoving.IsPaused)
                    {
                        _cueMoving.Resume();
                    }

                    else  if (!_cueMoving.IsPlaying)
                    {
                        _cueMoving.Play();
                    }
                }

                float angle = T2DVectorUtil.AngleFromTarget(SceneObject.Position, _targetPosition.Value);
                SceneObject.Rotation = angle;

                // The velocity is recomputed toward the current target value on every tick, so a
                // moving target is tracked.
                Vector2 velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _targetPosition.Value, _speed);
                SceneObject.Physics.Velocity = velocity;

                // The distance is truncated to int, so anything under 1.0 counts as arrived: at
                // 0.9 units the object snaps, at 1.2 it keeps moving. Setting Position exactly
                // equal makes the outer check fail on later ticks.
                if ((int)_getDistance(SceneObject.Position, _targetPosition.Value) < 1)
                {
                    SceneObject.Physics.Velocity = Vector2.Zero;
                    SceneObject.Position = _targetPosition.Value;

                    if (_cueMoving != null && _cueMoving.IsPlaying)
                    {
                        _cueMoving.Pause();
                    }
                }
            }
        }

        /// <summary>
        /// Calculates distance between two points.
        /// </summary>
        /// <param name="P"></param>
        /// <param name="T"></param>
        /// <returns></returns>
        private double _getDistance(Vector2 P, Vector2 T)
        {
            // Returns the Euclidean distance. For example, P = (0,0) and T = (3,4) give sqrt(9 +
            // 16) = 5.
            float dx = Math.Abs(P.X - T.X);
            float dy = Math.Abs(P.Y - T.Y);

            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
