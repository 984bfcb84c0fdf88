/*
 * Drives the owning scene object toward a moving point, once per tick, reading the point from the
 * ValueInterface<Vector2> that TargetObject registers under the Color name. _OnRegister finds that
 * interface, prepares the moving cue, starts the static sound and subscribes to ticks. ProcessTick
 * hands each tick to _DoMove, which rotates and moves the owner toward the point at _speed.
 * _DoMove snaps the owner onto the point once less than a unit remains. _OnUnregister stops both
 * cues. Because the lookup happens only at registration, TargetObject and Color have to be in
 * place before the owner registers.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
	[TorqueXmlSchemaType]
	public class MoveToGreen : TorqueComponent, ITickObject
	{
		private T2DSceneObject _TargetObject;
		/// <summary>
		/// Cached copy of the owner from registration; SceneObject returns the same object.
		/// </summary>
		private T2DSceneObject _sceneObject;
        private ValueInterface<Vector2> _targetPosition;
        private Cue _cueMoving;
        /// <summary>
        /// Interface name looked up on TargetObject to choose which Vector2 value is chased.
        /// </summary>
        private string _color;
        private string _movingSound;
        private string _staticSound;
        private Cue _staticCue;
        private float _speed = 5.0f;

		#region TorqueObject Properties
		public T2DSceneObject SceneObject { get { return Owner as T2DSceneObject; } }
		#endregion

		#region TorqueComponent Properties
		public T2DSceneObject TargetObject
		{
			get { return _TargetObject; }
			set { _TargetObject = value; }
		}

		[TorqueXmlSchemaType(DefaultValue = "10.0")]
		public float Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

        [TorqueXmlSchemaType(DefaultValue = "green")]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "")]
        public string MovingSound
        {
            get { return _movingSound; }
            set { _movingSound = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "")]
        public string StaticSound
        {
            get { return _staticSound; }
            set { _staticSound = value; }
        }
		#endregion

		#region ITickObject Members
		public virtual void ProcessTick(Move move, float dt)
		{
            _DoMove();
		}

		public virtual void InterpolateTick(float k)
		{
		}
		#endregion

		#region Copying
		/// <summary>
		/// Copies the configurable values only; a clone resolves its own interface and cues during
		/// its registration.
		/// </summary>
		public override void CopyTo(TorqueComponent obj)
		{
			base.CopyTo(obj);

			MoveToGreen target = (MoveToGreen)obj;
			target.TargetObject = TargetObject;
			target.Speed = Speed;
            target.Color = Color;
            target.MovingSound = MovingSound;
            target.StaticSound = StaticSound;
		}
		#endregion

		#region TorqueComponent Overrides
		protected override bool _OnRegister(TorqueObject owner)
		{
			if (!base._OnRegister(owner)) return false;
            // Non-scene-object owners fail registration, so the casts to T2DSceneObject used by
            // _DoMove are not null.
            if (!(owner is T2DSceneObject)) return false;

			_sceneObject = Owner as T2DSceneObject;
		    if (_TargetObject != null)
			{
				_targetPosition = _TargetObject.Components.GetInterface<ValueInterface<Vector2>>("Vector2", _color);
			}

            // Sounds are optional and skipped for an empty name. The moving cue is held until
            // _DoMove plays it, while the static one is played here.
            if (_movingSound != "")
            {
                _cueMoving = Game.Instance.SoundGroup.GetCue(_movingSound);
            }
            if (_staticSound != "")
            {
                _staticCue = Game.Instance.SoundGroup.PlaySound(_staticSound);
            }

			ProcessList.Instance.AddTickCallback(Owner, this, 0.8f);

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

		protected override void _RegisterInterfaces(TorqueObject owner)
		{
			base._RegisterInterfaces(owner);
		}
		#endregion

        /// <summary>
        /// Does nothing without the target found during registration.
        /// </summary>
        private void _DoMove()
        {
            // When the owner already stands exactly on the point, nothing runs and the moving cue
            // remains paused until the point moves.
            if (_targetPosition != null && SceneObject.Position != _targetPosition.Value)
            {
                if (_cueMoving != null)
                {
                    if (_cueMoving.IsPaused)
                    {
                        _cueMoving.Resume();
                    }
                    else if (!_cueMoving.IsPlaying)
                    {
                        _cueMoving.Play();
                    }
                }
                float angle = T2DVectorUtil.AngleFromTarget(SceneObject.Position, _targetPosition.Value);
                SceneObject.Rotation = angle;
                SceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _targetPosition.Value, _speed);
                // The distance is truncated before the compare, so a gap of 0.95 becomes 0 and
                // snaps the owner into place, while 1.5 becomes 1 and movement goes on.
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
        /// Euclidean distance; for (0,0) and (6,8) it returns 10.
        /// </summary>
        private double _getDistance(Vector2 P, Vector2 T)
        {
            float xdif = Math.Abs(P.X - T.X);
            float ydif = Math.Abs(P.Y - T.Y);
            return Math.Sqrt(xdif * xdif + ydif * ydif);
        }
	}
}
