/*
 * Base for windows kept on a shared view stack, handling show, hide, close, the escape key and the
 * ad banner. A stackable show hides the current top window, moves this controller to the top and
 * then shows its view; a stackable close pops it, hides it and re-shows whatever is now on top.
 * ProcessingEscape records whether the escape handler is attached, so ProcessEscape can be called
 * repeatedly without double subscription. A forcible close bypasses the stack and clears Closed
 * subscribers instead of notifying them.
 */
using System;

using Planet.View;
using Planet.Controller.Shared.AdsTools;

namespace Planet.Controller
{
	public abstract class InteractableViewController : ViewController, IInteractableViewController
	{
		public event Action Closed;

		protected InteractableViewController(IViewStack viewStack, IAdsToolsController adsToolsController, IInteractableView view)
			: base(view)
		{
			ViewStack = viewStack;
			AdsToolsController = adsToolsController;
		}

		protected IAdsToolsController AdsToolsController { get; private set; }

		protected bool IsOnTop
		{
			get
			{
				// An empty stack counts as not on top, so Peek is never called on it.
				if (ViewStack.Count == 0)
				{
					return false;
				}
				return ViewStack.Peek() == this;
			}
		}

		protected virtual bool ShowAds
		{
			get { return false; }
		}

		protected IViewStack ViewStack { get; private set; }

		public virtual void Hide()
		{
			ProcessEscape(false);
			// Hides the view without touching the stack or raising Closed.
			base.Close();
		}

		public virtual void OnModalWindowClosed()
		{
			SetAdsState();
			ProcessEscape(true);
		}

		public virtual void OnModalWindowShown()
		{
			ProcessEscape(false);
		}

		public virtual void ShowView(bool nonStackable)
		{
			// Stored even when the view is already shown, so the next Close follows the latest
			// mode.
			_isStackable = !nonStackable;

			if (View.IsShown)
			{
				return;
			}

			if (!nonStackable && !IsOnTop)
			{
				if (ViewStack.Any())
				{
					ViewStack.Peek().Hide();
				}
				// Removing any lower entry before the push keeps this controller on the stack
				// once.
				if (ViewStack.Contains(this))
				{
					ViewStack.Remove(this);
				}
				ViewStack.Push(this);
			}

			ProcessEscape(true);
			base.ShowView();
			SetAdsState();
		}

		public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
		{
			Closed = null;

			((IInteractableView)View).EscapePressed -= OnEscapePressed;

			return base.Release();
		}

		public override void Close(bool forcibly = false)
		{
			// A stackable close acts only when this controller is on top; from a lower position
			// nothing happens and Closed is not raised.
			if (ViewStack.Any() && _isStackable && ! forcibly)
			{
				if (ViewStack.Peek() == this)
				{
					ViewStack.Pop().Hide();
					if (ViewStack.Any())
					{
						ViewStack.Peek().ShowView();
					}
					OnClosed();
				}
			}
			else
			{
				Hide();

				if (! forcibly)
				{
					OnClosed();
				}
				else
				{
					OnForciblyClosed();
				}
			}
		}

		public sealed override void ShowView()
		{
			ShowView(false);
		}

		protected virtual void OnEscapePressed()
		{
			Close();
		}

		protected virtual void OnClosed()
		{
			if (Closed != null)
			{
				Closed();
			}
		}

		protected void ProcessEscape(bool process)
		{
			// Skips when the state already matches, so the handler is never added or removed
			// twice.
			if (ProcessingEscape == process)
			{
				return;
			}

			ProcessingEscape = process;

			if (process)
			{
				((IInteractableView)View).EscapePressed += OnEscapePressed;
			}
			else
			{
				((IInteractableView)View).EscapePressed -= OnEscapePressed;
			}
		}

		protected void SetAdsState()
		{
			if (ShowAds)
			{
				AdsToolsController.ShowBanner();
			}
			else
			{
				// ShowAds is false unless a subclass overrides it, so by default the banner is
				// hidden and the ads tool closed.
				AdsToolsController.HideBanner();
				AdsToolsController.Close();
			}
		}

		protected void OnForciblyClosed()
		{
			Closed = null;
		}

		private bool _isStackable;

		protected bool ProcessingEscape;
	}
}
