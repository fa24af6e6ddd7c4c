/*
 * Flies a copy of an item's icon layers from one world position to another and raises
 * AnimationFinished when the copy lands. Initialize copies the source textures into the
 * container's own UITexture layers, places the container at the start and sets _flying.
 * EventServiceOnUpdate, subscribed in the constructor, then moves the container each frame by
 * linear interpolation over FlightTime seconds. The pool turns the object on and off, OnPutToPool
 * clears the flight and its listeners, and Release drops the per-frame subscription.
 */
using System;
using System.Collections.Generic;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;

namespace Planet.View.Shared.ToolButton
{
	/// <summary>
	/// Pooled copy of an item's icon that flies from one slot to another when an item is moved,
	/// then reports that it has arrived.
	/// </summary>
	public class AnimatedIconContainer : RuntimeInstantiatedItem, IAnimatedIconContainer
	{
		private const float FlightTime = 0.3f;

		[Specify]
		private UITexture[] _icons;

		private readonly IUnityEventService _eventService;
		private Vector3 _sourcePosition;
		private Vector3 _targetPosition;
		/// <summary>
		/// Seconds since the flight began, summed from frame deltas; Initialize resets it to 0.
		/// </summary>
		private float _elapsedTime;
		private bool _flying;

		public AnimatedIconContainer([Resource("Prefabs/View/Shared/AnimatedIconContainer", ScenePath = "UI Root/Game/Toolbox")] TestableGameObject obj,
			IUnityEventService eventService)
			: base(obj)
		{
			_eventService = eventService;
			_eventService.Update += EventServiceOnUpdate;
		}

		public event Action<IAnimatedIconContainer> AnimationFinished;

		public int SourceSlot { get; private set; }

		/// <summary>
		/// Copies the item's icon and starts the flight between the two world positions.
		/// </summary>
		public void Initialize(UITexture[] iconTextures, Vector3 sourcePosition, Vector3 targetPosition, int sourceSlot)
		{
			for (int i = 0; i < _icons.Length; i++)
			{
				// A layer is copied only when the source array has a non-null texture at the same
				// index. Layers past the source array's length, or with a null source, are hidden.
				// Example: with 3 own layers and 2 source textures, layer 2 is disabled.
				bool used = iconTextures != null && i < iconTextures.Length && iconTextures[i] != null;
				_icons[i].enabled = used && iconTextures[i].enabled;
				if (used)
				{
					_icons[i].mainTexture = iconTextures[i].mainTexture;
					_icons[i].uvRect = iconTextures[i].uvRect;
					_icons[i].width = iconTextures[i].width;
					_icons[i].height = iconTextures[i].height;
					_icons[i].color = iconTextures[i].color;
					_icons[i].transform.localPosition = iconTextures[i].transform.localPosition;
				}
			}
			_sourcePosition = sourcePosition;
			_targetPosition = targetPosition;
			SourceSlot = sourceSlot;
			_elapsedTime = 0f;
			// The container is placed at the source now, so it appears there before the first
			// Update moves it.
			Obj.Transform.Position = sourcePosition;
			_flying = true;
		}

		public void OnGetFromPool()
		{
			Enabled = true;
		}

		public void OnPutToPool()
		{
			// Clearing the flag stops a flight still under way. Dropping the handlers keeps a
			// reused container from notifying its earlier owner.
			_flying = false;
			AnimationFinished = null;
			Enabled = false;
		}

		public override IList<IReleasable> Release()
		{
			_eventService.Update -= EventServiceOnUpdate;
			return base.Release();
		}

		private void EventServiceOnUpdate()
		{
			if (!_flying)
			{
				return;
			}
			_elapsedTime += Time.deltaTime;
			// Example: after 0.15 s of 0.3 s the part is 0.5, halfway. Clamp01 holds it at 1 once
			// time runs over, so the last frame lands exactly on the target.
			float part = Mathf.Clamp01(_elapsedTime / FlightTime);
			Obj.Transform.Position = Vector3.Lerp(_sourcePosition, _targetPosition, part);
			if (part < 1f)
			{
				return;
			}
			// The flag is cleared before the handler runs, so a handler that starts a new flight
			// through Initialize is not undone afterwards.
			_flying = false;
			if (AnimationFinished != null)
			{
				AnimationFinished(this);
			}
		}
	}
}
