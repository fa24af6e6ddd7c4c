/*
 * Drives the third-person player model: the held tool or item mesh, which armor pieces show and
 * how they are tinted, Animator states for walking, digging, eating, attacking and drawing a bow,
 * and particle effects. SetPlayerBody must come before Init, because Init logs an error and
 * returns when no body is set. Init wires the body's animation events back into this class, and
 * Release unhooks them. A bow shot flows from BowAnimation through the two bow-step events, which
 * swap the bow mesh and mark full charge, to TryToLaunchArrow, which raises ShootWithBow with a
 * strength. Most Animator calls return early while the Animator is not initialized.
 */
using System;
using System.Collections.Generic;
using Planet.Controller.Environment;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.View.Game.Toolbox.ArmorWindow.Components;
using UnityEngine;
using Planet.Tools.Map;
using Rect = UnityEngine.Rect;
using UnityRandom = UnityEngine.Random;
using UnityMathf = UnityEngine.Mathf;
using Coords = Planet.Tools.Map.Vector3i;
using UnityVector3 = UnityEngine.Vector3;
using UnityColor32 = UnityEngine.Color32;
using UnityColor = UnityEngine.Color;
using UnityQuaternion = UnityEngine.Quaternion;
using Uniject.Interface;

namespace Planet.View.Entity
{
	public class TpAnimationView : IAnimationView, IReleasable
	{
		private const int HandLayer = 1;

		private const int EatingParticles = 10;

		private readonly IAtlasResources _atlasResources;

		private readonly IItemBuilder _itemBuilder;

		private readonly IItemSet _itemSet;

		private readonly IPlayer _player;

		private readonly IToolModelFactory _toolModelFactory;

		private Mesh _itemMesh;

		private IEnvironmentController _environmentController;

		private IPlayerBody _playerBody;

		private bool _isBowFullyCharged;

		/// <summary>
		/// Recorded whenever a head item is put on through PutOnItemHead.
		/// </summary>
		private ItemStack _lastItemHead;

		/// <summary>
		/// Animator parameter and state names hashed once, so later Animator calls pass integers.
		/// </summary>
		private readonly int _movementSpeedMultiplier = Animator.StringToHash("MovementSpeed");

		private readonly int _attackAnimationStr = Animator.StringToHash("Attack");

		private readonly int _swordAttackAnimationStr = Animator.StringToHash("SwordAttack");

		private readonly int _aimingParam = Animator.StringToHash("IsAiming");

		private readonly int _digAnimationStr = Animator.StringToHash("Dig");

		private readonly int _digLoopParam = Animator.StringToHash("IsDigging");

		private readonly int _eatAnimationStr = Animator.StringToHash("Eating");

		private readonly int _eatLoopParam = Animator.StringToHash("IsEating");

		private readonly int _moveParam = Animator.StringToHash("IsMoving");

		public Transform ToolEndPoint
		{
			get
			{
				return this._playerBody.ToolEndPoint;
			}
		}

		public event Action AnimationHitTargetBlock;

		public event Action<float> ShootWithBow;

		public bool Invisibility { get; set; }

		public bool IsPlayingBowAnimation { get; private set; }

		public ItemStack ItemStack { get; private set; }

		public PlayerViewMode PlayerMode { get; protected set; }

		public bool Enabled
		{
			get
			{
				return this._playerBody.Enabled;
			}
			set
			{
				// Showing or hiding goes through SetVisionMode, which also restores the held item
				// and the dig loop.
				this.SetVisionMode(value);
			}
		}

		public TpAnimationView(IAtlasResources atlasResources, IItemBuilder itemBuilder, IItemSet itemSet, IToolModelFactory toolModelFactory, IPlayer player)
		{
			this.PlayerMode = PlayerViewMode.ThirdPersonMode;
			this._player = player;
			this._atlasResources = atlasResources;
			this._itemBuilder = itemBuilder;
			this._itemSet = itemSet;
			this._toolModelFactory = toolModelFactory;
		}

