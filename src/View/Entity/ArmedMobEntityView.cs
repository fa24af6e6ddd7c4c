/*
 * Drives the visible hand item and attack animations of a mob that can hold an item. Inventory
 * updates store the current item id and metadata, and ShowWeapon turns them into a mesh on the
 * tool object, then tints it with the mob color. The mesh is either a prebuilt tool mesh with an
 * atlas texture region or a block mesh built from the item description. For mobs that can shoot,
 * server animation states start and stop bow aiming, and each update swaps the bow mesh through
 * draw stages as the aiming animation plays. Enabled and EnableRenderer switch equipment, shaders
 * and the shadow between shown and hidden.
 */
using System.Collections.Generic;
using Planet.Service.Tools;
using Planet.Model.Entity;
using Planet.View.Entity;
using Planet.Tools;
using protocol;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Vector3 = UnityEngine.Vector3;
using Planet.Model.Map.Item;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Audio;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Options;

namespace Planet.View.Entity
{
    /// <summary>
    /// Abstract class for armed mobs.
    /// </summary>
    public abstract class ArmedMobEntityView : MobEntityView, IArmedMobEntityView
    {
        #region Constants
        /// <summary>
        /// Name of the bow animation state: played directly on attack with a bow, and checked on
        /// the attack layer to pick the draw stage.
        /// </summary>
        private const string AimingAnimName = "Shoot";
        private const string SecondAnimLayerName = "Attack";
        /// <summary>
        /// Item id compared with the current hand item to decide whether the mob holds a bow.
        /// </summary>
        private const int BowItemId = 261;
 
        #endregion

        #region Inject
        /// <summary>
        /// Injected from the object at the given prefab path; the same path serves several
        /// component types below.
        /// </summary>
        [Specify("Model")]
        private AnimationEventHandler _animationEventHandler;

        [Specify("Model")]
        private Animator _animator;

        [Specify("SFX/FireParticle")]
        private GameObject _burningParticle;


        [Specify("SFX/ExplosionParticle")]
        private ParticleSystem _explosionParticle;

        [Specify("SFX/BlobShadowProjector")]
        private GameObject _blobShadowProjector;

        [Specify("Model")]
        private GameObject _modelContainerGO;

        [Specify("Model/mob")]
        private SkinnedMeshRenderer _modelRenderer;

        [Specify] 
        private Transform _modelTransform;

        [Specify("SFX/StatusEffect")]
        private ParticleSystem _statusEffect;

        [Specify("Model/mob")]
        private VisibilityChecker _visibilityChecker;
        #endregion

        #region Properties

        [Specify("Model/mob")] 
        private GameObject _mobGO;

        [Specify("SFX/BlobShadowProjector")]
        private Projector _shadowProjector;

        /// <summary>
        /// Filter, object and renderer of the hand item, supplied by each concrete mob view;
        /// ShowWeapon and the aiming code write the displayed mesh into ToolFilter.
        /// </summary>
        protected abstract MeshFilter ToolFilter { get; }

        protected abstract GameObject ToolGameObject { get; }

        protected abstract MeshRenderer ToolRenderer { get; }

        /// <summary>
        /// Current equipped bow type.
        /// </summary>
        private ToolType _currentBowType;

        /// <summary>
        /// Current equipped item id.
        /// </summary>
        private int _currentItemId;

        /// <summary>
        /// Current equipped item metadata.
        /// </summary>
        private short _currentItemMetaData = 0;

        #endregion

        #region Fields

        /// <summary>
        /// Kept for subclasses: sound clips, item mesh building, item lookup by id, and user
        /// options such as sound volume.
        /// </summary>
        protected readonly IAudio Audio;
        protected readonly IItemBuilder ItemBuilder;
        protected readonly IItemSet ItemSet;
        protected readonly IOptions Options;

        /// <summary>
        /// Animator parameter and state hashes, computed once so later calls avoid string lookups.
        /// </summary>
        private readonly int _isAiming = Animator.StringToHash("IsAiming");
        private readonly int _swordAttackAnim = Animator.StringToHash("SwordAttack");
        /// <summary>
        /// Maps a ToolType to a prebuilt mesh; used for listed tools and for each bow draw stage.
        /// </summary>
        private readonly IToolModelFactory _toolModelFactory;

