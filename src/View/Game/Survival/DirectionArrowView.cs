/*
 * 3D arrow in the game UI that turns toward a cardinal direction derived from the player's chunk
 * position within a repeating 50-chunk grid. UpdateTarget picks that direction, and a per-frame
 * update handler sets the arrow's rotation while the view is shown. SetPlayerTransform must be
 * called before UpdateTarget, SetRotation or any shown frame, since all of them read the head
 * transform. Before SetRotation, the arrow's yaw comes from the target direction and the head's
 * yaw; after it, the arrow turns by the opposite of each frame's change in player yaw.
 */
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Localization;
using Planet.Tools.Map;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Game.Survival
{
    public class DirectionArrowView : View, IDirectionArrowView
    {
        private const int TemplateHalfSize = 25;
        private const int TemplateSize = 50;
        [Specify("DirectionArrow")] private UnityEngine.Transform _arrowTransform;
        private readonly IUnityEventService _eventService;
        private ITransform _head;

        private CardinalDirections _targetDirection;
        private UnityEngine.Quaternion? _lastPlayerRotation;

        public DirectionArrowView([Resource("Prefabs/View/Game/HUD/DirectionArrow", ScenePath = "UI Root/Game")]
        TestableGameObject obj, IUnityEventService eventService, ILocalizationService localizationService) : base(obj, localizationService)
        {
            // Places the arrow 80 units up and 280 units forward in local space.
            _arrowTransform.localPosition = new UnityEngine.Vector3(0, 80, 280);
            _eventService = eventService;
            _eventService.Update += EventServiceOnUpdate;
        }

        public void SetPlayerTransform(ITransform head)
        {
            _head = head;
        }

        public void SetRotation(UnityEngine.Vector3 initialRotate)
        {
            _arrowTransform.rotation = UnityEngine.Quaternion.Euler(initialRotate);
            // Once this is set, the per-frame update switches from target-based to incremental
            // rotation for the rest of the view's life.
            _lastPlayerRotation = _head.Rotation;
        }

        public void UpdateTarget()
        {
            Vector2i chunkPos = Chunk.ToChunkPosition(Vector3i.Unity2MapPosition(_head.Position));
            _targetDirection = CalculateArrowTarget(chunkPos);
        }

        public override System.Collections.Generic.IList<IReleasable> Release()
        {
            _eventService.Update -= EventServiceOnUpdate;
            Obj.Destroy();

            return base.Release();
        }

        public void EventServiceOnUpdate()
        {
            if (!IsShown) return;
            float zRotation;
            if (_lastPlayerRotation != null)
            {
                // eulerAngles lie in 0..360, so a turn from 350 to 10 gives a delta of -340. An
                // arrow yaw of 30 then becomes 370, which is the same heading as subtracting 20.
                var playerRotationDelta = _head.Rotation.eulerAngles - _lastPlayerRotation.Value.eulerAngles;
                zRotation = _arrowTransform.eulerAngles.y - playerRotationDelta.y;
                _lastPlayerRotation = _head.Rotation;   
            }
            else
            {
                // Yaw is 90 minus the head's yaw plus the direction offset, for example target
                // North with head yaw 30 gives 60.
                zRotation = 90 - _head.Rotation.eulerAngles.y + GetRotationByCardinalDirection(_targetDirection);   
            }
            
            _arrowTransform.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(90, zRotation, 0));
        }

        private CardinalDirections CalculateArrowTarget(Vector2i chunkPosition)
        {
            // C# % keeps the sign, so each coordinate ends up in (-50, 50). Values beyond ±25 are
            // then shifted by 50 into [-25, 25]: chunk X 37 becomes -13, and -40 becomes 10.
            var localPos = new Vector2i(chunkPosition.X % TemplateSize, chunkPosition.Z % TemplateSize);
            localPos = new Vector2i(
                UnityEngine.MathU.Abs(localPos.X) > TemplateHalfSize
                    ? (localPos.X > 0) ? localPos.X - TemplateSize : localPos.X + TemplateSize
                    : localPos.X,
                UnityEngine.MathU.Abs(localPos.Z) > TemplateHalfSize
                    ? (localPos.Z > 0) ? localPos.Z - TemplateSize : localPos.Z + TemplateSize
                    : localPos.Z);
            // The larger axis wins: with |X| > |Z|, positive X gives West and negative X gives
            // East. Otherwise positive Z gives North, the tie X = -Z with X > 0, such as (5,-5),
            // gives West, and everything else, including (0,0), gives South.
            return (UnityEngine.MathU.Abs(localPos.X) > UnityEngine.MathU.Abs(localPos.Z))
                ? (localPos.X > 0) ? CardinalDirections.West : CardinalDirections.East
                : (localPos.Z > 0) ? CardinalDirections.North : (localPos.X > localPos.Z && (localPos.X + localPos.Z) == 0) ? CardinalDirections.West : CardinalDirections.South;
        }

        private float GetRotationByCardinalDirection(CardinalDirections direction)
        {
            switch (direction)
            {
                case CardinalDirections.North: return 0;
                case CardinalDirections.South: return 180;
                case CardinalDirections.West: return -90;
                case CardinalDirections.East: return 90;
                // Unlisted directions get no offset.
                default: return 0;
            }
        }
    }
}
