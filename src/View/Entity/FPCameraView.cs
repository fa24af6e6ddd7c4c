/*
 * First-person camera view whose reach is the tools service's interaction distance and which
 * accepts interaction at any position. The animated and twitched flags only enable or disable the
 * position and rotation tween components. Rays are cast through the camera from a screen point.
 */
using Planet.Controller;
using Planet.Model.Entity;
using Planet.Service.Tools;
using UnityEngine;
using Uniject;

namespace Planet.View.Entity
{
		public class FPCameraView : PlayerCameraView
		{
				public FPCameraView(IPlayer player,
						IThreadController threadController,
						IToolsService toolsService)
						: base(player, threadController, toolsService)
				{
						ViewMode = Planet.Enums.View.PlayerViewMode.FirstPersonMode;
				}

				public override float HighlightSize
				{
						get { return 0.01f; }
				}

				public override float InteractionLength
				{
						get
						{
								return ToolsService.SetupProtocolSettings.InteractionDistance;
						}
				}

				public override bool IsCameraAnimated
				{
						get
						{
								return TweenPositionCamera.enabled;
						}
						set
						{
								TweenPositionCamera.enabled = value;
						}
				}

				public override bool IsCameraTwitched
				{
						get
						{
								return TweenRotationCamera.enabled;
						}
						set
						{
								TweenRotationCamera.enabled = value;
						}
				}

				public override bool CanInteract(Vector3 position)
				{
						return true;
				}

				public override Ray GetRayFromHead(Vector3 position)
				{
						return Camera.ScreenPointToRay(position);
				}

				public override void Look(Quaternion rotation)
				{
						// Only the yaw goes to the body, while the head takes the full rotation;
						// for example, 30° pitch with 90° yaw turns the body 90° about up.
						Body.LocalRotation = Quaternion.AngleAxis(rotation.eulerAngles.y, Vector3.up);
						Head.LocalRotation = rotation;
				}

				public override void Reset()
				{
						// Reset can be called before the head exists, and then it does nothing,
						// not even the base camera reset.
						if (Head == null)
						{
								return;
						}

						Head.LocalRotation = Player.Rotation;
						Head.LocalPosition = Vector3.zero;

						ResetCamera();
				}
		}
}
