/*
 * Drives the player's scene object from gamepad input and publishes three marker positions for
 * other components to read. On registration it makes its owner the control object of a
 * PlayerManager player, binds the sticks and buttons, moves the owner to the origin and starts
 * ticking. Each tick then turns the left stick into velocity. The A, B and X buttons copy the
 * owner's current position into the green, red and blue Vector2 values, which are registered as
 * named cached interfaces. The static fireRange handler, offered to trigger components, aims the
 * WeaponComponent of the trigger's owner at any object that enters or stays in the trigger, then
 * fires it.
 */
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.GameUtil;
using System;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim; // ProcessList / ITickObject / PlayFieldTool
using GarageGames.Torque.T2D; // Necessary because everything is a T2DSceneObject
using GarageGames.Torque.GUI;

namespace SuicideBomber
{
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency( Type = typeof( T2DPhysicsComponent ) )]
    public class MovementComponent : TorqueComponent, ITickObject
    {
        private T2DSceneObject _sceneObject;
        private int _playerNumber = 0;
        private float _speed = 0;
        /// <summary>
        /// Starting values until a button overwrites them: green (0, -12), blue (-45, 0), red (45,
        /// 0).
        /// </summary>
        private ValueInPlaceInterface<Vector2> _green = new ValueInPlaceInterface<Vector2>(new Vector2(0, -12));
        private ValueInPlaceInterface<Vector2> _blue = new ValueInPlaceInterface<Vector2>(new Vector2(-45, 0));
        private ValueInPlaceInterface<Vector2> _red = new ValueInPlaceInterface<Vector2>(new Vector2(45, 0));

        #region Accessors
        public int PlayerNumber
        {
            get { return _playerNumber; }
            set { _playerNumber = value; }
        }

        [TorqueXmlSchemaType( DefaultValue = "30" )]
        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }


        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnEnterDelegate NME_Enter
        {
            get { return new T2DTriggerComponentOnEnterDelegate( fireRange ); }
        }

        [TorqueXmlSchemaType]
        public static T2DTriggerComponentOnStayDelegate NME_Stay
        {
            get { return new T2DTriggerComponentOnStayDelegate( fireRange ); }
        }

        /// <summary>
        /// Runs on both enter and stay, so a target that remains inside the trigger is fired at on
        /// every stay notification; ourObject is expected to carry a WeaponComponent.
        /// </summary>
        public static void fireRange( T2DSceneObject ourObject, T2DSceneObject theirObject )
        {
            float angle = T2DVectorUtil.AngleFromTarget( ourObject.Position, theirObject.Position );
            WeaponComponent mc = ourObject.Components.FindComponent<WeaponComponent>();
            // The angle is converted back into a direction vector, so the weapon fires along the
            // line from our position to theirs.
            mc.Direction = T2DVectorUtil.VectorFromAngle( angle );
            mc.FireWeapon();
        }
        #endregion

        #region ITickObject

        public void InterpolateTick( float k ) { }

        public void ProcessTick( Move move, float elapsed )
        {
            // When move is null the velocity is left as it was. Example: a stick reading of (0.5,
            // 1.0) at Speed 30 gives velocity (15, -30), because the Y sign is flipped from the
            // stick.
            if (move != null)
            {
                _sceneObject.Physics.VelocityX = ( move.Sticks[0].X * _speed );
                _sceneObject.Physics.VelocityY = ( -move.Sticks[0].Y * _speed );
            }
        }
        #endregion

        #region TorqueComponent

        public override void CopyTo( TorqueComponent obj )
        {
            base.CopyTo( obj );

            MovementComponent component = ( MovementComponent )obj;
            component.Speed = Speed;
            component.PlayerNumber = PlayerNumber;
        }

        protected override bool _OnRegister( TorqueObject owner )
        {
            if (!base._OnRegister( owner ) || !( Owner is T2DSceneObject ))
                return false;
            _sceneObject = owner as T2DSceneObject;
            _SetupInputMap( _sceneObject, _playerNumber, "gamepad" + _playerNumber, "keyboard" );

            // Each object that registers this component is placed at the world origin, which
            // overrides any position set before registration.
            _sceneObject.Position = new Vector2( 0, 0 );

            // Add this object to the process list for updates
            ProcessList.Instance.AddTickCallback( Owner, this );
            return true;
        }

        protected override void _RegisterInterfaces( TorqueObject owner )
        {
            base._RegisterInterfaces( Owner );
            // Registered under type "Vector2" with these names; another component that looks them
            // up gets the same in-place value objects that _FireA, _FireB and _FireX overwrite.
            base.Owner.RegisterCachedInterface("Vector2", "green", this, _green);
            base.Owner.RegisterCachedInterface( "Vector2", "blue", this, _blue );
            base.Owner.RegisterCachedInterface("Vector2", "red", this, _red);
        }

        public void _OnStartButton(float val)
        {
            if (val > 0.0f)
            {
                // val > 0 reacts only to the press, and the same Start button both opens and
                // closes the exit dialog.
                Game.Instance._exitDialog.ToggleMenu();
            }
        }
        public void _FireA( float val )
        {
            // Positions are recorded only once LevelCountDown has reached 0, so presses during the
            // countdown are ignored.
            if ( val > 0.0f && Game.Instance.LevelCountDown == 0)
            {
                _green.Value = ((T2DSceneObject)Owner).Position;
            }
        }

        public void _FireB( float val )
        {
            if ( val > 0.0f && Game.Instance.LevelCountDown == 0)
            {
                _red.Value = ((T2DSceneObject)Owner).Position;
            }
        }

        public void _FireX( float val )
        {
            if ( val > 0.0f && Game.Instance.LevelCountDown == 0)
            {
                _blue.Value = ((T2DSceneObject)Owner).Position;
            }
        }

        public void _FireY( float val )
        {
          
        }
        public void _FireBack( float val )
        {

        }
        #endregion
        private void _SetupInputMap( TorqueObject player, int playerIndex, string gamePad, string keyboard )
        {
            // hook up to a user event
            PlayerManager.Instance.GetPlayer( playerIndex ).ControlObject = player;
            InputMap inmap = PlayerManager.Instance.GetPlayer( playerIndex ).InputMap;
    
              // The bound device is Game.Instance.CurrentPlayer; playerIndex only chooses which
              // PlayerManager player gets the control object and whose input map is filled. A
              // negative CurrentPlayer binds nothing.
              int p = (int)Game.Instance.CurrentPlayer;
             if (p >= 0)
             {
                    //gamepad controls
                   inmap.BindMove(p, InputEvent.GP_LSTICK, MoveMapTypes.LINEAR, 0);
                   inmap.BindMove(p, InputEvent.GP_RSTICK, MoveMapTypes.LINEAR_HEAD, 0);
                   inmap.BindAction(p, InputEvent.GP_A, _FireA);
                   inmap.BindAction(p, InputEvent.GP_B, _FireB);
                   inmap.BindAction(p, InputEvent.GP_X, _FireX);
                   // Y and Back are bound to handlers with empty bodies.
                   inmap.BindAction(p, InputEvent.GP_Y, _FireY);
                   inmap.BindAction(p, InputEvent.GP_START, _OnStartButton);   // quit dialog
                   inmap.BindAction(p, InputEvent.GP_BACK, _FireBack);    // back button on xbox controller
             }
        }
    }
}
