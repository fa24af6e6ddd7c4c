/*
 * Drives a third-person camera that orbits a pivot above the player at one of three zoom
 * distances. Update feeds the player's rotation into Look on each call once initialised. Look
 * pulls the camera in when a sphere cast behind the head hits something, and hides the helmet and
 * pumpkin head by layer when the camera ends up inside the head. It also turns the body once the
 * view drifts too far from it and pitches the model's head. The zoom index set by
 * SetThirdCameraDistance also selects the highlight size and the interaction reach. SetPlayerBody
 * must be called before Look runs, because Look writes to that body.
 */
using Planet.Enums;
using Planet.Model.Entity;
using Planet.Service.Tools;
using Planet.Tools;
using UnityEngine;
using Planet.Controller;
using Planet.Enums.View;
using Planet.Service.Map;
using UnityCamera = UnityEngine.Camera;
using UnityRandom = UnityEngine.Random;
using UnityRay = UnityEngine.Ray;
using UnityPlane = UnityEngine.Plane;
using UnityRect = UnityEngine.Rect;
using UnityLayerMask = UnityEngine.LayerMask;
using UnityTransform = UnityEngine.Transform;
using UnityMathf = UnityEngine.Mathf;
using UnityKeyCode = UnityEngine.KeyCode;
using UnityVector3 = UnityEngine.Vector3;
using UnityVector2 = UnityEngine.Vector2;
using UnityVector4 = UnityEngine.Vector4;
using UnityQuaternion = UnityEngine.Quaternion;
using Coords = Planet.Tools.Map.Vector3i;
using System.Collections.Generic;
using Uniject;
using UnityGameObject = UnityEngine.GameObject;

namespace Planet.View.Entity
{
	public class TPCameraView : PlayerCameraView
	{
		private const string DefaultLayer = "Entity";

		private const float  Delta = 0.1f;

		private const float HeadRadius = 0.25f;

		private const float HeadRotationClamp = 30f;

		private const string HidenLayer = "Clouds";
		
		private const float MinRadius = 0.5f;

		private bool _isBowShooting;

		private int _currentZoom;

		private bool _isCameraAtHead;

		private IPlayerBody _playerBody;

		private readonly IRayBoxCollisionService _raycast;
		
		/// <summary>
		/// Indexed by _currentZoom in step with _radius, so both lists need the same length.
		/// </summary>
		private readonly List<float> _highlights = new List<float> {0.01f, 0.005f, 0.003f};

		/// <summary>
		/// Camera distance behind the head pivot for each zoom step.
		/// </summary>
		private readonly List<float> _radius = new List<float> {2f, 5f, 10f};
		
		private GameType _gameType;

		public override float HighlightSize
		{
			get
			{
				return _highlights[_currentZoom];
			}
		}
		
		public override float InteractionLength
		{
			get
			{
				// Reach grows with zoom: at index 0 it is 2 plus the protocol interaction distance
				// plus the length of the head offset.
				return _radius[_currentZoom] + ToolsService.SetupProtocolSettings.InteractionDistance + DefaultHeadPosition.magnitude;
			}
		}

		public override bool IsBowShooting
		{
			get
			{
				return this._isBowShooting;
			}
			set
			{
				this._isBowShooting = value;
				if (value)
				{
					// Starting a bow shot snaps the body's yaw to the player's yaw.
					this.Body.LocalRotation = UnityQuaternion.Euler(0f, this.Player.Rotation.eulerAngles.y, 0f);
				}
			}
		}

		public override bool IsCameraAnimated { get; set; }

		public override bool IsCameraTwitched { get; set; }

		public TPCameraView(IPlayer player, IRayBoxCollisionService raycast, IThreadController threadController, IToolsService toolsService) : base(player, threadController, toolsService)
		{
			this.ViewMode = PlayerViewMode.ThirdPersonMode;
			this._raycast = raycast;
		}

        public override void SetPlayerBody(IPlayerBody playerBody)
		{
			this._playerBody = playerBody;
		}

		public override bool CanInteract(UnityVector3 position)
		{
			// Creative modes skip the facing check entirely.
			if (this._gameType == GameType.Creative || this._gameType == GameType.SingleplayerCreative)
			{
				return true;
			}
			// Otherwise the target must lie within 80 degrees of the body's facing, measured on
			// the horizontal plane only; a block straight to the side (90 degrees) is rejected.
			UnityVector3 a = position - this.Player.BoundingBox.Center;
			UnityVector2 v = new UnityVector2(this.Body.Forward.x, this.Body.Forward.z);
			float num = UnityVector2.Angle(v, new UnityVector2(a.x, a.z));
			return num <= 80f;
		}

		public override UnityRay GetRayFromHead(UnityVector3 position)
		{
			// The argument is treated as a screen point, and the camera's ray through it is
			// returned.
			return this.Camera.ScreenPointToRay(position);
		}