		private void OnHitTargetBlock()
		{
			Action animationHitTargetBlock = this.AnimationHitTargetBlock;
			if (animationHitTargetBlock != null)
			{
				animationHitTargetBlock();
			}
		}

		/// <summary>
		/// Updates the models of one armor slot from its stack; renderersEnabled is what the slot's
		/// models show when a real armor item is worn.
		/// </summary>
		private void ChangeArmor(int slot, ItemStack armor, bool renderersEnabled)
		{
			Rect rect = Rect.zero;
			bool flag = renderersEnabled;
			// The tint is white when there is no stack or its RGB is 0; otherwise it is the
			// stack's packed color.
			UnityColor32 unityColor = (armor == null || armor.RGB == 0) ? ((UnityColor32)UnityColor.white) : BlockColors.ExtractColor(armor.RGB);
			// Empty stacks, id 0 and ids that are not ItemArmor leave this null and take the
			// non-armor branch.
			ItemArmor itemArmor = (armor != null && armor.Item.Id != 0) ? (this._itemSet[(int)armor.Item.Id] as ItemArmor) : null;
			ArmorType armorType;
			if (itemArmor == null)
			{
				// The slot index doubles as the armor type, so the array order passed to the
				// public ChangeArmor must follow the ArmorType values.
				armorType = (ArmorType)slot;
				// Items with ids 86 or 397 are worn as a head item instead of armor.
				if (armor != null && (armor.Item.Id == 86 || armor.Item.Id == 397))
				{
					this.PutOnItemHead(flag, armor);
				}
				else if (armorType == ArmorType.Helmet)
				{
					this.PutOnItemHead(false, this._lastItemHead);
				}
				// Non-armor stacks never show the slot's armor models.
				flag = false;
			}
			else
			{
				armorType = itemArmor.Type;
				rect = this._atlasResources.GetToolArmorTextureRect(itemArmor.Material.Type.ToString());
				// A real helmet clears any head item.
				if (armorType == ArmorType.Helmet)
				{
					this.PutOnItemHead(false, this._lastItemHead);
				}
			}
			// Every model of the slot gets the visibility, the atlas rect (zero when no armor is
			// worn) and the tint.
			ArmorModel[] array = this._playerBody.ArmorModels[armorType];
			for (int i = 0; i < array.Length; i++)
			{
				array[i].Obj.SetActive(flag);
				array[i].SetMaterial(rect);
				array[i].CurrentColor = (UnityColor)unityColor;
				array[i].SetColor((UnityColor)unityColor);
			}
		}

		/// <summary>
		/// A null stack hides the tool object; a ToolType of None shows the item's own mesh, and
		/// any other value shows a tool model.
		/// </summary>
		public void SetItem(ItemStack itemStack, ToolType toolType)
		{
			this.ItemStack = itemStack;
			if (this.ItemStack != null)
			{
				if (toolType != ToolType.None)
				{
					this.ShowTool(toolType);
				}
				else
				{
					this.ShowItem();
				}
			}
			else
			{
				this._playerBody.ToolGameObject.SetActive(false);
			}
		}

