/*
 * Drives the death view of a player. It shows the player body, plays its death animation and moves
 * the given camera transform above the corpse. Each frame it then turns the camera toward the
 * killer or orbits it around the body. Init must be called first, since the other methods use the
 * body or the camera. The same body also gets armor, light tint and skin updates here, and Reset
 * or StopDieAnimation detaches the per-frame handler.
 */
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.Map;
using Planet.View.Game.Survival;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Entity
{
    public class PlayerDeath : IPlayerDeath
    {
        private const string DefaultShader = "Custom/Unlit Colored texture";

        private const string DeathParam = "IsDie";

        private const float MaxDistanceCameraToCorpse = 1.5f;

        private readonly Shader _defaultShader;

        private readonly Planet.Model.Entity.IPlayer _player;

        private readonly IUnityEventService _unityEventService;

        private readonly IMap _map;

        private readonly IItemSet _itemSet;

        private readonly IAtlasResources _atlasResources;

        private IPlayerBody _playerBody;

        private ITransform _camera;

        public Vector3i KillerPosition { get; set; }

        private bool _isAnimationStarted;

        public PlayerDeath(Planet.Model.Entity.IPlayer player, IUnityEventService eventService, IMap map,
            IItemSet itemSet, IAtlasResources atlasResources)
        {
            _player = player;
            _unityEventService = eventService;
            _map = map;
            _itemSet = itemSet;
            _atlasResources = atlasResources;
            _defaultShader = Shader.Find(DefaultShader);
        }

        private bool IsHeadInSolidBlock
        {
            get
            {
                // Maps the head's world position to map block coordinates. A missing block counts
                // as not solid.
                var headPosition = Vector3i.Unity2MapPosition(_playerBody.Head.gameObject.transform.position);
                var block = _map.GetBlock(headPosition.X, headPosition.Y, headPosition.Z);
                return block != null && block.IsSolid;
            }
        }

        public void Init(ITransform camera, IPlayerBody playerBody)
        {
            _camera = camera;
            _playerBody = playerBody;
        }

        public void Reset()
        {
            _unityEventService.Update -= UnityEventServiceOnDieAnimationUpdate;
            _playerBody.PlayerModel.SetActive(false);
            _isAnimationStarted = false;
        }

        public void ChangeLightLevel(Color color)
        {
            _playerBody.BodyRenderer.material.color = color;
            foreach (var armor in _playerBody.ArmorModels)
                foreach (var model in armor.Value)
                    model.SetColor(color);
        }

        public void ChangeArmor(ItemStack[] armors)
        {
            // The array index is the slot. A null stack passes id 0, which hides that slot's
            // armor.
            for (int i = 0; i < armors.Length; i++)
                if (armors[i] != null)
                    ChangeArmor(i, (int) armors[i].Item.BlockId, true);
                else
                    ChangeArmor(i, 0, false);
        }

        public void StopDieAnimation()
        {
            _isAnimationStarted = false;
            _unityEventService.Update -= UnityEventServiceOnDieAnimationUpdate;
        }

        public void StartDieAnimation(Vector3i killerPosition)
        {
            // Keeps a second call from adding the Update handler twice, which would run the camera
            // motion twice per frame.
            if (_isAnimationStarted)
                return;
            KillerPosition = killerPosition;
            _playerBody.BodyRenderer.material.shader = _defaultShader;
            _playerBody.PlayerModel.SetActive(true);
            _playerBody.Head.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _playerBody.Animator.SetTrigger(DeathParam);
            // Offset of half the body height behind the corpse, along the body's facing. With a
            // height of 1.8 and no rotation, rotatedVector is (0, 0, -0.9), so the camera sits at
            // (0, 1.5, -0.9) looking straight down.
            Vector3 rotatedVector = _playerBody.Obj.Transform.LocalRotation*Vector3.back*_player.BoundingBox.Size.y/2;
            _camera.LocalPosition = new Vector3(rotatedVector.x, MaxDistanceCameraToCorpse, rotatedVector.z);
            _camera.Rotation = Quaternion.LookRotation(Vector3.down);
            _unityEventService.Update += UnityEventServiceOnDieAnimationUpdate;
            _isAnimationStarted = true;
        }

        public void SetDeadPlayerModelSkin(Texture texture)
        {
            _playerBody.SetPlayerModelSkin(texture);
        }

        private void ChangeArmor(int slot, int armorId, bool renderersEnabled)
        {
            Rect rect = Rect.zero;
            bool isSetMat = renderersEnabled;
            // Id 0 skips the item lookup. Any item that isn't an ItemArmor is handled like an
            // empty slot.
            ItemArmor itemArmor = armorId != 0 ? _itemSet[armorId] as ItemArmor : null;
            ArmorType armorType;
            if (itemArmor == null)
            {
                // Without armor data, the slot index is cast to ArmorType, so slot order must
                // match the enum. The result must also be one of the four keys in ArmorModels, or
                // the indexer below throws a KeyNotFoundException.
                armorType = (ArmorType) slot;
                // For these two ids, the head item follows renderersEnabled in any slot. Any other
                // non-armor id in the helmet slot removes it. In every non-armor case, the slot's
                // own pieces are hidden.
                if (armorId == 86 || armorId == 397)
                {
                    PutOnHeadItem(isSetMat);
                }
                else if (armorType == ArmorType.Helmet)
                {
                    PutOnHeadItem(false);
                }
                isSetMat = false;
            }
            else
            {
                armorType = itemArmor.Type;
                if (itemArmor.Type == ArmorType.Helmet)
                {
                    PutOnHeadItem(false);
                }
                // Picks the texture rect from the atlas by the armor material's type name. The
                // rect stays Rect.zero for hidden pieces.
                rect = _atlasResources.GetToolArmorTextureRect(itemArmor.Material.Type.ToString());
            }
            // For example, a chest plate turns on ChestPlate, LArm and RArm with the same rect,
            // while an empty boots slot turns off LBoot and RBoot.
            ArmorModel[] armorModels = _playerBody.ArmorModels[armorType];
            for (int i = 0; i < armorModels.Length; ++i)
            {
                ArmorModel armorModel = armorModels[i];
                armorModel.Obj.SetActive(isSetMat);
                armorModel.SetMaterial(rect);
            }
        }

        private void PutOnHeadItem(bool isPutOn)
        {
            _playerBody.PumpkinHead.Obj.SetActive(isPutOn);
        }

        private void UnityEventServiceOnDieAnimationUpdate()
        {
            // Vector3i.Zero stands for no killer position, and in that case the camera orbits the
            // body instead.
            if (!KillerPosition.Equals(Vector3i.Zero))
            {
                var rotation = Quaternion.LookRotation(KillerPosition - _camera.Position, Vector3.up);
                // Lerp with Time.deltaTime covers only a frame-sized share of the remaining turn
                // each frame, about 1/60 at 60 fps, so the turn eases in.
                _camera.Rotation = Quaternion.Lerp(_camera.Rotation, rotation, Time.deltaTime);
            }
            else
            {
                // When the head is inside a solid block, the orbit centres on the body position
                // instead.
                var lookPosition = IsHeadInSolidBlock
                    ? _playerBody.GetPosition()
                    : _playerBody.Head.gameObject.transform.position;
                _camera.LookAt(lookPosition);
                // Turns 30 degrees per second around the vertical axis, a full circle in 12
                // seconds.
                _camera.Transform.RotateAround(lookPosition, Vector3.up, 30*Time.deltaTime);
            }
        }
    }
}
