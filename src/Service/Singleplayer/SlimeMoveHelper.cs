/*
 * Drives a mob's turning and strafing frame by frame toward a target yaw. Setting Speed or calling
 * SetRotation arms IsUpdate and a tick countdown. Each OnUpdate clears strafing and, while armed,
 * turns the mob and strafes at Speed until the angle is within 0.1 degrees and the countdown is
 * spent. Stop disarms it at once.
 */
using Planet.Model.Entity;
using Planet.Model.Singleplayer.Entity;
using UnityEngine;

#pragma warning disable 0162

namespace Planet.Service.Singleplayer
{
	public class SlimeMoveHelper : IMoveEntityHelper
	{
		#region Constants and Fields

		private const int RotationSpeed = 1000;

		protected readonly IMob Entity;

		private Vector3 _nextRotation;

		private float _speed;
		private int _ticks;

		#endregion

		#region Constructors and Destructors

		public SlimeMoveHelper(IMob entity)
		{
			Entity = entity;
			// Only y is ever changed later, so x and z keep the entity's starting values.
			_nextRotation = Entity.Rotation;
		}

		#endregion

		#region Public Properties

		public bool IsUpdate { get; private set; }

		public float NextRotation { get; private set; }

		public float Speed
		{
			get { return _speed; }
			set	
			{
				_speed = value;
				IsUpdate = true;
				_ticks = 7;
			}
		}

		#endregion

		#region Implemented Interfaces

		#region IMoveEntityHelper

		public void OnUpdate()
		{
			if (Entity == null)
			{
				return;
			}
				
			// Cleared every frame so the mob strafes only in frames where it is still turning or
			// counting down.
			Entity.MoveStrafing = 0;
			if (IsUpdate)
			{
				Quaternion newRotation = Quaternion.Euler(_nextRotation);
				Quaternion currentRotation = Quaternion.Euler(Entity.Rotation);
				// Short-circuit: _ticks drops only once aligned. With 4 ticks, frames read 4, 3,
				// 2, 1 (still strafing), then 0 ends the update.
				if (Quaternion.Angle(currentRotation, newRotation) >= 0.1f || (_ticks--) > 0)
				{
					Entity.MoveStrafing = Speed;
					// The turn is capped at 1000 degrees per second; at 60 fps that is about 16.7
					// degrees per frame. Only yaw is kept.
					float rotation = Quaternion.RotateTowards(currentRotation, newRotation, RotationSpeed*Time.deltaTime).eulerAngles.y;
					Entity.Rotation = new Vector3(0, rotation, 0);
				}
				else
				{
					IsUpdate = false;
				}
			}
		}

		public void SetMoveTo(float x, float y, float z, float speed) {}

		public void SetMoveTo(Vector3 destination, float speed) { }

		public void SetRotation(float angle)
		{
			_ticks = 4;
			_nextRotation.y = angle;
			IsUpdate = true;
		}

		public void Stop()
		{
			IsUpdate = false;
		}

		#endregion

		#endregion
	}
}
