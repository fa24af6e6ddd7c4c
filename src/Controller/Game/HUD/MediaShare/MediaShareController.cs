/*
 * Controls the media-share HUD widget by passing recording and layout commands straight to its
 * view and re-raising the view's action events to the controller's own subscribers. The view
 * raises an action, ViewOnActionPerformed receives it, and OnActionPerformed passes it to
 * ActionPerformed. Showing the widget reads the service's recording flag at that moment, so the
 * view opens in the matching state.
 */
using System;
using System.Collections.Generic;
using Planet.Service.MediaShare;
using Planet.View.Game.HUD.MediaShare;
using UnityEngine;
using Uniject.Interface;

namespace Planet.Controller.Game.HUD.MediaShare
{
	internal class MediaShareController : WidgetController, IMediaShareController
	{
		private readonly IMediaShareService _mediaShareService;
		private readonly IMediaShareView _view;
		
		public MediaShareController(IMediaShareView view, IMediaShareService mediaShareService) : base(view)
		{
			_view = view;
			_mediaShareService = mediaShareService;
			_view.ActionPerformed += ViewOnActionPerformed;
		}
		public event Action<MediaShareAction> ActionPerformed;

		public void EnableRecordingVideo()
		{
			_view.EnableRecordingVideo();
		}

		public void ResetVideoRecording()
		{
			_view.ResetVideoRecording();
		}

		public void SetOffset(bool enable)
		{
			_view.SetOffset(enable);
		}

		public void SetParent(Transform parent)
		{
			_view.SetParent(parent);
		}

		public void StopRecording()
		{
			_view.StopRecording();
		}
		
		public void Disable()
		{
			_view.Disable();
		}
		
		public override void ShowView()
		{
			// IsVideoRecording is read each time the widget is shown, not cached.
			_view.Show(_mediaShareService.IsVideoRecording);
		}

		public override IList<IReleasable> Release()
		{
			// Subscribers are dropped before the base release so no outside handler is called once
			// the controller is released.
			ActionPerformed = null;
			return base.Release();
		}
		
		private void ViewOnActionPerformed(MediaShareAction mediaShareAction)
		{
			OnActionPerformed(mediaShareAction);
		}

		protected virtual void OnActionPerformed(MediaShareAction mediaShareAction)
		{
			// The handler is copied to a local first, so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			Action<MediaShareAction> handler = ActionPerformed;
			if (handler != null) handler(mediaShareAction);
		}
	}
}
