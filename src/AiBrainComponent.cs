using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GarageGames.Torque.Core;
using GarageGames.Torque.MathUtil;
using GarageGames.Torque.Sim;
using GarageGames.Torque.T2D;

namespace SuicideBomber
{
    /// <summary>
    /// Chooses between patrol and chase each tick by switching the other AI components on the same
    /// owner on and off.
    /// </summary>
    [TorqueXmlSchemaType]
    [TorqueXmlSchemaDependency(Type = typeof(AiProximityAttackComponent))]
    [TorqueXmlSchemaDependency(Type = typeof(AiPathFollowingComponent))]
    [TorqueXmlSchemaDependency(Type = typeof(AiPlayerChaseComponent))]
    public class AiBrainComponent : TorqueComponent, ITickObject
    {

        // pieces of AI going into Brain AI
        private AiProximityAttackComponent _proximityAI;
        private AiPathFollowingComponent _pathAI;
        private AiPlayerChaseComponent _playerchaseAI;
        
        /// <summary>
        /// The scene object that owns this component
        /// </summary>
        public T2DSceneObject SceneObject
        {
            get { return Owner as T2DSceneObject; }
        }

        private AiState _aiState;

        /// <summary>
        /// The state is worked out again every tick from the proximity component. No state carries
        /// over from the previous tick.
        /// </summary>
        public virtual void ProcessTick(Move move, float dt)
        {
            // Determine which AI Routine should control the follow code

            // Check ProximityAI
            if (_proximityAI.IsAttackInProgress)
                _aiState = AiState.AiChase;
            else
            {
                _aiState = AiState.AiPatrol;
            }

            // execute AI's depending on state
            // Control which AI is active
            switch (_aiState)
            {
                // In patrol, path following and proximity stay active and player chase is turned
                // off.
                case AiState.AiPatrol:
                    // allow AiPath to control
                    _pathAI.Active = true;
                    // allow ProximityAI to control
                    _proximityAI.Active = true;
                    // reset playerChase
                    _playerchaseAI.Active = false;


                    break;
                case AiState.AiChase:
                case AiState.AiAttack:
                    _pathAI.Active = false;
                    _proximityAI.Active = true;
                    _playerchaseAI.Active = true;
                    break;

                // Any other state leaves every Active flag as it was on the previous tick.
                default:
                    break;
            }
        }

        public virtual void InterpolateTick(float k)
        {
           
            
        }


        public override void CopyTo(TorqueComponent obj)
        {
            base.CopyTo(obj);

        }

        /// <summary>
        /// Registration is refused for an owner that is not a T2DSceneObject.
        /// </summary>
        protected override bool _OnRegister(TorqueObject owner)
        {
            if (!base._OnRegister(owner))
                return false;

            if (!(owner is T2DSceneObject))
                return false;

            // get myself all primed with the AIs I need
            _proximityAI = Owner.Components.FindComponent<AiProximityAttackComponent>();
            // ProcessTick uses all three components, so the owner must carry each of them.
            _pathAI = Owner.Components.FindComponent<AiPathFollowingComponent>();
            _playerchaseAI = Owner.Components.FindComponent<AiPlayerChaseComponent>();
            

            // Register for ticks.
            ProcessList.Instance.AddTickCallback(owner, this);
            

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
