/*
 * Runs the AutoSaveChunks handlers on a below-normal-priority background thread: once right after
 * Start, then again after each wait, until Stop sets the terminate flag and signals the event so
 * that a pending wait ends early and the loop exits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
	public class AutoSaver : IAutoSaver
	{
		private bool _saving;
		private bool _terminate;
		private readonly AutoResetEvent _threadEvent = new AutoResetEvent(false);
		private readonly Thread _autoSaveThread;
		private const int AutoSaveSeconds = 15000;

		public AutoSaver()
		{
			_autoSaveThread = new Thread(AutoSaveProcess)
			{
				Priority = ThreadPriority.BelowNormal
			};
		}

		public event Action AutoSaveChunks;

		public void Start()
		{
			_terminate = false;
			_autoSaveThread.Start();
		}

		public void Stop()
		{
			_terminate = true;
			_threadEvent.Set();
		}


		public IList<IReleasable> Release()
		{
			Stop();
			// Join waits after Stop, so a save in progress finishes before release.
			if (_autoSaveThread.IsAlive) _autoSaveThread.Join();
			return null;
		}

		private void AutoSave()
		{
			_saving = true;
			if (AutoSaveChunks != null)
			{
				AutoSaveChunks();
			}
			_saving = false;
		}

		private void AutoSaveProcess()
		{
			while (_terminate == false)
			{
				if (_saving == false)
				{
					AutoSave();
				}
				// WaitOne takes milliseconds, so 15000 waits up to 15 seconds unless Stop signals
				// first.
				_threadEvent.WaitOne(AutoSaveSeconds);
			}
		}
	}
}
