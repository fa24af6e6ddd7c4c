/*
 * Contract for a view of an entity on the map. It is set up from protocol position and entity
 * messages, then moved, recoloured, damaged or shadow-toggled on request. It reports back through
 * two events, one carrying the view and a Tools.Map.Vector3i, the other the view alone.
 */
using System;
using Planet.Model.Entity;
using protocol;
using UnityEngine;

namespace Planet.View.Entity
{
    public interface IMapEntityView : IEntityView
    {
        event Action<IMapEntityView, Tools.Map.Vector3i> PositionChanged;

        event Action<IEntityView> MovementCompleted;

        bool IsInitialized { get; }

        bool IsMoving { get; }

        bool IsDestroyed { get; }

        IMapEntity MapEntity { get; }

        void CheckVisibility();

        void Initialize(long id, pMapPosition mapPosition, pMapEntity mapEntity);

        /// <summary>
        /// isInstant is false unless the caller passes it, because C# takes default argument values
        /// from the interface member the call binds to.
        /// </summary>
        void MoveTo(Vector3 mpPosition, Vector3 mpRotation, bool isInstant = false);

        void ResetMovement();

        void SetColor(Color color);

        void UpdateEntityInfo(long id, pMapEntity mapEntity);

        void VisualizeDamage(Color color);

        void SetFogConditionForShadow(bool state);

        void SetOptionsConditionForShadow(bool state);

        void CheckPositionChange();
    }
}