		public override void Init(UnityCamera camera, ITransform head, ITransform body, TweenPosition tweenCamera, TweenRotation tweenRotationCamera, GameType gameType)
		{
			// Base setup runs first because the lines below read Body and Player.
			base.Init(camera, head, body, tweenCamera, tweenRotationCamera, gameType);
			this._gameType = gameType;
			this.Body.LocalRotation = UnityQuaternion.Euler(0f, this.Player.Rotation.eulerAngles.y, 0f);
			this.IsBowShooting = false;
		}

		public override void Look(UnityQuaternion rotation)
		{
			if (this.Player.IsEating)
			{
				return;
			}
			float num = this._radius[this._currentZoom];
			UnityVector3 vector = rotation * UnityVector3.back;
			UnityVector3 vector2 = rotation * UnityVector3.forward;
			// The cast starts at the head pivot and points back along the view, which is where the
			// camera will sit.
			UnityRay ray = new UnityRay(this.Player.Position + this.DefaultHeadPosition, vector);
			UnityVector3? unityVector = this._raycast.IntersectionSphere(ray, this._radius[this._currentZoom], HeadRadius, true, null);
			if (unityVector.HasValue)
			{
				// Hit distance less Delta, clamped to 0..radius; for example, with radius 5 and a
				// hit 3.1 away this gives 3.0, so the camera stops just short of the obstacle.
				float num2 = MathU.Clamp((ray.origin - unityVector.Value).magnitude - Delta, 0f, num);
				// Closer than MinRadius, the camera jumps into the head: a result of 0.4 sets the
				// distance to 0 and moves the head models onto the hidden layer.
				if (num2 < MinRadius)
				{
					num = 0f;
					// The flag keeps the layers from being reassigned on every frame while the
					// camera stays at the head.
					if (!this._isCameraAtHead)
					{
						this._isCameraAtHead = true;
						this._playerBody.Helmet.Obj.layer = UnityLayerMask.NameToLayer(HidenLayer);
						this._playerBody.PumpkinHead.Obj.layer = UnityLayerMask.NameToLayer(HidenLayer);
					}
				}
				if (num2 < num)
				{
					num = num2;
				}
			}
			// A distance of exactly MinRadius matches neither branch and leaves the layers as they
			// were.
			if (num > MinRadius)
			{
				this._isCameraAtHead = false;
				this._playerBody.Helmet.Obj.layer = UnityLayerMask.NameToLayer(DefaultLayer);
				this._playerBody.PumpkinHead.Obj.layer = UnityLayerMask.NameToLayer(DefaultLayer);
			}
			// The body turns only while aiming a bow or once the horizontal gap between view and
			// body reaches 30 degrees.
			if (this.IsBowShooting || UnityVector2.Angle(new UnityVector2(vector2.x, vector2.z), new UnityVector2(this.Body.Forward.x, this.Body.Forward.z)) >= HeadRotationClamp)
			{
				// The yaw of the change from the previous head rotation to the new one is
				// subtracted from the body's yaw, so the body turns by as much as the view just
				// did.
				UnityQuaternion unityQuaternion = this.Head.LocalRotation * UnityQuaternion.Inverse(rotation);
				this.Body.LocalRotation = UnityQuaternion.AngleAxis(this.Body.LocalRotation.eulerAngles.y - unityQuaternion.eulerAngles.y, UnityVector3.up);
			}
			// The model head's pitch is the rotation's x angle clamped to plus or minus
			// HeadRotationClamp, so the head tilts no more than 30 degrees either way.
			float num3 = MathU.Clamp(-MathU.DeltaAngle(rotation.eulerAngles.x, 0f), -HeadRotationClamp, HeadRotationClamp);
			this._playerBody.Head.transform.rotation = UnityQuaternion.Euler(num3, rotation.eulerAngles.y, 0f);
			this.Head.LocalRotation = rotation;
			// The camera sits num units behind the pivot; a value of 0 places it at the pivot
			// itself.
			this.Head.LocalPosition = vector * num;
		}

		public override void Reset()
		{
			if (this.IsInit)
			{
				this.Look(UnityQuaternion.identity);
				this.ResetCamera();
			}
		}
		
		public override void SetThirdCameraDistance(int value)
		{
			// The value is 1-based: 3 selects index 2 and radius 10, and values outside 1 to 3
			// fall outside the lists.
			this._currentZoom = value - 1;
			if (this.Head != null)
			{
				// Re-applies the current orientation so the new distance shows at once.
				this.Look(this.Head.LocalRotation);
			}
		}

		public override void Update()
		{
			if (this.IsInit)
			{
				this.Look(this.Player.Rotation);
			}
		}
	}
}
