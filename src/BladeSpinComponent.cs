/*
 * Rotates the owning scene object by a fixed number of degrees on every tick, so it spins like a
 * blade. Registration accepts only T2D scene objects and then adds the component to the process
 * list's tick callbacks. Speed is the only setting, and CopyTo carries it over to clones.
 */
using System;
using GarageGames.Torque.Core;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
    ///<summary>
    /// Makes a scene object "spin" like a blade.
    ///</summary>
    [TorqueXmlSchemaType]
    public class BladeSpinComponent : TorqueComponent, ITickObject
    {
        #region Fields
        //-----------------------------------------------------------------------------
        private int _speed = 0;
        #endregion

        #region Public Members
        //-----------------------------------------------------------------------------
        public T2DSceneObject SceneObject
        {
            get
            {
                return Owner as T2DSceneObject;
            }
        }

        [TorqueXmlSchemaType(DefaultValue = "1")]
        public int Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }
        #endregion

        #region ITickObject implementation
        //--------------------------------------------------------------
        public virtual void ProcessTick(Move move, float dt)
        {
            // The step is per tick and is not scaled by dt. The modulo keeps the angle wrapped: at
            // 358 with Speed 5, the result is 363 % 360 = 3. A negative Speed can give a negative
            // angle, because C# % keeps the sign of the left operand.
            SceneObject.Rotation = (SceneObject.Rotation + _speed) % 360;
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

            BladeSpinComponent wc = obj as BladeSpinComponent;

            wc.Speed = Speed;
        }
        #endregion

        #region TorqueObject implementation
        //--------------------------------------------------------------
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            // Returning false here comes before the tick callback is added, so an owner that is
            // not a scene object never spins.
            if (!(owner is T2DSceneObject))
                return false;

            ProcessList.Instance.AddTickCallback(Owner, this);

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