        private AudioSource _audioSource;

        private Color? _itemLightColor;

        /// <summary>
        /// Looked up by name on first access and cached afterwards.
        /// </summary>
        private Shader _invisibilityShader;
        protected virtual Shader InvisibilityShader
        {
            get
            {
                return _invisibilityShader ?? (_invisibilityShader = Shader.Find("Custom/Invisibility"));
            }
        }
        #endregion
        #region Constructors

        protected ArmedMobEntityView(TestableGameObject obj, IMobEntity modelEntity, IToolsService toolsService, 
            IUnityEventService eventService, IItemSet itemSet, IAtlasResources atlasResources, 
            IToolModelFactory toolModelFactory, IItemBuilder itemBuilder, IAudio audio, IOptions options)
            : base(obj, modelEntity, eventService, toolsService, atlasResources)
        {
            Audio = audio;
            Options = options;
            ItemSet = itemSet;
            _toolModelFactory = toolModelFactory;
            ItemBuilder = itemBuilder;
        }

        #endregion

        #region Properties
        protected override AnimationEventHandler AnimationEventHandler
        {
            get { return _animationEventHandler; }
        }

        protected override Animator Animator
        {
            get { return _animator; }
        }

        /// <summary>
        /// Reference to audio source.
        /// </summary>
        protected virtual AudioSource AudioSource
        {
            get
            {
                // Adds an AudioSource to the mob's game object the first time a sound plays; later
                // calls reuse it.
                return _audioSource ?? (_audioSource = ((Component) Obj.Transform.Transform).gameObject.AddComponent<AudioSource>());
            }
        }

        protected override GameObject BurningParticle
        {
            get { return _burningParticle; }
        }

        protected override ParticleSystem ExplosionParticle
        {
            get { return _explosionParticle; }
        }

        protected override GameObject BlobShadowProjector
        {
            get { return _blobShadowProjector; }
        }

        /// <summary>
        /// Scale given to prebuilt tool meshes in ShowWeapon; subclasses override it to fit their
        /// model size.
        /// </summary>
        protected virtual Vector3 GetWeaponScaleCorrection
        {
            get { return Vector3.one; }
        }

        protected bool HasItemInHand
        {
            get
            {
                // UpdateInventory stores zero for an empty hand, so any positive id counts as
                // holding an item.
                return _currentItemId > 0;
            }
        }

        /// <summary>
        /// Is mob able to shoot with a bow?
        /// </summary>
        protected virtual bool IsAbleToShoot
        {
            // False by default, which makes UpdateEntityInfo ignore bow states and keeps the
            // update loop from swapping bow meshes; shooting mobs override it.
            get { return false; }
        }

        protected bool IsBowInHand
        {
            get
            {
                return _currentItemId == BowItemId;
            }
        }

        protected override GameObject ModelContainerGO
        {
            get { return _modelContainerGO; }
        }

        protected override Transform ModelTransform
        {
            get { return _modelTransform; }
        }

        public override SkinnedMeshRenderer ModelRenderer
        {
            get { return _modelRenderer; }
        }

        protected override ParticleSystem StatusEffect
        {
            get { return _statusEffect; }
        }

        protected override VisibilityChecker VisibilityChecker
        {
            get { return _visibilityChecker; }
        }

        protected override Projector ShadowProjector
        {
            get { return _shadowProjector; }
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                // Hiding the mob hides both weapon and armor; showing it rebuilds them from the
                // stored inventory.
                base.Enabled = value;
                if (!value)
                {
                    DisableEquipment(true, true);
                }
                else
                {
                    EnableEquipment();
                }
            }
        }

        #endregion

        #region Methods

        public override void SetColor(Color color)
        {
            base.SetColor(color);
            // Re-tints the held item so it follows the new mob color.
            InitItemLight();
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // Non-shooting mobs skip bow handling; animation values other than the two below leave
            // aiming unchanged.
            if (!IsAbleToShoot)
            {
                return;
            }

            // MOB_ANIM_BOW starts drawing the bow, and MOB_ANIM_STAND releases it, which plays the
            // shot sound.
            switch (mapEntity.mob_animation)
            {
                case pMobAnimation.MOB_ANIM_BOW:
                    StartAimingAnimation();
                    break;
                case pMobAnimation.MOB_ANIM_STAND:
                    StopAimingAnimation();
                    break;
            }
        }

