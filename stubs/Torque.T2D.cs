// Stand-in for Torque X's GarageGames.Torque.T2D: scene objects with position, rotation, velocity,
// collision type and mounts, the collision and trigger delegate types, and the vector helpers.
// Nothing is drawn and the collision system is not rebuilt: nothing detects overlaps, and the game's
// collision and trigger handlers run only when called.
using System;
using System.Collections.Generic;
using GarageGames.Torque.Core;
using Microsoft.Xna.Framework;

namespace GarageGames.Torque.T2D
{
    public delegate void T2DOnCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info, ref T2DResolveCollisionDelegate resolve, ref T2DCollisionMaterial physicsMaterial);

    public delegate void T2DResolveCollisionDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject, T2DCollisionInfo info);

    public delegate void T2DTriggerComponentOnEnterDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public delegate void T2DTriggerComponentOnStayDelegate(T2DSceneObject ourObject, T2DSceneObject theirObject);

    public struct T2DCollisionInfo
    {
    }

    public class T2DCollisionMaterial
    {
    }

    public class T2DPhysicsComponent
    {
        public Vector2 Velocity { get; set; }

        public float VelocityX
        {
            get { return Velocity.X; }
            set { Velocity = new Vector2(value, Velocity.Y); }
        }

        public float VelocityY
        {
            get { return Velocity.Y; }
            set { Velocity = new Vector2(Velocity.X, value); }
        }
    }

    public class T2DCollisionComponent
    {
        public TorqueObjectType CollidesWith { get; set; }
    }

    public class T2DSceneObject : TorqueObject
    {
        private readonly List<T2DSceneObject> _mounted = new List<T2DSceneObject>();
        private T2DSceneObject _mountParent;
        private string _mountLink;

        public T2DSceneObject()
        {
            Physics = new T2DPhysicsComponent();
            Collision = new T2DCollisionComponent();
        }

        public Vector2 Position { get; set; }

        public float Rotation { get; set; }

        public T2DPhysicsComponent Physics { get; private set; }

        public T2DCollisionComponent Collision { get; private set; }

        public bool TrackMountRotation { get; set; }

        /// <summary>
        /// Mounts this object on the parent's link point; from then on it follows the parent.
        /// </summary>
        public void Mount(T2DSceneObject parent, string linkPoint, bool ownedByParent)
        {
            Dismount();
            _mountParent = parent;
            _mountLink = linkPoint;
            parent._mounted.Add(this);
            Position = parent.Position;
        }

        public void Dismount()
        {
            if (_mountParent != null)
            {
                _mountParent._mounted.Remove(this);
                _mountParent = null;
            }
        }

        /// <summary>
        /// Adds the objects mounted on that link point ("*": on any) to the list.
        /// </summary>
        public void GetMountedObjects(string linkPoint, List<T2DSceneObject> list)
        {
            list.AddRange(_mounted.FindAll(m => linkPoint == "*" || m._mountLink == linkPoint));
        }

        protected override void _CopyTo(TorqueObject clone)
        {
            T2DSceneObject copy = (T2DSceneObject)clone;
            copy.Position = Position;
            copy.Rotation = Rotation;
            copy.Physics.Velocity = Physics.Velocity;
            copy.Collision.CollidesWith = Collision.CollidesWith;
            copy.TrackMountRotation = TrackMountRotation;
        }

        /// <summary>
        /// One tick of movement: by the velocity, or with the parent when mounted.
        /// </summary>
        internal void Advance(float dt)
        {
            Position = _mountParent != null ? _mountParent.Position : Position + Physics.Velocity * dt;
        }
    }

    public class T2DParticleEffect : T2DSceneObject
    {
    }

    /// <summary>
    /// Angles are in degrees, 0 pointing up (-Y) and growing clockwise.
    /// </summary>
    public static class T2DVectorUtil
    {
        public static float AngleFromVector(Vector2 vector)
        {
            float angle = (float)(Math.Atan2(vector.X, -vector.Y) * 180.0 / Math.PI);
            return angle < 0 ? angle + 360.0f : angle;
        }

        public static float AngleFromTarget(Vector2 from, Vector2 target)
        {
            return AngleFromVector(target - from);
        }

        public static Vector2 VectorFromAngle(float angle)
        {
            double radians = angle * Math.PI / 180.0;
            return new Vector2((float)Math.Sin(radians), (float)-Math.Cos(radians));
        }

        public static Vector2 VelocityFromTarget(Vector2 from, Vector2 target, float speed)
        {
            return VectorFromAngle(AngleFromTarget(from, target)) * speed;
        }
    }
}
