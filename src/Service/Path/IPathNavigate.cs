/*
 * Declares navigation for an entity. Speed and door, water and sun flags are settable properties.
 * Paths are requested by coordinates or by entity, with a separate Get and TryMove method for each
 * kind of target. SetPath accepts a ready IPathEntity.
 */
using Planet.Model.Singleplayer.Entity;

namespace Planet.Service.Path
{
    public interface IPathNavigate
    {
        IPathEntity CurrentPath { get; }

        float Speed { get; set; }

        bool IsAvoidSun { get; set; }

        bool CanPassOpenWoodenDoors { get; set; }

        bool CanPassClosedWoodenDoors { get; set; }

        bool AvoidsWater { get; set; }

        bool CanSwim { get; set; }

        IPathEntity GetPathToXYZ(float x, float y, float z, bool ignore = false);

        /// <summary>
        /// Both optional flags default to false when omitted, and the bool result reports whether
        /// the move was set up.
        /// </summary>
        bool TryMoveToXYZ(float x, float y, float z, float speed, bool ignoreSunFear = false, bool ignoreOnGround = false);

        IPathEntity GetPathToEntityLiving(ISingleplayerEntity livingEntity);

        bool TryMoveToEntityLiving(ISingleplayerEntity livingEntity, float speed);

        bool SetPath(IPathEntity pathEntity, float speed, bool ignoreSunFear = false);

        void OnUpdateNavigation();

        bool NoPath();

        void ClearPathEntity();
    }
}