		protected void ShowItem()
		{
			Item item = this.ItemStack.Item;
			if (item == null)
			{
				throw new Exception("[TPAnimation.ShowItem]Item with id: " + this.ItemStack.Item.BlockId + " not found in ItemSet!!!");
			}
			// The mesh depends on the stack's damage value and color, so the same item can look
			// different.
			IMeshData meshData = item.BuildTool(this._itemBuilder, this.ItemStack.ItemDamage, this.ItemStack.RGB);
			if (this._itemMesh != null)
			{
				UnityEngine.Object.Destroy(this._itemMesh);
			}
			Mesh mesh = new Mesh();
			// A new Mesh is created on every call; the one built before is destroyed.
			this._itemMesh = mesh;
			meshData.ToMesh(mesh, this._playerBody.ToolRenderer);
			this._playerBody.ToolFilter.sharedMesh = mesh;
			this._playerBody.ToolGameObject.SetActive(true);
			// Flat items are turned and pushed forward and drawn at 0.4 scale; others are drawn at
			// 0.2 with a slight turn.
			this._playerBody.ToolGameObject.transform.localRotation = ((item.BlockType == BlockType.Flat) ? UnityQuaternion.Euler(0f, -90f, -45f) : UnityQuaternion.Euler(0f, -15f, 0f));
			this._playerBody.ToolGameObject.transform.localPosition = ((item.BlockType == BlockType.Flat) ? new UnityVector3(0f, 0f, 0.1f) : UnityVector3.zero);
			this._playerBody.ToolGameObject.transform.localScale = ((item.BlockType == BlockType.Flat) ? (UnityVector3.one * 0.4f) : (UnityVector3.one * 0.2f));
		}

		protected void ShowTool(ToolType toolType)
		{
			// Throws when the item is not an ItemTool in the item set.
			ItemTool itemTool = this._itemSet[(int)this.ItemStack.Item.Id] as ItemTool;
			if (itemTool == null)
			{
				throw new Exception("[TPAnimation.ShowTool]Item with id: " + this.ItemStack.Item.Id + " not found in ItemSet!!!");
			}
			this._playerBody.ToolGameObject.SetActive(true);
			Rect toolArmorTextureRect = this._atlasResources.GetToolArmorTextureRect(itemTool.TextureName);
			this._playerBody.ToolFilter.mesh = this._toolModelFactory[toolType];
			// Cuts the renderer to a single material slot before the atlas material is assigned.
			if (this._playerBody.ToolRenderer.materials.Length > 1)
			{
				this._playerBody.ToolRenderer.materials = new Material[1];
			}
			this._playerBody.ToolRenderer.material = this._atlasResources.ToolArmorAtlas.Material;
			// The offset and scale select the tool's region of the shared tool and armor atlas.
			this._playerBody.ToolRenderer.material.mainTextureOffset = new Vector2(toolArmorTextureRect.xMin, toolArmorTextureRect.yMin);
			this._playerBody.ToolRenderer.material.mainTextureScale = new Vector2(toolArmorTextureRect.width, toolArmorTextureRect.height);
			// Clears the flat-item rotation, offset and scale that ShowItem may have left.
			this._playerBody.ToolGameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
			this._playerBody.ToolGameObject.transform.localPosition = Vector3.zero;
			this._playerBody.ToolGameObject.transform.localScale = Vector3.one;
		}

		private void PutOnItemHead(bool isPutOn, ItemStack armor)
		{
			// Removing ignores the stack passed in.
			if (!isPutOn)
			{
				this._playerBody.PutOnItemHead(false, null);
				return;
			}
			Item item = this._itemSet[(int)armor.Item.Id];
			IMeshData meshData = item.BuildTool(this._itemBuilder, armor.ItemDamage, armor.RGB);
			this._playerBody.PutOnItemHead(true, meshData);
			this._lastItemHead = armor;
		}

		public void PlayBubblesParticle()
		{
			this._playerBody.BubblesParticle.Play();
		}

		public void PlayStatusEffectWithColor(Color color)
		{
			// Deactivates the effect before recoloring and reactivating it.
			this.StopStatusEffect();
			ParticleSystem.MainModule main = this._playerBody.StatusEffect.main;
			main.startColor = color;
			this._playerBody.StatusEffect.gameObject.SetActive(true);
		}

		public void BowAnimation()
		{
			// Repeated calls while drawing are ignored, so the charge is not reset mid-draw.
			if (this.IsPlayingBowAnimation)
			{
				return;
			}
			this.IsPlayingBowAnimation = true;
			this._player.IsBowPulling = true;
			this._playerBody.Animator.SetBool(this._aimingParam, true);
			this._playerBody.ToolFilter.mesh = this._toolModelFactory[ToolType.BowStepOne];
			// Full charge is set only by the second bow-step event.
			this._isBowFullyCharged = false;
		}

