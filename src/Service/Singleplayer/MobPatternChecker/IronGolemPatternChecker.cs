/*
 * Detects a golem build at a block by comparing a fixed set of relative offsets against expected
 * block ids, trying each RotateDirection in enum order until one matches. Check resets
 * BlocksForRemove and runs the search; on a match the list holds every matched position plus the
 * checked block, and MobSpawnPosition gives where the mob should appear. Callers should read both
 * properties only after Check returns true.
 */
using System;
using System.Collections.Generic;
using protocol;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject.Interface;
using UnityEngine;

namespace Planet.Service.SinglePlayer.MobPatternChecker
{
	internal class IronGolemPatternChecker : IMobPatternChecker, IReleasable
	{
		private readonly IMap _map;
		/// <summary>
		/// Each entry pairs an offset from the checked block with the block id required there; the
		/// checked block itself is not compared.
		/// </summary>
		private readonly List<Couple<Vector3i, byte>> _golemBlocksPattern = new List<Couple<Vector3i, byte>>()
			{
				new Couple<Vector3i, byte>(new Vector3i(-1, 0, -1), 0),
				new Couple<Vector3i, byte>(new Vector3i(1, 0, 1), 0),
				new Couple<Vector3i, byte>(new Vector3i(-1, -1, -1), 42),
				new Couple<Vector3i, byte>(new Vector3i(0, -1, 0), 42),
				new Couple<Vector3i, byte>(new Vector3i(1, -1, 1), 42),
				new Couple<Vector3i, byte>(new Vector3i(-1, -2, -1), 0),
				new Couple<Vector3i, byte>(new Vector3i(0, -2, 0), 42),
				new Couple<Vector3i, byte>(new Vector3i(1, -2, 1), 0)
			};
		/// <summary>
		/// Stays at (0, 2, 0) until the first successful Check.
		/// </summary>
		private Vector3 _mobSpawnPosition = new Vector3(0, 2, 0);

		public IronGolemPatternChecker(IMap map)
		{
			_map = map;
		}

		public List<Vector3i> BlocksForRemove { get; private set; }

		public pMapEntityType MapEntityType
		{
			get { return pMapEntityType.Iron_Golem; }
		}

		public Vector3 MobSpawnPosition
		{
			get { return _mobSpawnPosition; }
			private set { _mobSpawnPosition = value; }
		}

		public bool Check(Vector3i worldPosition)
		{
			BlocksForRemove = new List<Vector3i>();
			return CheckPattern(worldPosition);
		}

		/// <summary>
		/// Returns on the first matching orientation, so an ambiguous build resolves in enum order.
		/// </summary>
		private bool CheckPattern(Vector3i worldPosition)
		{
			foreach (RotateDirection rotate in Enum.GetValues(typeof (RotateDirection)))
			{
				Vector3i localPosition;
				var rotation = Rotate(rotate);
				bool isRightPattern = true;

				// Vertical orientations have Y of ±1 and combine the offsets with the rotation
				// vector using the Vector3i multiply operator; the sign of Y decides whether the
				// body lies below or above the checked block.
				if (rotation.Y != 0)
				{
					foreach (var element in _golemBlocksPattern)
					{
						localPosition = worldPosition + element.First * rotation;
						if (_map.GetBlockData(localPosition).Id == element.Second)
						{
							BlocksForRemove.Add(localPosition);
						}
						else
						{
							isRightPattern = false;
							break;
						}
					}
				}
				else
				{
					foreach (var element in _golemBlocksPattern)
					{
						// Horizontal orientations lay the figure flat in one layer: the pattern's
						// Y moves into X or Z scaled by the sign, e.g. offset (0, -2, 0) with
						// HorizontalRight becomes (-2, 0, 0) and with HorizontalLeft (2, 0, 0).
						Vector3i offset = Vector3i.Zero;
						if (rotation.X != 0)
						{
							offset = new Vector3i(element.First.Y * rotation.X, 0, element.First.Z);
						}

						if (rotation.Z != 0)
						{
							offset = new Vector3i(element.First.X, 0, element.First.Y * rotation.Z);
						}

						localPosition = worldPosition + offset;
						if (_map.GetBlockData(localPosition).Id == element.Second)
						{
							BlocksForRemove.Add(localPosition);
						}
						else
						{
							isRightPattern = false;
							break;
						}
					}
				}

				if (isRightPattern)
				{
					BlocksForRemove.Add(worldPosition);
					// The spawn point is two blocks down for Y = 1, two blocks up for Y = -1, and
					// at the checked block's height for flat orientations.
					MobSpawnPosition = new Vector3(worldPosition.X, worldPosition.Y - 2 * rotation.Y, worldPosition.Z);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Unlisted directions return zero, which takes the flat branch with both X and Z zero, so
		/// every offset collapses onto the checked block.
		/// </summary>
		private Vector3i Rotate(RotateDirection rotate)
		{
			switch (rotate)
			{
				case RotateDirection.Forward:
					return new Vector3i(1, 1, 0);
				case RotateDirection.Back:
					return new Vector3i(0, 1, 1);
				case RotateDirection.Left:
					return new Vector3i(1, -1, 0);
				case RotateDirection.Right:
					return new Vector3i(0, -1, 1);
				case RotateDirection.HorizontalRight:
					return new Vector3i(1, 0, 0);
				case RotateDirection.HorizontalForward:
					return new Vector3i(0, 0, 1);
				case RotateDirection.HorizontalLeft:
					return new Vector3i(-1, 0, 0);
				case RotateDirection.HorizontalBack:
					return new Vector3i(0, 0, -1);
				default:
					return Vector3i.Zero;
			}
		}

		/// <summary>
		/// Holds nothing that needs releasing.
		/// </summary>
		public IList<IReleasable> Release()
		{
			return null;
		}
	}
}
