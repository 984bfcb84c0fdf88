/*
 * Each tick, pulls the owning T2DSceneObject toward a target point that another object exposes as
 * a ValueInterface<Vector2> under the name held in Color. Registration does the setup in one pass:
 * it looks up that interface on TargetObject, fetches the moving-sound cue, starts the static
 * sound and adds the tick callback. Each ProcessTick runs _DoMove, which faces the owner at the
 * point and sets its velocity at _speed. When the owner is under one unit away, _DoMove stops it
 * exactly on the point and pauses the moving sound. Both cues stop on unregister.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
	[TorqueXmlSchemaType]
	public class MoveToComponent : TorqueComponent, ITickObject
	{
		private T2DSceneObject _TargetObject;
		private T2DSceneObject _sceneObject;
        /// <summary>
        /// Resolved once in _OnRegister; setting TargetObject or Color later does not change which
        /// point is followed.
        /// </summary>
        private ValueInterface<Vector2> _targetPosition;
        private Cue _cueMoving;
        private string _color;
        private string _movingSound;
        private string _staticSound;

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
        
        /// <summary>
        /// Cue started by _OnRegister from StaticSound and stopped with the moving cue in
        /// _OnUnregister.
        /// </summary>
        private Cue _staticCue;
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
		/// Only settings are carried to the copy; _targetPosition and the cues are rebuilt when the
		/// copy registers.
		/// </summary>
		public override void CopyTo(TorqueComponent obj)
		{
			base.CopyTo(obj);

			MoveToComponent target = (MoveToComponent)obj;
			target.TargetObject = TargetObject;
			target.Speed = Speed;
            target.Color = Color;
            target.MovingSound = MovingSound;
            target.StaticSound = StaticSound;
		}
		#endregion

		#region TorqueComponent Overrides
        /// <summary>
        /// Backing field for Speed, used by _DoMove as the velocity magnitude.
        /// </summary>
        private float _speed = 5.0f;

		protected override bool _OnRegister(TorqueObject owner)
		{
			if (!base._OnRegister(owner)) return false;
            // Rejects owners that are not scene objects, since _DoMove sets Position, Rotation and
            // Physics on the owner.
            if (!(owner is T2DSceneObject)) return false;

			_sceneObject = Owner as T2DSceneObject;
		    if (_TargetObject != null)
			{
				_targetPosition = _TargetObject.Components.GetInterface<ValueInterface<Vector2>>("Vector2", _color);
			}

            // Empty sound names mean no sound. The moving cue waits for _DoMove to play it, while
            // the static one plays at once.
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
        /// Does nothing when no target interface was found during registration.
        /// </summary>
        private void _DoMove()
        {
            

            // Skipped when the owner is already exactly on the target, which leaves the moving cue
            // paused after arrival.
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
                // Velocity is set anew every tick, so a moving target is followed without extra
                // state.
                SceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget(_sceneObject.Position, _targetPosition.Value, _speed);
                // Casting to int truncates, so any distance below 1 counts as arrived: 0.6 gives 0
                // and snaps onto the target, while 1.0 gives 1 and keeps moving.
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
        /// Euclidean distance between the two points, e.g. (1,1) to (4,5) gives 5.
        /// </summary>
        private double _getDistance(Vector2 P,Vector2 T)
        {
            float xdif = Math.Abs(P.X - T.X);
            float ydif = Math.Abs(P.Y - T.Y);
            return Math.Sqrt(xdif * xdif + ydif * ydif);
        }


        
	}
}
