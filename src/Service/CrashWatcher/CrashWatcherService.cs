/*
 * Detects an unclean previous exit through the persisted ApplicationIsStarted flag and reacts to
 * memory warnings. The flag is set true at startup and when focus is gained, and false on quit and
 * when focus is lost. It is saved each time. If the flag is still true at startup, the last
 * session ended without clearing it. That case is treated as a crash: the chunklet look radius is
 * lowered and analytics are logged. A memory warning is logged to analytics once, then a garbage
 * collection and an unload of unused assets are forced.
 */
using System;
using System.Collections.Generic;

using Planet.Service.Options;
using Planet.Tools;

using UnityEngine;
using UnityEngine.Profiling;
using Uniject;
using Uniject.Impl;

namespace Planet.Service.CrashWatcher
{
	public class CrashWatcherService : TestableComponent, ICrashWatcherService
	{
		private readonly IOptionsService _optionsService;

		[Specify]
		private readonly Planet.View.CrashWatcher.CrashWatcher _crashWatcher;

		public CrashWatcherService(
			[Resource("Prefabs/CrashWatcher")] TestableGameObject obj,
			IOptionsService optionsService,
			IUnityEventService eventService) : base(obj)
		{
			// ApplicationStarted is called last because it reads and writes the options service
			// assigned just before it.
			_crashWatcher.MemoryWarning += OnMemoryWarning;
			_crashWatcher.CrachedLastTime += ApplicationCrashedLastTime;
			_optionsService = optionsService;
			eventService.ApplicationQuit += EventServiceOnApplicationQuit;
			eventService.ApplicationFocus += EventServiceOnApplicationFocus;
			ApplicationStarted();
		}

		public bool CrashedLastTime { get; private set; }

		public bool DontShowRateUs { get; private set; }

		public int FinalLookRadius { get; private set; }

		public int StartLookRadius { get; private set; }
		
		public void ResetCrashFlag()
		{
			CrashedLastTime = false;
		}

		private void ApplicationCrashedLastTime()
		{
			SLogger.LogError(SLogger.LogComponents.Errors, "Crash Watcher Service - ApplicationCrashedLastTime! ");
			
			CrashedLastTime = true;
			DontShowRateUs = true;
			// StartLookRadius keeps the radius before the decrement and FinalLookRadius keeps the
			// value after it. For example, 5 gives 5 and 4, while 2 gives 2 and 2.
			StartLookRadius = FinalLookRadius = _optionsService.Options.ChunkletLookRadius;
			DecrementChunkletLookRadius();
			FinalLookRadius = _optionsService.Options.ChunkletLookRadius;

			AnalyticsWrapper.LogEventWithParameters("ApplicationCrashedLastTime", new Dictionary<string, string>
			{
				{"DeviceModel", SystemInfo.deviceModel},
				{"OSversion", SystemInfo.operatingSystem},
				{"SystemMemory", SystemInfo.systemMemorySize.ToString()}
			});
		}

		private void EventServiceOnApplicationQuit()
		{
			SLogger.Log(SLogger.LogComponents.IO, () => "OnApplicationQuit");
			SLogger.Log(SLogger.LogComponents.Errors, () => "Crash Watcher Service - ApplicationEnterBackground 1! " + _optionsService.Options.ApplicationIsStarted);
			_optionsService.SetApplicationIsStarted(false);
			_optionsService.Save();
			SLogger.Log(SLogger.LogComponents.Errors, () => "Crash Watcher Service - ApplicationEnterBackground 2! " + _optionsService.Options.ApplicationIsStarted);
		}

		private void OnMemoryWarning()
		{
			// Unsubscribes first, so the analytics event is sent at most once per service
			// instance.
			_crashWatcher.MemoryWarning -= OnMemoryWarning;

			AnalyticsWrapper.LogEventWithParameters("MemoryWarning", new Dictionary<string, string>
			{
				{"DeviceModel", SystemInfo.deviceModel},
				{"OSversion", SystemInfo.operatingSystem},
				{"UnusedMemory", Profiler.GetTotalUnusedReservedMemoryLong().ToString()},
				{"AllocatedMemory", Profiler.GetTotalAllocatedMemoryLong().ToString()},
				{"ReservedMemory", Profiler.GetTotalReservedMemoryLong().ToString()},
				{"SystemMemory", SystemInfo.systemMemorySize.ToString()}
			});

			GC.Collect();
			Resources.UnloadUnusedAssets();
		}

		public void EventServiceOnApplicationFocus(bool focusStatus)
		{
			SLogger.Log(SLogger.LogComponents.IO, () => "OnApplicationFocus: " + focusStatus);
			_optionsService.SetApplicationIsStarted(focusStatus);
			_optionsService.Save();
		}

		private void ApplicationStarted()
		{
			SLogger.Log(SLogger.LogComponents.IO, () => "ApplicationStarted");
			SLogger.Log(SLogger.LogComponents.Errors, () => "Crash Watcher Service - ApplicationStarted 1! " + _optionsService.Options.ApplicationIsStarted);
			
			// The flag still being true from the previous session means it was never cleared by a
			// quit or a focus loss.
			if (_optionsService.Options.ApplicationIsStarted)
			{
				ApplicationCrashedLastTime();
			}
			
			_optionsService.SetApplicationIsStarted(true);
			_optionsService.Save();
			SLogger.Log(SLogger.LogComponents.Errors, () => "Crash Watcher Service - ApplicationStarted 2! " + _optionsService.Options.ApplicationIsStarted);
		}

		private void DecrementChunkletLookRadius()
		{
			// The radius is lowered one step per detected crash and never drops below 2 through
			// this path.
			if (_optionsService.Options.ChunkletLookRadius > 2)
			{
				SLogger.Log(SLogger.LogComponents.Errors, () => "Crash Watcher Service - DecrementChunkletLookRadius! " + _optionsService.Options.ApplicationIsStarted);
				_optionsService.SetChunkletLookRadius(_optionsService.Options.ChunkletLookRadius - 1);
				_optionsService.Save();
			}
		}
	}
}