        public override void AttackAnimation()
        {
            if (!Animator.isActiveAndEnabled)
            {
                return;
            }

            // Precedence: a bow plays the aiming state, any other held item plays the sword swing,
            // and an empty hand plays the base attack.
            if (IsBowInHand)
            {
                Animator.Play(AimingAnimName);
            }
            else if (HasItemInHand)
            {
                Animator.Play(_swordAttackAnim);
            }
            else
            {
                Animator.Play(Attack);
            }
        }

        public virtual void StopAimingAnimation()
        {
            // Acts only while a bow is held and the aiming flag is set, so a stand update without
            // a preceding draw plays no shot sound.
            if (!IsBowInHand || !Animator.isInitialized || !Animator.GetBool(_isAiming))
            {
                return;
            }

            // Restores the resting bow mesh before the aiming flag is cleared.
            _currentBowType = ToolType.Bow;
            ToolFilter.mesh = _toolModelFactory[_currentBowType];
            Animator.SetBool(_isAiming, false);

            // Releasing the draw counts as the shot, so the bow shot clip plays here at the user's
            // sound volume.
            AudioSource.PlayOneShot(Audio.BowShot, Options.SoundVolume);
        }


        public override void UnityEventServiceOnUpdate()
        {
            // Runs only while a shooting mob that is alive and enabled is aiming with a bow.
            if (IsBowInHand && IsAbleToShoot && Enabled && !Mob.Dead && Animator.isInitialized && Animator.GetBool(_isAiming))
            {
                // GET CURRENT LAYER INDEX BECAUS IT IS USING ANIMATION LAYERS
                var layerIndex = Animator.GetLayerIndex(SecondAnimLayerName);
                var stateInfo = Animator.GetCurrentAnimatorStateInfo(layerIndex);

                if (stateInfo.IsName(AimingAnimName))
                {
                    var normalizedTime = stateInfo.normalizedTime;
                    // Draw stage from the aiming state's normalized time: below 0.15 keeps the
                    // BowStepOne set by StartAimingAnimation, 0.15 up to 0.3 gives BowStepTwo, and
                    // 0.3 or more gives BowStepThree; for example, 0.2 selects BowStepTwo.
                    if (normalizedTime >= 0.3f)
                    {
                        _currentBowType = ToolType.BowStepThree;
                    }
                    else if (normalizedTime >= 0.15f)
                    {
                        _currentBowType = ToolType.BowStepTwo;
                    }

                    // The mesh is reassigned every frame while the aiming state plays, even when
                    // the stage has not changed.
                    ToolFilter.mesh = _toolModelFactory[_currentBowType];
                }
            }

            // The base update runs after the bow handling in every case.
            base.UnityEventServiceOnUpdate();
        }

        protected override void UpdateInventory(List<pItemStack> items)
        {
            // Slot 0 holds the hand item; a missing item or type 0 empties the hand.
            if (items[0].item != null && items[0].item.type != 0)
            {
                _currentItemId = items[0].item.type;
                // Metadata is narrowed to short before it reaches the item mesh builder.
                _currentItemMetaData = (short)items[0].item.metadata;
            }
            else
            {
                _currentItemId = 0;
                _currentItemMetaData = 0;
                // Only the weapon is hidden here; armor is left as it is.
                DisableEquipment(true, false);
            }

            // While enabled, equipment is rebuilt at once; a disabled view shows the stored item
            // when Enabled is next set to true.
            if (Enabled)
            {
                EnableEquipment();
            }
        }

        protected override void EnableRenderer(bool state)
        {
        	// Hiding swaps both stored shaders to the invisibility shader; showing leaves them as
        	// they currently are.
        	OutlineShader = state ? OutlineShader : InvisibilityShader;
        	DefaultShader = state ? DefaultShader : InvisibilityShader;

        	if(!state)
        	{
        		ModelRenderer.material.shader = InvisibilityShader;
        	}

            // The blob shadow follows the renderer state.
            ShadowProjector.enabled = state;
        }

