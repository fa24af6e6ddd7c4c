/*
 * Drives one inventory slot button: it shows the slot's item icon, stack count and durability bar,
 * and turns presses on the background sprite into Clicked, Pressed and LongPress events. When
 * press handling is enabled, pressing down records the scaled game time and starts a 100 ms timer.
 * Each tick queues work on the main thread that grows the progress sprite and, once two seconds
 * pass, fires LongPress. Releasing stops the timer and reports the progress reached. The private
 * Initialize(byte, float) path rebuilds the count, icon and durability from the slot's ItemStack,
 * and the public Initialize, Update and Reinitialize methods all go through it.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using JetBrains.Annotations;
using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Enums.Thread;
using Planet.Model.Atlas;
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Tools;
using Planet.Tools.Extensions;
using Planet.Tools.NGUIExtensions;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using Thread = System.Threading.Thread;

namespace Planet.View.Shared.ToolButton
{
	public class ToolButton : ToolIcon, IToolButton
	{
		/// <summary>
		/// Seconds a press must last to count as a long press; elapsed time is also divided by it
		/// to give press progress from 0 to 1.
		/// </summary>
		private const float LongPressTimeout = 2f;

		public const float Padding = 3.4f;

		public const int Size = 62;

		/// <summary>
		/// Full durability bar width, read once in the constructor; RefreshDurability scales it by
		/// the remaining durability fraction.
		/// </summary>
		private readonly int _initialDurabilitySpriteWidth;

		/// <summary>
		/// Full progress bar height, read once in the constructor; the bar reaches it when a press
		/// has lasted LongPressTimeout.
		/// </summary>
		private readonly int _initialProgressSpriteHeight;

		/// <summary>
		/// Ticks every 100 ms on a thread-pool thread, so TimerOnElapsed only touches sprites
		/// through work queued on the main thread.
		/// </summary>
		private readonly System.Timers.Timer _timer = new System.Timers.Timer(100d);

		//// ReSharper disable InconsistentNaming
		[Specify("BackgroundSprite")]

		private UISprite _backgroundSprite;

		[Specify("CountLabel")]

		private UILabel _countLabel;

		/// <summary>
		/// Lives on the background sprite's object; Initialize destroys it when no scroll view is
		/// given, so drags then do not scroll anything.
		/// </summary>
		[Specify("BackgroundSprite")]

		private UIDragScrollView _dragScrollView;

		[Specify("DurabilitySprite")]

		private UISprite _durabilitySprite;

		[Specify("FrameSprite")]

		private UISprite _frameSprite;

		[Specify("ProgressSprite")]

		private UISprite _progressSprite;

		//// ReSharper restore InconsistentNaming
		private readonly IAudioController _audioController;

		private readonly IDelayedStartLauncher _delayedStartLauncher;

		private readonly IThreadController _threadController;

		/// <summary>
		/// Fraction of LongPressTimeout reached by the current press. Zero means no timer tick has
		/// run yet for this press, and the release handler passes this value to Pressed.
		/// </summary>
		private float _currentPressedTime;

		private float _elapsedTime;

		private Model.Inventory.InventorySlot _inventorySlot;

		/// <summary>
		/// Scaled game time when the press began; zero marks that no press is being timed.
		/// </summary>
		private float _pressStartedTime;

		private bool _processPressedEvent;

		private string _suffix;

		/// <summary>
		/// Lets only one main-thread tick be queued at a time: it is cleared when a tick is queued
		/// and set again when that tick finishes.
		/// </summary>
		private bool _timerProcessed;

		public ToolButton([Resource("Prefabs/View/Shared/ToolButton")] TestableGameObject obj, IBlockSet blockSet, IDelayedStartLauncher delayedStartLauncher, IAudioController audioController, IThreadController threadController, IAtlasResources atlasResources)
			: base(obj, blockSet, atlasResources)
		{
			_delayedStartLauncher = delayedStartLauncher;
			_audioController = audioController;
			_threadController = threadController;

			// Reads sprite sizes set up in the prefab; these fields are filled before this point.
			_initialProgressSpriteHeight = _progressSprite.height;
			_initialDurabilitySpriteWidth = _durabilitySprite.width;

			UIEventListener.Get(_backgroundSprite.gameObject).onClick += delegate
			{
				ButtonOnClick();
			};
			UIEventListener.Get(_backgroundSprite.gameObject).onPress += ButtonOnPress;

			_timer.Elapsed += TimerOnElapsed;
			_backgroundSprite.onChange += BackgroundSpriteOnChange;
		}

		public event Action<IToolButton> Clicked;

		public event Action<IToolButton> LongPress;

		public event Action<IToolButton, float> Pressed;

		public Transform BackgroundsTransform
		{
			get
			{
				return _backgroundSprite.transform;
			}
		}

		public int Index
		{
			get
			{
				return _inventorySlot.Index;
			}
		}

		public ItemStack ItemStack
		{
			get
			{
				return _inventorySlot.ItemStack;
			}
		}

		public Vector2 Scale
		{
			get
			{
				return _backgroundSprite.GetVector2Scale();
			}

			set
			{
				// The new width is turned into a uniform local scale; for example, value.x 31 on a
				// 62-wide background gives a scale of 0.5.
				var scale = value.x / _backgroundSprite.width;
				SetLocalScale(scale);
			}
		}

		public bool Selected
		{
			get
			{
				// The frame sprite being visible is what marks the button as selected.
				return _frameSprite.enabled;
			}

			set
			{
				_frameSprite.enabled = value;
			}
		}

		public override IList<IReleasable> Release()
		{
			// Drops all subscribers before the base release, so released buttons keep no
			// references to the listeners and raise no events.
			Clicked = null;
			LongPress = null;
			Pressed = null;

			return base.Release();
		}

		public void Blink()
		{
			// Cancels any earlier blink that is still running, then switches between transparent
			// and white at delays 100, 300, 500 and 700, ending white.
			_delayedStartLauncher.StopAll();
			var backgroundSpriteColor = new Color(1f, 1f, 1f, 0f);

			_backgroundSprite.color = Color.white;

			_delayedStartLauncher.PerformAction(() => _backgroundSprite.color = backgroundSpriteColor, 100);
			_delayedStartLauncher.PerformAction(() => _backgroundSprite.color = Color.white, 300);
			_delayedStartLauncher.PerformAction(() => _backgroundSprite.color = backgroundSpriteColor, 500);
			_delayedStartLauncher.PerformAction(() => _backgroundSprite.color = Color.white, 700);
		}

		public void Clear()
		{
			_durabilitySprite.gameObject.SetActive(false);
			SetCount(0);
			// SetCount(0) hides the label, and clearing the slot makes ItemStack null, so press
			// handling and RefreshDurability do nothing until new content arrives.
			_inventorySlot.Clear();

			foreach (var sprite in Sprites)
			{
				sprite.enabled = false;
			}
		}

		public void DisableBackground()
		{
			_backgroundSprite.enabled = false;
			_progressSprite.gameObject.SetActive(false);
			_durabilitySprite.gameObject.SetActive(false);
		}

		public void Initialize(ITransform parent, string name, InventorySlot inventorySlot, float alpha = 1f, UIScrollView uiScrollView = null, bool processPressedEvent = false)
		{
			_processPressedEvent = processPressedEvent;

			// Unity's null check also treats a component that has already been destroyed as null
			// here.
			if (uiScrollView == null)
			{
				UnityEngine.Object.Destroy(_dragScrollView);
			}
			else
			{
				_dragScrollView.scrollView = uiScrollView;
			}

			_inventorySlot = inventorySlot;
			// An empty slot passes count 0, and the private Initialize then clears the button
			// instead of drawing an icon.
			Initialize(inventorySlot.ItemStack == null ? (byte)0 : inventorySlot.ItemStack.StackSize, alpha);
			Initialize(parent, name);
		}

		public void Reinitialize(ItemStack itemStack, byte count, float alpha = 1f)
		{
			if (itemStack == null)
			{
				Clear();
			}
			else
			{
				_inventorySlot.SetItemStack(itemStack);
				Initialize(count, alpha);
			}
		}

		public void Reinitialize(ItemStack itemStack)
		{
			if (itemStack == null)
			{
				Clear();
			}
			else
			{
				_inventorySlot.SetItemStack(itemStack);
				Initialize(itemStack.StackSize, 1f);
			}
		}

		public void ResetLongPress()
		{
			// The timer stops at once, but the sprite reset is queued for the main thread because
			// NGUI sprites are changed only there.
			_timer.Stop();

			_threadController.AddTask(() =>
			{
				_elapsedTime = 0;
				
				_progressSprite.height = 0;
				
				_progressSprite.cachedGameObject.SetActive(false);
			},
			Priority.MainThread);
		}

		public void SetColor(Color hudColor)
		{
			_frameSprite.color = hudColor;
		}

		public void SetCount(int value)
		{
			// Counts of 0 and 1 hide the label. Larger counts get the suffix set by the private
			// Initialize; for example, 150 is clamped to 99 and shown as "99+".
			if (value > 1)
			{
				SetCount(value + _suffix);
			}
			else
			{
				_countLabel.enabled = false;
			}
		}

		public void SetCount(string value)
		{
			_countLabel.text = value;

			if (!_countLabel.enabled)
			{
				_countLabel.enabled = true;
			}
		}

		public void SetIndex(int index)
		{
			_inventorySlot.SetIndex(index);
		}

		public void Update(string name, InventorySlot inventorySlot, float alpha, bool processingPressedEvent)
		{
			// Keeps the current parent and the scroll view already assigned. After the drag
			// component has been destroyed, null is passed and the button stays non-draggable.
			Initialize(Obj.Transform.Parent, name, inventorySlot, alpha, _dragScrollView != null ? _dragScrollView.scrollView : null, processingPressedEvent);
		}

		private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
		{
			// Ticks that arrive while the previous queued tick is still pending are dropped.
			if (!_timerProcessed)
			{
				return;
			}

			_timerProcessed = false;

			_threadController.AddTaskToMainThread(() =>
			{
				// A zero start time means the press has already ended in a long press, so no
				// further progress is drawn. The flag is left cleared, so later ticks return early
				// until a new press sets it again.
				if (MathU.Approximately(_pressStartedTime, 0f, 1e-06f))
				{
					return;
				}

				// Uses the same scaled clock as ButtonOnPress, so the difference is the press
				// duration in scaled seconds.
				_elapsedTime = Time.time * Time.timeScale - _pressStartedTime;

				if (_elapsedTime > LongPressTimeout)
				{
					// Clearing the start time makes any tick still queued return early, so
					// LongPress fires once per press.
					_pressStartedTime = 0f;
					OnPressed(1);
					OnLongPress();

					_progressSprite.cachedGameObject.SetActive(false);
					_timer.Stop();
				}
				else
				{
					// On the first tick of a press, Clicked is raised and the progress bar is
					// shown starting from empty.
					if (MathU.Approximately(_currentPressedTime, 0f, 1e-06f))
					{
						OnClicked();

						_progressSprite.height = 0;

						_progressSprite.cachedGameObject.SetActive(true);
					}
					
					// For example, 1 second into a press sets the progress to 0.5, and the bar's
					// target height becomes half its initial height.
					_currentPressedTime = _elapsedTime / LongPressTimeout;

					var newHeight = MathU.Lerp(_progressSprite.height, _initialProgressSpriteHeight * _elapsedTime / LongPressTimeout, 100f);

					_progressSprite.height = (int)newHeight;
				}

				_timerProcessed = true;
			}, true);
		}

		protected virtual void OnLongPress()
		{
			var handler = LongPress;
			if (handler != null)
			{
				handler(this);
			}
		}

		protected virtual void OnPressed(float progress)
		{
			var handler = Pressed;
			if (handler != null)
			{
				handler(this, progress);
			}
		}

		private void BackgroundSpriteOnChange()
		{
			_progressSprite.gameObject.SetActive(false);
		}

		private void ButtonOnClick()
		{
			_audioController.PlayButtonClick();
			OnClicked();
		}

		private void ButtonOnPress(GameObject go, bool state)
		{
			// Press tracking is only active when Initialize was called with processPressedEvent
			// set; taps still raise Clicked through ButtonOnClick.
			if (!_processPressedEvent)
			{
				return;
			}

			if (state)
			{
				// Presses on an empty slot start no timer.
				if (ItemStack != null)
				{
					_currentPressedTime = 0f;
					_pressStartedTime = Time.time * Time.timeScale;
					_timer.Start();
					_timerProcessed = true;
				}
			}
			else
			{
				_timer.Stop();
				// Reports the fraction reached, which is below 1 for a release before the long
				// press. This also fires on release after an empty-slot press, and then carries
				// the value left from the last timed press.
				OnPressed(_currentPressedTime);

				_threadController.AddTask(() => _progressSprite.cachedGameObject.SetActive(false), Priority.MainThread);
			}
		}

		private void Initialize(byte count, float alpha)
		{
			// With no stack the button is cleared, and the count argument is ignored.
			if (_inventorySlot.ItemStack == null)
			{
				Clear();

				return;
			}

			_backgroundSprite.color = Color.white;
			// The suffix is reset before SetCount so that a "+" from an earlier large stack is not
			// kept.
			_suffix = string.Empty;

			if (count > 99)
			{
				count = 99;
				_suffix = "+";
			}

			SetCount(count);

			// The icon is drawn from the stack's item, with the item's damage used as the icon's
			// metadata and the stack's RGB used as its tint.
			Initialize(_inventorySlot.ItemStack.Item, _inventorySlot.ItemStack.ItemDamage, alpha, _inventorySlot.ItemStack.RGB);

			// Removes the anchors from both bars, so the height and width this class sets in code
			// stay as set.
			_progressSprite.SetAnchor((Transform)null);
			_durabilitySprite.SetAnchor((Transform)null);

			RefreshDurability();
		}

		private void OnClicked()
		{
			if (Clicked != null)
			{
				Clicked(this);
			}
		}

		private void RefreshDurability()
		{
			if (ItemStack == null)
			{
				return;
			}

			if (ItemStack.IsItemDamaged)
			{
				if (!_durabilitySprite.gameObject.activeSelf)
				{
					_durabilitySprite.gameObject.SetActive(true);
				}
				// The float cast avoids integer division. For example, max 100 and damage 60 give
				// 0.4, a bar at 40% width, coloured yellow.
				var durabilityScale = (float)(ItemStack.MaxDurability - ItemStack.ItemDamage) / ItemStack.MaxDurability;
				_durabilitySprite.SetVector2Scale(_initialDurabilitySpriteWidth * durabilityScale, _durabilitySprite.height);
				// The bar is red below 20% remaining, yellow below 50%, and green otherwise.
				_durabilitySprite.color = durabilityScale < 0.2 ? Color.red : durabilityScale < 0.5 ? Color.yellow : Color.green;
			}
			else
			{
				_durabilitySprite.gameObject.SetActive(false);
			}
		}
	}
}
