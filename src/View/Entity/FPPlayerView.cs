/*
 * First-person player view that adds a death sequence on top of the base player view. It keeps the
 * walk clip from starting while gravity is off or the player is in water or lava. It remembers the
 * last light colour and armor so that, on death, the death object can be initialised with a body
 * model parented to the player entity and brought up to date. Death-related calls do nothing while
 * PlayerDeath is null, and the light and die steps also wait for Initialize to supply an
 * environment controller.
 */
using Planet.Controller.Environment;
using Planet.Model.Entity;
using Planet.Model.Map.Item;
using Planet.Tools.Extensions;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using System.Collections.Generic;

namespace Planet.View.Entity
{
		public class FPPlayerView : PlayerView
		{
				public FPPlayerView(IPlayer player,
						IPlayerEntity playerEntity,
						IPlayerMove playerMove,
						IUnityEventService unityEventService,
						IGenericFactory<IPlayerDeath> playerDeathFactory,
						IPlayerCameraView cameraView,
						IAnimationView animationView,
						IGenericFactory<IPlayerBody> playerBodyFactory)
						: base(player, playerEntity, playerMove, unityEventService, playerDeathFactory)
				{
						_playerEntity = playerEntity;
						_playerBodyFactory = playerBodyFactory;

						PlayerCameraView = cameraView;
						PlayerRendererView = animationView;

						// Body is the transform of the entity's camera object rather than a
						// separate model.
						Body = new UnityTransform(playerEntity.CameraObj);
				}

				public override void Initialize(IEnvironmentController environmentController, Planet.Enums.GameType gameType)
				{
						base.Initialize(environmentController, gameType);

						// Stored as the gate for the death light and death animation steps below.
						_environmentController = environmentController;
				}

				public override void WalkAnimation(bool state, bool isSneaking = false)
				{
						// Only a request to start walking is filtered; a stop request passes
						// through unchanged.
						if (state)
						{
								if (Player.IsGravity == false ||
										Player.IsInWater ||
										Player.IsInLava)
								{
										state = false;
								}
						}
						base.WalkAnimation(state, isSneaking);
				}

				public override void SetPlayerModelSkin(Texture texture)
				{
						if (PlayerDeath != null)
						{
								PlayerDeath.SetDeadPlayerModelSkin(texture);
						}
				}

				public override void SetLight(Color32 lightColor)
				{
						base.SetLight(lightColor);

						// Stored before the guard, so a colour set while PlayerDeath is absent is
						// still replayed in StartDieAnimation.
						_prevLightColor = lightColor;

						if (PlayerDeath != null && _environmentController != null)
						{
								PlayerDeath.ChangeLightLevel(lightColor);
						}
				}

				public override void StartDieAnimation()
				{
						base.StartDieAnimation();

						if (PlayerDeath != null && _environmentController != null)
						{
								// The body is created on the first death and reused afterwards; it
								// is re-parented each time before Init.
								if (_playerBody == null)
								{
										_playerBody = _playerBodyFactory.Create();
								}

								_playerBody.SetParentTransform(_playerEntity.Obj.Transform.Transform.gameObject);
								
								PlayerDeath.Init(Camera, _playerBody);
								PlayerDeath.StartDieAnimation(KillerPosition);
								// Replays the last light and armor, which may have arrived before
								// the death object was ready.
								PlayerDeath.ChangeLightLevel(_prevLightColor);
								PlayerDeath.ChangeArmor(_prevArmors);
						}
				}

				public override void UpdateArmor(ItemStack[] armors)
				{
						base.UpdateArmor(armors);

						// Kept so StartDieAnimation can apply the latest armor to the death model.
						_prevArmors = armors;

						if (PlayerDeath != null)
						{
								PlayerDeath.ChangeArmor(armors);
						}
				}

				public override IList<IReleasable> Release()
				{
						var result = base.Release();

						if (_playerBody != null)
						{
								// The body exists only after a death, so only then is it added to
								// the released objects.
								result.Add(_playerBody);
						}

						return result;
				}

				private readonly IPlayerEntity _playerEntity;
				private readonly IGenericFactory<IPlayerBody> _playerBodyFactory;

				private IEnvironmentController _environmentController;
				private Color32 _prevLightColor;
				private ItemStack[] _prevArmors;

				private IPlayerBody _playerBody;
		}
}