        /// <summary>
        /// Cleanup visible weapon.
        /// </summary>
        protected virtual void DisableEquipment(bool weapon = true, bool armor = true)
        {
            // The armor flag is not used at this level; ArmoredMobEntityView reads it.
            if (weapon)
            {
                ToolGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Apply visual changes for holding a weapon.
        /// </summary>
        protected virtual void EnableEquipment()
        {
            ShowWeapon();
        }

        /// <summary>
        /// Tints every material of the held item with the mob's current Color; does nothing with an
        /// empty hand.
        /// </summary>
        protected virtual void InitItemLight()
        {
            if (!HasItemInHand)
            {
                return;
            }

            var materials = ToolRenderer.materials;
            for (var i = 0; i < materials.Length; i++)
            {
                materials[i].color = Color;
            }
            
        }

        /// <summary>
        /// Paints visible weapon.
        /// </summary>
        private void ShowWeapon()
        {
            // Starts from a hidden weapon, so an empty hand or an unknown id leaves nothing shown.
            DisableEquipment(true, false);

            if (_currentItemId <= 0)
            {
                return;
            }

            var itemDescription = ItemSet[_currentItemId];
            if (itemDescription == null)
            {
                // An id missing from the item set is logged, and the weapon stays hidden.
                SLogger.LogError(SLogger.LogComponents.Blocks,
                    string.Format("[ArmedMobEntityView.ShowWeapon]Item with id: {0} not found in ItemSet!!!", _currentItemId));
                return;
            }

            ToolGameObject.SetActive(true);

            // Ids listed in ToolCollection.Types use a prebuilt tool mesh; every other id is drawn
            // as a block mesh built from its item description.
            if (ToolCollection.Types.ContainsKey(_currentItemId))
            {
                // The atlas sub-rectangle becomes the texture offset and scale, so the shared
                // atlas material shows only this item's region.
                var rect = AtlasResources.GetToolArmorTextureRect(itemDescription.TextureName);
                ToolFilter.mesh = _toolModelFactory[ToolCollection.Types[_currentItemId]];
                ToolRenderer.material = AtlasResources.ToolArmorAtlas.Material;
                ToolRenderer.material.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
                ToolRenderer.material.mainTextureScale = new Vector2(rect.width, rect.height);

                // Resets the transform; only the scale can vary per subclass.
                ToolGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                ToolGameObject.transform.localPosition = Vector3.zero;
                ToolGameObject.transform.localScale = GetWeaponScaleCorrection;
            }
            else
            {
                // Builds a fresh mesh each time the weapon is shown, using the stored metadata.
                var meshData = itemDescription.BuildTool(ItemBuilder, _currentItemMetaData);
                var mesh = new Mesh();
                meshData.ToMesh(mesh, ToolRenderer);

                ToolFilter.mesh = mesh;

                // Non-flat blocks are turned -15 degrees about y, left at the origin and scaled to
                // 0.2; flat items are turned (0, -90, -45), moved 0.1 along z and scaled to 0.4.
                ToolGameObject.transform.localRotation = itemDescription.BlockType != BlockType.Flat ? Quaternion.Euler(0, -15, 0) : Quaternion.Euler(0, -90, -45);
                ToolGameObject.transform.localPosition = itemDescription.BlockType != BlockType.Flat ? Vector3.zero : new Vector3(0, 0, 0.1f);
                ToolGameObject.transform.localScale = itemDescription.BlockType != BlockType.Flat ? Vector3.one* (1f / 5f) : Vector3.one * 0.4f;
            }

            InitItemLight();
        }

        protected virtual void StartAimingAnimation()
        {
            // Returns when already aiming, so the pulling sound and the draw stage reset happen
            // once per draw.
            if (!Animator.isInitialized || Animator.GetBool(_isAiming))
            {
                return;
            }

            AudioSource.PlayOneShot(Audio.PullingBow, Options.SoundVolume);
            Animator.SetBool(_isAiming, true);
            // First draw stage; the update loop advances it as the animation plays.
            _currentBowType = ToolType.BowStepOne;
            ToolFilter.mesh = _toolModelFactory[_currentBowType];
        }

        #endregion
    }
}
