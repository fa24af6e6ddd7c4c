/*
 * Adapts finger input to the keyboard input service interface. Every select, dig, build and drag
 * event is forwarded by adding and removing handlers directly on the injected finger input
 * service, and the dead-area, dig-finish and using-mode setters also pass straight through to it.
 * Its own behaviour runs per frame: the constructor hooks the event service's Update, and each
 * update raises EscapePressed when Escape is released and Lock is false. Enable and Disable only
 * toggle Lock, so they gate Escape but not the forwarded finger events.
 */
using System;
using System.Collections.Generic;
using Planet.Service.UserInput;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.Service
{
	public class KeyboardInputService : TestableComponent, IKeyboardInputService
	{
		private const float DoublePressTime = 0.5f;

		private Vector2 _rotationAngle = Vector2.zero;
		private float _spaceButtonPressedTime;
		public KeyboardInputService([Specify(Path = "Scripts")] TestableGameObject obj, 
			IFingerInputService fingerInputService, IUnityEventService eventService) : base(obj)
		{
			FingerInputService = fingerInputService;

			// Subscribing here starts Escape polling as soon as the object is built, before any
			// Enable call. Lock defaults to false, so Escape is live from the start.
			eventService.Update += EventServiceOnUpdate;
		}

		/// <summary>
		/// A handler added here is stored on FingerInputService and fires from there; this class
		/// never raises the forwarded events itself.
		/// </summary>
		public event Action<bool, Vector2> Select
		{
			add { FingerInputService.Select += value; }
			remove { FingerInputService.Select -= value; }
		}

		public event Action DigStop
		{
			add { FingerInputService.DigStop += value; }
			remove { FingerInputService.DigStop -= value; }
		}

		public event Action<Vector2, DigEventArgs> Dig
		{
			add { FingerInputService.Dig += value; }
			remove { FingerInputService.Dig -= value; }
		}

		public event Action<Vector2> Build
		{
			add { FingerInputService.Build += value; }
			remove { FingerInputService.Build -= value; }
		}

		public event Action<Vector2> DigStart
		{
			add { FingerInputService.DigStart += value; }
			remove { FingerInputService.DigStart -= value; }
		}

		public event Action<Vector2> DragBegin
		{
			add { FingerInputService.DragBegin += value; }
			remove { FingerInputService.DragBegin -= value; }
		}

		public event Action<Vector2> DragMove
		{
			add { FingerInputService.DragMove += value; }
			remove { FingerInputService.DragMove -= value; }
		}

		public event Action<Vector2> DragEnd
		{
			add { FingerInputService.DragEnd += value; }
			remove { FingerInputService.DragEnd -= value; }
		}

		protected IFingerInputService FingerInputService { get; set; }

		public void EventServiceOnUpdate()
		{
			// GetKeyUp is true only in the frame the key is released, so holding Escape raises
			// EscapePressed once rather than every frame.
			if (!Lock && UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			{
				OnEscapePressed();
			}
		}

		public Vector2 RotationAngle
		{
			get { return _rotationAngle; }
			set { _rotationAngle = value; }
		}

		public bool Lock { get; set; }

		public event Action EscapePressed;

		private void OnEscapePressed()
		{
			// Copying to a local keeps the null check and the call on the same delegate even if a
			// handler unsubscribes in between.
			var handler = EscapePressed;
			if (handler != null) handler();
		}

		public void Enable()
		{
			// Enable clears Lock and Disable sets it, so Lock is true while keyboard input is off.
			Lock = false;
		}

		public void Disable()
		{
			Lock = true;
		}

		public void FinishDig(float elapsedTime)
		{
			FingerInputService.FinishDig(elapsedTime);
		}

		public void SetControlsDeadAreas(IEnumerable<Rect> rects)
		{
			FingerInputService.SetControlsDeadAreas(rects);
		}

		public void SetDeadAreas(List<Rect> rects)
		{
			FingerInputService.SetDeadAreas(rects);
		}

		public void SetChatDeadAreaEnabled(bool state)
		{
			FingerInputService.SetChatDeadAreaEnabled(state);
		}

		public void SetIsNewBlockSelected(bool isNewBlock)
		{
			FingerInputService.SetIsNewBlockSelected(isNewBlock);
		}

		public void SetUsingMode(bool isUsing = false)
		{
			FingerInputService.SetUsingMode(isUsing);
		}
	}
}
