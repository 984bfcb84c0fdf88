/*
 * Moves its scene object along a chain of scene objects whose names are PathName followed by a
 * node number; with PathName "wp" these are wp0, wp1, wp2 and so on. When the current target has
 * been reached, the next tick chooses the next node number and looks that name up in the object
 * database. On other ticks the component turns the object toward the target, sets its velocity
 * toward it at Speed, and marks the target reached once it is within one unit. The node counter,
 * the direction flag and the reached flag carry the traversal from one tick to the next.
 */
using System;
using Microsoft.Xna.Framework;
using GarageGames.Torque.Core;
using GarageGames.Torque.T2D;
using GarageGames.Torque.Sim;

namespace SuicideBomber
{
    [TorqueXmlSchemaType]
    public class AiPathFollowingComponent : TorqueComponent, ITickObject
    {
        private T2DSceneObject _sceneObject;
        private T2DSceneObject _targetObject;
        /// <summary>
        /// Starts at -1 so the first increment in _GoToNextPathNode targets node 0.
        /// </summary>
        private int _currentPathNode = -1;
        private float _speed = 5;
        private bool _reverseAtEnd = true;
        private bool _movingForward = true;
        private string _pathName;
        /// <summary>
        /// Starts true so the first tick selects a target before any movement is computed.
        /// </summary>
        private bool _destinationReached = true;
        private T2DSceneObject _destinationObjects;
        private bool _active = true;


        #region Accessors
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        public string PathName
        {
            get { return _pathName; }
            set { _pathName = value; }
        }

        public int CurrentPathNode
        {
            get { return _currentPathNode; }
        }

        [TorqueXmlSchemaType( DefaultValue = "10.0" )]
        public float Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }

        [TorqueXmlSchemaType( DefaultValue = "1" )]
        public bool ReverseAtEndOfPath
        {
            get { return _reverseAtEnd; }
            set { _reverseAtEnd = value; }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }
        #endregion

        #region ITickObject
        public virtual void ProcessTick( Move move, float dt )
        {
            // While Active is false the component sets no rotation or velocity, and traversal
            // state stays where it was.
            if (!_active)
                return;
            _GoToNextPathNode( dt );
        }

        public virtual void InterpolateTick( float k )
        { }
        #endregion

        #region TorqueComponent

        /// <summary>
        /// Copies only Speed, PathName and ReverseAtEndOfPath; Active and the traversal state
        /// (node, direction, reached flag, target) are not copied.
        /// </summary>
        public override void CopyTo( TorqueComponent obj )
        {
            base.CopyTo( obj );

            AiPathFollowingComponent component = ( AiPathFollowingComponent )obj;
            component.Speed = Speed;
            component.PathName = PathName;
            component.ReverseAtEndOfPath = ReverseAtEndOfPath;
        }

        protected override bool _OnRegister( TorqueObject owner )
        {
            if (!base._OnRegister( owner ) || !( owner is T2DSceneObject ))
                return false;

            _sceneObject = Owner as T2DSceneObject;
            // Ticks arrive only after this registration; an owner that is not a T2DSceneObject
            // returns false above and is never ticked.
            ProcessList.Instance.AddTickCallback( Owner, this, 0.8f);
            return true;
        }

        protected override void _OnUnregister()
        {
            base._OnUnregister();
        }

        // Register our interface(s) so other components can reference them.
        protected override void _RegisterInterfaces( TorqueObject owner )
        {
            base._RegisterInterfaces( owner );
        }
        #endregion

        /// <summary>
        /// Example with nodes 0 to 3 and reversal on: after node 3 the counter becomes 4 and the
        /// lookup fails, so the direction flips to backward and 4 - 2 = 2 is looked up, which
        /// avoids visiting node 3 twice. Going back, -1 fails, the direction flips forward and -1 +
        /// 2 = 1 comes next. With reversal off, the counter restarts at 0 after the last node.
        /// </summary>
        private void _GoToNextPathNode( float elapsed )
        {
            if ( _destinationReached )
            {
                if ( _movingForward ) _currentPathNode ++; else _currentPathNode --;
                string destinationName = _pathName + _currentPathNode;
                _targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>( destinationName );
                if ( _targetObject == null )
                {
                    if ( _reverseAtEnd )
                    {
                        _movingForward = !_movingForward;
                        if ( _movingForward )
                        {
                            _currentPathNode += 2;
                        }
                        else
                        {
                            _currentPathNode -= 2;
                        }
                    }
                    else
                    {
                        _currentPathNode = 0;
                    }
                    destinationName = _pathName + _currentPathNode;
                    _targetObject = TorqueObjectDatabase.Instance.FindObject<T2DSceneObject>(destinationName);
                }
    
                // The tick that selects a target returns here without steering, so movement toward
                // the new node starts on the following tick.
                _destinationReached = false;
                return;
    
    
            }
        

            // Keep object pointing toward target
            float angle = T2DVectorUtil.AngleFromTarget( _sceneObject.Position, _targetObject.Position );
            _sceneObject.Rotation = angle;
    
            // Move object toward target
            _sceneObject.Physics.Velocity = T2DVectorUtil.VelocityFromTarget( _sceneObject.Position, _targetObject.Position, _speed );
        
            // Check if we've arrived.
            float differenceX = Math.Abs( _sceneObject.Position.X - _targetObject.Position.X );
            float differenceY = Math.Abs( _sceneObject.Position.Y - _targetObject.Position.Y );
            double distanceToTarget = Math.Sqrt( differenceX * differenceX + differenceY * differenceY );
            // Arrival is a straight-line distance of at most 1 unit; offsets of 0.6 and 0.8 give
            // exactly 1.0 and count as reached, and the next tick then picks a new node.
            if ( distanceToTarget <= 1 )
            {
                _destinationReached = true;
            }
        }
        public T2DSceneObject DestinationObjects
        {
            get { return _destinationObjects; }
            set { _destinationObjects = value; }
        }
    }
}