		private void OnAnimationBowStepOne()
		{
			// A step event arriving after StopBowAnimation leaves the mesh alone.
			if (!this.IsPlayingBowAnimation)
			{
				return;
			}
			this._playerBody.ToolFilter.sharedMesh = this._toolModelFactory[ToolType.BowStepTwo];
		}

		private void OnAnimationBowStepTwo()
		{
			if (!this.IsPlayingBowAnimation)
			{
				return;
			}
			this._playerBody.ToolFilter.sharedMesh = this._toolModelFactory[ToolType.BowStepThree];
			this._isBowFullyCharged = true;
		}

		public void HideParticles()
		{
			// A zero texture scale hides the status texture; ShowParticles sets it back to one.
			this._playerBody.StatusRenderer.material.mainTextureScale = Vector2.zero;
		}

		public void ShowParticles()
		{
			this._playerBody.StatusRenderer.material.mainTextureScale = Vector2.one;
		}

		public void SetBurningParticle(bool isburning)
		{
			this._playerBody.BurningParticle.SetActive(isburning);
		}

		public void BuildAnimation(bool once)
		{
			// Building reuses the dig animation.
			this.DigAnimation(once);
		}

		public void ChangeArmor(ItemStack[] armors)
		{
			// Each index is an armor slot; a null entry hides that slot.
			for (int i = 0; i < armors.Length; i++)
			{
				if (armors[i] != null)
				{
					this.ChangeArmor(i, armors[i], true);
				}
				else
				{
					this.ChangeArmor(i, null, false);
				}
			}
		}

		public void ChangeLightLevel(Color lightColor)
		{
			// Does nothing before Init has stored the environment controller.
			if (this._environmentController == null)
			{
				return;
			}
			this._playerBody.BodyRenderer.material.color = lightColor;
			this._playerBody.ToolRenderer.material.color = lightColor;
			// The color is applied to every material slot of the tool, then to the pumpkin head
			// and all armor.
			Material[] materials = this._playerBody.ToolRenderer.materials;
			for (int i = 0; i < materials.Length; i++)
			{
				materials[i].color = lightColor;
			}
			this._playerBody.PumpkinHead.SetColor(lightColor);
			using (Dictionary<ArmorType, ArmorModel[]>.Enumerator enumerator = this._playerBody.ArmorModels.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ArmorModel[] value = enumerator.Current.Value;
					ArmorModel[] array = value;
					for (int j = 0; j < array.Length; j++)
					{
						ArmorModel armorModel = array[j];
						armorModel.SetColor(lightColor);
					}
				}
			}
		}

