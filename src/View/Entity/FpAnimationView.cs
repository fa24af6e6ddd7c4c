/*
 * Drives the first-person hand: the held item or tool mesh, its material and tint, and the dig,
 * build, eat, walk and bow clips played on the hand's Animation. Clip events from the hand come
 * back in: they advance the bow mesh through its draw stages, spawn eating particles and raise
 * AnimationHitTargetBlock, and firing the bow reports a strength through ShootWithBow. Each
 * LateUpdate, the hand's tool tip is projected onto the player entity's end point. The constructor
 * subscribes to these events and hides the hand, Init supplies the environment controller and
 * shows the hand, and Release removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using Planet.Controller;
using Planet.Controller.Environment;
using Planet.Controller.Game.Survival;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Atlas;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Item;
using Planet.Model.Map.Item.Data;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.SFX;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.Entity
{
		public class FpAnimationView : IAnimationView, IReleasable
		{
				public FpAnimationView(
						IPlayerHand playerHand,
						IHandBuilder handBuilder,
						IAtlasResources atlasResources,
						IPlayerEntity playerEntity,
						IItemBuilder itemBuilder,
						IItemSet itemSet,
						IToolModelFactory toolModelFactory,
						IPlayer player,
						IUnityEventService unityEventService,
						IGenericFactory<IPumpkinBlurController> pumpkinBlurFactory,
						IEatingSfxView eatingSfxView)
				{
						PlayerMode = PlayerViewMode.FirstPersonMode;

						_playerHand = playerHand;
						_playerEntity = playerEntity;
						_player = player;
						_atlasResources = atlasResources;
						_itemBuilder = itemBuilder;
						_pumpkinBlurFactory = pumpkinBlurFactory;
						_eatingSfxView = eatingSfxView;
						_unityEventService = unityEventService;

						// The hand has its own large scale and item offset; the model rotation set
						// here is the same one SetItem restores for an empty slot.
						_playerHand.Obj.Transform.LocalScale = new Vector3(240, 240, 240);
						_playerHand.ItemGameObjectTransform.localScale = new Vector3(0.62f, 0.62f, 0.62f);
						_playerHand.ItemGameObjectTransform.localPosition = new Vector3(1, -0.87f, 1.5f);
						_playerHand.ModelGameObject.transform.localRotation = Quaternion.Euler(0, -80, 0);

						_handBuilder = handBuilder;

						// The bare-hand mesh is built into the reused _emptyHandMesh; SetSkin
						// repeats this whenever the empty-hand skin is refreshed.
						var meshData = _handBuilder.BuildTool();
						meshData.ToMesh(_emptyHandMesh, _playerHand.ModelRenderer);

						if (_playerHand.Animation != null)
						{
								// Build runs on layer 1, so it takes precedence over clips on
								// lower layers such as walking.
								_playerHand.Animation[BuildAnimationStr].layer = 1;
						}

						ItemStack = null;

						// Each of these handlers is removed again in Release.
						_playerHand.AnimationEventHandler.HitTargetBlock += OnAnimationHitTargetBlock;
						_playerHand.AnimationEventHandler.Eat += OnAnimationEat;
						_playerHand.AnimationEventHandler.BowStepOne += OnAnimationBowStepOne;
						_playerHand.AnimationEventHandler.BowStepTwo += OnAnimationBowStepTwo;

						// Runs every LateUpdate, after animation has moved the hand for that
						// frame.
						_unityEventService.LateUpdate += TransformToolEndPoint;

						_itemSet = itemSet;
						_toolModelFactory = toolModelFactory;

						// Goes through the Enabled setter, so the hand model stays hidden until
						// Init.
						Enabled = false;
				}

				public void Init(IEnvironmentController environmentController)
				{
						_environmentController = environmentController;

						// Stops any walk clip and clears IsWalk before the hand is shown.
						WalkAnimation(false);

						// Showing the hand also restarts a looping dig if the player is already
						// digging.
						Enabled = true;

						// Clears bow state left from earlier, so a new session starts with the bow
						// undrawn.
						_isBowFullyCharged = false;
						IsPlayingBowAnimation = false;
						_player.IsBowPulling = false;
				}

				private IPumpkinBlurController PumpkinBlur
				{
						// The blur controller is created on first use only.
						get { return _pumpkinBlur ?? (_pumpkinBlur = _pumpkinBlurFactory.Create()); }
				}

				private bool PumpkinBlurIsShown
				{
						// Tests the field first, so checking the state never creates the
						// controller.
						get { return _pumpkinBlur != null && PumpkinBlur.View.IsShown; }
				}

				public void SetOptionsConditionForShadow(bool state)
				{
				}

				private void OnAnimationEat()
				{
						// Eat events for anything other than food are ignored.
						if (ItemStack == null || !(ItemStack.Item is ItemFood))
						{
								return;
						}

						var itemTextureRect = ItemStack.Item.GetFace(ItemStack.ItemDamage);
						// Light is sampled at the block under the centre of the player's feet: the
						// bounding box's centre x and z with its lowest y, converted to map
						// coordinates.
						var lightColor = _environmentController.GetBlockLight(Vector3i.Unity2MapPosition(new Vector3(
								_player.BoundingBox.Center.x,
								_player.BoundingBox.MinY,
								_player.BoundingBox.Center.z)));

						_eatingSfxView.ShowEatenParticles(
								itemTextureRect,
								lightColor);
				}

				private void OnAnimationHitTargetBlock()
				{
						if (AnimationHitTargetBlock != null)
						{
								AnimationHitTargetBlock();
						}
				}

				private void SetSkin()
				{
						var meshData = _handBuilder.BuildTool();
						meshData.ToMesh(_emptyHandMesh, _playerHand.ModelRenderer);

						_playerHand.ModelFilter.sharedMesh = _emptyHandMesh;
						// The bare hand is shown only while the view is enabled and the player is
						// not invisible.
						_playerHand.ModelGameObject.SetActive(Enabled && !Invisibility);
				}

				private void PumpkinPutOn(bool isPutOn)
				{
						if (isPutOn)
						{
								PumpkinBlur.ShowView();
						}
						else if (_pumpkinBlur != null)
						{
								PumpkinBlur.Close(false);
						}
				}

				private void TransformToolEndPoint()
				{
						// Maps the hand camera's tool tip to viewport coordinates, then back out
						// through the entity camera, so the world end point sits where the tip
						// appears on screen; for example, viewport (0.8, 0.3, 1.5) becomes the
						// point 1.5 units ahead of the entity camera at that screen spot.
						var vp = _playerHand.Camera.WorldToViewportPoint(_playerHand.ToolEndPoint.position);
						var pos = _playerEntity.Camera.ViewportToWorldPoint(vp);
						_playerEntity.ToolEndPoint.position = pos;
				}

				public void BuildAnimation(bool once)
				{
						// A single action plays once; a held one loops until StopBuildAnimation
						// switches it to Once.
						_playerHand.Animation[BuildAnimationStr].wrapMode = once ? WrapMode.Once : WrapMode.Loop;
						_playerHand.Animation.Play(BuildAnimationStr);
				}

				public void ChangeArmor(ItemStack[] armors)
				{
						// Toggles only on a mismatch between whether the blur is shown and whether
						// slot 0 holds block id 86: if the blur is hidden and that item is worn,
						// it calls PumpkinPutOn(true), and if the blur is shown and the slot is
						// empty, it calls PumpkinPutOn(false). armors must be non-null with at
						// least one element.
						if (PumpkinBlurIsShown != (armors[0] != null
								&& armors[0].Item != null
								&& armors[0].Item.BlockId == 86))
						{
								PumpkinPutOn(!PumpkinBlurIsShown);
						}
				}

				public void SetItem(ItemStack itemStack, ToolType toolType)
				{
						ItemStack = itemStack;
						_currentToolType = toolType;

						// Cleared first, so neither branch keeps showing the previous item's mesh.
						_playerHand.ModelFilter.mesh = null;

						if (ItemStack == null)
						{
								// Empty slot: the bare-hand pose and skin are restored, and tool
								// id 0 marks that nothing is held.
								_playerHand.ModelRenderer.sharedMaterial = _atlasResources.TransparentAtlas.Material;
								_playerHand.ModelGameObject.transform.localPosition = Vector3.zero;
								_playerHand.ModelGameObject.transform.localRotation = Quaternion.Euler(0, -80, 0);
								_playerHand.ModelGameObject.transform.localScale = Vector3.one;
								SetSkin();
								_currentToolId = 0;
								return;
						}

						_playerHand.ModelGameObject.SetActive(Enabled);

						_currentToolId = ItemStack.Item.Id;
						var item = ItemStack.Item;

						// Each item supplies its own hand-view offset, rotation and scale.
						_playerHand.ModelGameObject.transform.localPosition = item.HandViewItemCorrectionPosition;
						_playerHand.ModelGameObject.transform.localRotation = Quaternion.Euler(item.HandViewItemCorrectionRotate);
						_playerHand.ModelGameObject.transform.localScale = item.HandViewItemCorrectionScale;

						// ToolType.None is a plain item, whose mesh is built into the reused
						// _itemMesh from its damage value and RGB; any other type uses a prebuilt
						// tool model.
						if (_currentToolType.Equals(ToolType.None))
						{
								_playerHand.ModelRenderer.sharedMaterial = _atlasResources.TransparentAtlas.Material;

								var meshData = item.BuildTool(_itemBuilder, ItemStack.ItemDamage, itemStack.RGB);
								var mesh = _itemMesh;
								meshData.ToMesh(mesh, _playerHand.ModelRenderer);

								_playerHand.ModelFilter.sharedMesh = mesh;
						}
						else
						{
								// _itemMesh is emptied and assigned first, so if the lookup below
								// fails the hand shows an empty mesh.
								_itemMesh.Clear();
								_playerHand.ModelFilter.sharedMesh = _itemMesh;

								var itemTool = _itemSet[_currentToolId] as ItemTool;
								if (itemTool == null)
								{
										SLogger.LogError(
												SLogger.LogComponents.Blocks,
												string.Format("Tool with id: {0} not found in ItemSet!!!", _currentToolId));
										return;
								}

								// Trims the renderer to a single material slot before the tool
								// atlas material is set.
								if (_playerHand.ModelRenderer.sharedMaterials.Length > 1)
								{
										_playerHand.ModelRenderer.sharedMaterials = new Material[1];
								}

								// The tool's rectangle in the tool/armor atlas becomes the texture
								// offset and scale; for example, a rect at (0.25, 0.5) of size
								// 0.25×0.25 sets offset (0.25, 0.5) and scale (0.25, 0.25), so
								// only that region shows.
								var textureRect = _atlasResources.GetToolArmorTextureRect(itemTool.TextureName);
								_playerHand.ModelFilter.mesh = _toolModelFactory[_currentToolType];
								_playerHand.ModelRenderer.sharedMaterial = _atlasResources.ToolArmorAtlas.Material;
								_playerHand.ModelRenderer.material.mainTextureOffset = new Vector2(
										textureRect.xMin,
										textureRect.yMin);
								_playerHand.ModelRenderer.material.mainTextureScale = new Vector2(
										textureRect.width,
										textureRect.height);
						}
				}

				public void ChangeLightLevel(Color lightColor)
				{
						// Does nothing before Init provides the environment controller; after
						// that, every material on the hand is tinted.
						if (_environmentController != null)
						{
								var materials = _playerHand.ModelRenderer.materials;

								for (var i = 0; i < materials.Length; i++)
								{
										materials[i].color = lightColor;
								}
						}
				}

				public void DigAnimation(bool once)
				{
						var animation = _playerHand.Animation[DigAnimationStr];

						// A dig that is already looping is left running, so repeated calls don't
						// restart it; otherwise the clip replays from the start.
						if (_playerHand.Animation.IsPlaying(DigAnimationStr) && animation.wrapMode == WrapMode.Loop)
						{
								return;
						}

						animation.wrapMode = once ? WrapMode.Once : WrapMode.Loop;
						_playerHand.Animation.Play(DigAnimationStr);
				}

				public void AttackAnimation()
				{
						// Attacks reuse the dig clip as a single swing.
						DigAnimation(true);
				}

				public void SwordAttackAnimation()
				{
						DigAnimation(true);
				}

				public void EatAnimation()
				{
						// EatBegin plays first; EatDo is queued behind it and loops until
						// StopEatAnimation sets it to Once.
						_playerHand.Animation.Play(EatBeginStr);

						_playerHand.Animation[EatDoStr].wrapMode = WrapMode.Loop;
						_playerHand.Animation.PlayQueued(EatDoStr, QueueMode.CompleteOthers);
				}

				public void BowAnimation()
				{
						// Calls made while the bow is already drawn are ignored, so the draw
						// doesn't restart.
						if (IsPlayingBowAnimation)
						{
								return;
						}

						IsPlayingBowAnimation = true;
						_player.IsBowPulling = true;
						// The draw starts from the step-one mesh, and the BowStepOne and
						// BowStepTwo clip events advance it.
						_playerHand.ModelFilter.sharedMesh = _toolModelFactory[ToolType.BowStepOne];

						_playerHand.Animation.Play(BowBeginStr);

						// Only the step-two event sets full charge.
						_isBowFullyCharged = false;
				}

				public void HideParticles()
				{
						// A zero texture scale hides the effect's texture without stopping the
						// particle system.
						_playerEntity.StatusEffect.GetComponent<Renderer>().material.mainTextureScale = Vector2.zero;
				}

				public void ShowParticles()
				{
						_playerEntity.StatusEffect.GetComponent<Renderer>().material.mainTextureScale = Vector2.one;
				}

				public void PlayBubblesParticle()
				{
						_playerEntity.BubblesParticle.Play();
				}

				public void PlayStatusEffectWithColor(Color color)
				{
						// Deactivated first, so the new lifetime and colour are set before the
						// object is activated again; lifetime is 20 while invisible and 5
						// otherwise.
						StopStatusEffect();
						var main = _playerEntity.StatusEffect.main;
						main.startLifetime = Invisibility ? 20 : 5;
						main.startColor = color;
						_playerEntity.StatusEffect.gameObject.SetActive(true);
				}

				public void SetBurningParticle(bool isburning)
				{
						// Play and Stop are called only when the state actually changes.
						if (isburning && _playerEntity.BurningParticle.isStopped)
						{
								_playerEntity.BurningParticle.Play();
						}
						else if (!isburning && _playerEntity.BurningParticle.isPlaying)
						{
								_playerEntity.BurningParticle.Stop();
						}
				}

				public void StopAllAnimations()
				{
						// Build, eat, dig and bow are stopped before the walk clip, and IsWalk
						// ends up cleared.
						StopBuildAnimation();
						StopEatAnimation();
						StopDigAnimation();
						StopBowAnimation();
						WalkAnimation(false);
				}

				public void StopBubblesParticle()
				{
						if (_playerEntity.BubblesParticle.isPlaying)
						{
								_playerEntity.BubblesParticle.Stop();
						}
				}

				public void StopStatusEffect()
				{
						_playerEntity.StatusEffect.gameObject.SetActive(false);
				}

				public void StopBuildAnimation()
				{
						// Switching a looping clip to Once lets its current cycle finish instead
						// of cutting it off; a clip already set to play once is left alone.
						if (_playerHand.Animation[BuildAnimationStr].wrapMode == WrapMode.Loop)
						{
								_playerHand.Animation[BuildAnimationStr].wrapMode = WrapMode.Once;
						}
				}

				public void StopDigAnimation()
				{
						if (_playerHand.Animation[DigAnimationStr].wrapMode == WrapMode.Loop)
						{
								_playerHand.Animation[DigAnimationStr].wrapMode = WrapMode.Once;
						}
				}

				public void StopEatAnimation()
				{
						// EatDo finishes its cycle, EatEnd plays, and walking resumes afterwards
						// if it was requested during the meal.
						_playerHand.Animation[EatDoStr].wrapMode = WrapMode.Once;
						_playerHand.Animation.Play(EatEndStr);

						if (IsWalk)
						{
								_playerHand.Animation.PlayQueued(WalkAnimationStr, QueueMode.CompleteOthers);
						}
				}

				public void StopBowAnimation()
				{
						if (!IsPlayingBowAnimation)
						{
								return;
						}

						IsPlayingBowAnimation = false;
						_player.IsBowPulling = false;

						// The plain bow mesh is put back only when the held item id is 261.
						if (_currentToolId == 261)
						{
								_playerHand.ModelFilter.sharedMesh = _toolModelFactory[ToolType.Bow];
						}

						// BowLoop stops ping-ponging after its cycle while BowEnd plays, and then
						// walk is queued if it was requested.
						_playerHand.Animation[BowLoopStr].wrapMode = WrapMode.Once;
						_playerHand.Animation.Play(BowEndStr);

						if (IsWalk)
						{
								_playerHand.Animation.PlayQueued(WalkAnimationStr, QueueMode.CompleteOthers);
						}
				}

				public void TryToLaunchArrow()
				{
						// Strength is 1 after the step-two event and otherwise how far BowBegin
						// has played; for example, releasing halfway through gives 0.5.
						var power = _isBowFullyCharged ? 1.0f : _playerHand.Animation[BowBeginStr].normalizedTime;

						OnShootWithBow(power);
				}

				public void UpdateSkin()
				{
						// A held item keeps its own mesh; only the empty hand is rebuilt.
						if (ItemStack != null)
						{
								return;
						}

						SetSkin();
				}

				public void WalkAnimation(bool state, bool isSneaking = false)
				{
						// Walking starts only when the player is not eating, drawing a bow or
						// sneaking; in every other case the walk clip is stopped.
						if (state && !_player.IsEating && !IsPlayingBowAnimation && !isSneaking)
						{
								// A running dig is set to finish its cycle and walk is queued
								// behind it; otherwise walk cross-fades in.
								if (_playerHand.Animation.IsPlaying(DigAnimationStr))
								{
										StopDigAnimation();
										_playerHand.Animation.PlayQueued(WalkAnimationStr, QueueMode.CompleteOthers);
								}
								else
								{
										_playerHand.Animation.CrossFade(WalkAnimationStr);
								}
						}
						else
						{
								_playerHand.Animation.Stop(WalkAnimationStr);
						}

						// Records the requested state even when the clip was held back, so
						// StopEatAnimation and StopBowAnimation can resume walking.
						IsWalk = state;
				}

				public void UpdateWalkAnimDirection(bool isMoveBackward = false)
				{
				}

				public void SetVisionMode(bool isVisible)
				{
						_playerHand.ModelGameObject.SetActive(isVisible);

						// Showing the hand again resumes a looping dig if the player is still
						// digging.
						if (isVisible && _player.IsDigging)
						{
								DigAnimation(false);
						}
				}

				public void SetPlayerBody(IPlayerBody playerBody)
				{
				}

				private void OnAnimationBowStepOne()
				{
						// Clip events that arrive after the bow was released are ignored.
						if (!IsPlayingBowAnimation)
						{
								return;
						}

						_playerHand.ModelFilter.sharedMesh = _toolModelFactory[ToolType.BowStepTwo];
				}

				private void OnAnimationBowStepTwo()
				{
						if (!IsPlayingBowAnimation)
						{
								return;
						}

						_playerHand.ModelFilter.sharedMesh = _toolModelFactory[ToolType.BowStepThree];

						// Step two is the full draw: BowLoop ping-pongs after the current clip
						// completes, and the bow counts as fully charged.
						_playerHand.Animation[BowLoopStr].wrapMode = WrapMode.PingPong;
						_playerHand.Animation.PlayQueued(BowLoopStr, QueueMode.CompleteOthers);

						_isBowFullyCharged = true;
				}

				private void OnShootWithBow(float strength)
				{
						if (ShootWithBow != null)
						{
								ShootWithBow(strength);
						}
				}

				public IList<IReleasable> Release()
				{
						// Clears subscribers and detaches from the hand events and LateUpdate. It
						// then returns the blur if one was created, the hand and the eating
						// effects for the caller to release, and nulls the hand field.
						AnimationHitTargetBlock = null;
						ShootWithBow = null;

						_playerHand.AnimationEventHandler.HitTargetBlock -= OnAnimationHitTargetBlock;
						_playerHand.AnimationEventHandler.Eat -= OnAnimationEat;
						_playerHand.AnimationEventHandler.BowStepOne -= OnAnimationBowStepOne;
						_playerHand.AnimationEventHandler.BowStepTwo -= OnAnimationBowStepTwo;

						_unityEventService.LateUpdate -= TransformToolEndPoint;

						var result = new List<IReleasable>();

						if (_pumpkinBlur != null)
						{
								result.Add(_pumpkinBlur);
						}

						result.Add(_playerHand);
						result.Add(_eatingSfxView);

						_pumpkinBlur = null;
						_playerHand = null;

						return result;
				}

				public event Action AnimationHitTargetBlock;

				public event Action<float> ShootWithBow;

				public PlayerViewMode PlayerMode { get; protected set; }

				public bool Enabled
				{
						get { return _enabled; }
						// Every assignment reapplies visibility through SetVisionMode.
						set
						{
								_enabled = value;
								SetVisionMode(value);
						}
				}

				public ItemStack ItemStack { get; private set; }

				public Transform ToolEndPoint
				{
						get { return _playerEntity.ToolEndPoint; }
				}

				/// <summary>
				/// The requested walk state, kept even while the walk clip is held back.
				/// </summary>
				private bool IsWalk { get; set; }

				public bool IsPlayingBowAnimation { get; private set; }

				public bool Invisibility { get; set; }

				private readonly IGenericFactory<IPumpkinBlurController> _pumpkinBlurFactory;
				private readonly IAtlasResources _atlasResources;
				private readonly IHandBuilder _handBuilder;
				private readonly IItemBuilder _itemBuilder;
				private readonly IPlayerEntity _playerEntity;
				private readonly IItemSet _itemSet;
				private readonly IPlayer _player;
				private readonly IEatingSfxView _eatingSfxView;
				private readonly IUnityEventService _unityEventService;

				private IPlayerHand _playerHand;
				private readonly IToolModelFactory _toolModelFactory;

				/// <summary>
				/// These meshes are reused for every empty-hand and plain-item build.
				/// </summary>
				private readonly Mesh _emptyHandMesh = new Mesh();
				private readonly Mesh _itemMesh = new Mesh();

				/// <summary>
				/// 0 while the hand is empty; StopBowAnimation compares it with 261.
				/// </summary>
				private int _currentToolId;
				private ToolType _currentToolType;

				private IPumpkinBlurController _pumpkinBlur;
				private IEnvironmentController _environmentController;
				/// <summary>
				/// Set by the step-two clip event, which makes TryToLaunchArrow use full strength.
				/// </summary>
				private bool _isBowFullyCharged;
				private bool _enabled;

				/// <summary>
				/// Clip names looked up in the hand's Animation component.
				/// </summary>
				private const string BuildAnimationStr = "BuildTool";
				private const string DigAnimationStr = "DigTool";
				private const string EatBeginStr = "EatBegin";
				private const string EatDoStr = "EatDo";
				private const string EatEndStr = "EatEnd";
				private const string WalkAnimationStr = "WalkTool";
				private const string BowBeginStr = "BowBegin";
				private const string BowLoopStr = "BowLoop";
				private const string BowEndStr = "BowEnd";
		}
}
