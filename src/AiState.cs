/*
 * Defines a four-member enumeration of AI states, AiPatrol, AiAttack, AiChase and AiEscape, valued
 * zero through three by default.
 */
namespace SuicideBomber
{
    using GarageGames.Torque.Core;
    using GarageGames.Torque.Sim;
    using GarageGames.Torque.SceneGraph;
    using GarageGames.Torque.T2D;
    using GarageGames.Torque.Util;
    using GarageGames.Torque.MathUtil;
    using Microsoft.Xna.Framework.Audio;

    using Microsoft.Xna.Framework;

    public enum AiState
    {
        AiPatrol,
        AiAttack,
        AiChase,
        AiEscape
    }
}