		public void DigAnimation(bool once)
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			// Once plays the state on Animator layer 1; otherwise the loop flag stays set until
			// StopDigAnimation.
			if (once)
			{
				this._playerBody.Animator.Play(this._digAnimationStr, 1);
			}
			else
			{
				this._playerBody.Animator.SetBool(this._digLoopParam, true);
			}
		}

		public void AttackAnimation()
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			this._playerBody.Animator.Play(this._attackAnimationStr, 1);
		}

		public void SwordAttackAnimation()
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			this._playerBody.Animator.Play(this._swordAttackAnimationStr, 1);
		}

		public void EatAnimation()
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			// Plays the eat state once and keeps the loop flag on until StopEatAnimation.
			this._playerBody.Animator.Play(this._eatAnimationStr, 1);
			this._playerBody.Animator.SetBool(this._eatLoopParam, true);
		}

		public void OnAnimationEat()
		{
			if (this.ItemStack == null)
			{
				return;
			}
			Item item = this.ItemStack.Item;
			// Only food gives crumbs.
			if (!(item is ItemFood))
			{
				return;
			}
			Rect face = this.ItemStack.Item.GetFace(this.ItemStack.ItemDamage);
			// Tinted by the block light at the center of the player's feet.
			UnityColor32 blockLight = this._environmentController.GetBlockLight(Coords.Unity2MapPosition(new UnityVector3(this._player.BoundingBox.Center.x, this._player.BoundingBox.MinY, this._player.BoundingBox.Center.z)));
			ParticleSystem.MainModule main = this._playerBody.EatingEffect.main;
			// The food's atlas face is inset: a face at (0.25, 0.5) of size 0.0625 gives offset
			// (0.26, 0.51) and scale (0.0325, 0.0325).
			this._playerBody.EatingRenderer.material.mainTextureOffset = new Vector2(face.xMin + 0.01f, face.yMin + 0.01f);
			this._playerBody.EatingRenderer.material.mainTextureScale = new Vector2(face.width - 0.03f, face.height - 0.03f);
			main.startColor = (UnityColor)blockLight;
			this._playerBody.EatingEffect.Emit(10);
		}

		public void Init(IEnvironmentController environmentController)
		{
			if (this._playerBody == null)
			{
				SLogger.LogError("_playerBody is null!");
				return;
			}
			this._environmentController = environmentController;
			this._playerBody.BodyRenderer.material.shader = Shader.Find("Custom/Unlit Colored texture");
			this._playerBody.EatingRenderer.material.mainTexture = this._atlasResources.ItemAtlas.Material.mainTexture;
			this._playerBody.Obj.Transform.LocalPosition = Vector3.zero;
			// Animation events from the body call back into this class.
			this._playerBody.AnimationEventHandler.HitTargetBlock += this.OnHitTargetBlock;
			this._playerBody.AnimationEventHandler.Eat += this.OnAnimationEat;
			this._playerBody.AnimationEventHandler.BowStepOne += this.OnAnimationBowStepOne;
			this._playerBody.AnimationEventHandler.BowStepTwo += this.OnAnimationBowStepTwo;
			this._playerBody.EatingRenderer.material = this._atlasResources.EatingParticlesAtlas.Material;
			// The model starts hidden.
			this.SetVisionMode(false);
			this._playerBody.PumpkinMaterial = this._atlasResources.TransparentAtlas.Material;
			this._playerBody.PumpkinHead.Shader = this._playerBody.Helmet.Shader;
			// Adds the two shadow conditions that Init controls; the options condition is set by
			// SetOptionsConditionForShadow.
			this._playerBody.CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInFog;
			this._playerBody.CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInvisibilityEffect;
		}

		public void SetOptionsConditionForShadow(bool state)
		{
			if (state)
			{
				this._playerBody.CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.EnableInOptions;
			}
			else
			{
				this._playerBody.CurrentBlobShadowVisibilityConditions &= ~BlobShadowVisibilityConditions.EnableInOptions;
			}
		}

		public void SetPlayerBody(IPlayerBody playerBody)
		{
			this._playerBody = playerBody;
		}

		public void SetVisionMode(bool isVisible)
		{
			// Hiding stops here; showing also restores state that may have lapsed while hidden.
			this._playerBody.PlayerModel.SetActive(isVisible);
			if (!isVisible)
			{
				return;
			}
			// Only items that are not in the tool collection get their mesh rebuilt; tool models
			// are left as they are.
			if (this.ItemStack != null && !ToolCollection.Types.ContainsKey((int)this.ItemStack.Item.Id))
			{
				this.ShowItem();
			}
			this._playerBody.PumpkinMaterial = this._atlasResources.TransparentAtlas.Material;
			this._playerBody.PumpkinHead.Shader = this._playerBody.Helmet.Shader;
			this._playerBody.PumpkinHead.SetColor(this._playerBody.BodyRenderer.material.color);
			// Resumes the dig loop if the player is still digging.
			if (this._player.IsDigging)
			{
				this.DigAnimation(false);
			}
		}

		public void StopAllAnimations()
		{
			this.StopEatAnimation();
			this.StopDigAnimation();
			this.StopBuildAnimation();
			this.WalkAnimation(false, false);
		}

		public void StopBubblesParticle()
		{
			this._playerBody.BubblesParticle.Stop();
		}

		public void StopStatusEffect()
		{
			this._playerBody.StatusEffect.gameObject.SetActive(false);
		}

		public void TryToLaunchArrow()
		{
			// A full charge gives 1; otherwise the strength is the progress through the current
			// state on layer 1, so 0.4 of the way through the draw gives 0.4.
			float strength = this._isBowFullyCharged ? 1f : this._playerBody.Animator.GetCurrentAnimatorStateInfo(1).normalizedTime;
			this.OnShootWithBow(strength);
		}

		public void StopBowAnimation()
		{
			if (!this.IsPlayingBowAnimation)
			{
				return;
			}
			this._playerBody.Animator.SetBool(this._aimingParam, false);
			this.IsPlayingBowAnimation = false;
			this._player.IsBowPulling = false;
			if (this.ItemStack != null)
			{
				if (this.ItemStack.Item != null)
				{
					// Only the item with id 261 gets its plain bow mesh back.
					if (this.ItemStack.Item.Id == 261u)
					{
						this._playerBody.ToolFilter.sharedMesh = this._toolModelFactory[ToolType.Bow];
					}
				}
			}
		}

		private void OnShootWithBow(float strength)
		{
			Action<float> shootWithBow = this.ShootWithBow;
			if (shootWithBow != null)
			{
				shootWithBow(strength);
			}
		}

		public void StopBuildAnimation()
		{
			this.StopDigAnimation();
		}

		public void StopDigAnimation()
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			this._playerBody.Animator.SetBool(this._digLoopParam, false);
		}

		public void StopEatAnimation()
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			this._playerBody.Animator.SetBool(this._eatLoopParam, false);
		}

		public void UpdateSkin()
		{
			// Invisibility hides the body renderer and drops the matching shadow condition.
			this._playerBody.BodyRenderer.enabled = !this.Invisibility;
			if (!this.Invisibility)
			{
				this._playerBody.CurrentBlobShadowVisibilityConditions |= BlobShadowVisibilityConditions.NotInvisibilityEffect;
			}
			else
			{
				this._playerBody.CurrentBlobShadowVisibilityConditions &= ~BlobShadowVisibilityConditions.NotInvisibilityEffect;
			}
		}

		public void WalkAnimation(bool state, bool isSneaking = false)
		{
			if (!this._playerBody.Animator.isInitialized)
			{
				return;
			}
			this._playerBody.Animator.SetBool(this._moveParam, state);
			// Sneaking halves the movement speed; standing or plain walking resets it to 1.
			this._playerBody.Animator.SetFloat(this._movementSpeedMultiplier, (state && isSneaking) ? 0.5f : 1f);
		}

		public void UpdateWalkAnimDirection(bool isMoveBackward = false)
		{
			if (!this._playerBody.Animator.isInitialized || !this._playerBody.Animator.GetBool(this._moveParam))
			{
				return;
			}
			// Keeps the current magnitude and sets only the sign, so 0.5 becomes -0.5 when walking
			// backward.
			float num = MathU.Abs(this._playerBody.Animator.GetFloat(this._movementSpeedMultiplier)) * (float)(isMoveBackward ? -1 : 1);
			this._playerBody.Animator.SetFloat(this._movementSpeedMultiplier, num);
		}

		public IList<IReleasable> Release()
		{
			// Drops outside subscribers before unhooking from the body's events.
			this.AnimationHitTargetBlock = null;
			this.ShootWithBow = null;
			this._playerBody.AnimationEventHandler.HitTargetBlock -= this.OnHitTargetBlock;
			this._playerBody.AnimationEventHandler.Eat -= this.OnAnimationEat;
			this._playerBody.AnimationEventHandler.BowStepOne -= this.OnAnimationBowStepOne;
			this._playerBody.AnimationEventHandler.BowStepTwo -= this.OnAnimationBowStepTwo;
			return null;
		}
	}
}
