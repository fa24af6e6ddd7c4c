/*
 * Schedules one mob's AI tasks, once per call. Every third call it re-evaluates all entries:
 * running ones stay only if still compatible and ContinueExecuting holds, and idle ones start if
 * compatible and ShouldExecute holds. Calls in between only drop running tasks whose
 * ContinueExecuting fails. Newly chosen tasks get StartExecuting, then every running task gets
 * UpdateTask. Tasks whose MutexBits overlap can't run together unless the running one is
 * interruptible and the newcomer has the smaller priority number.
 */
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.AITask
{
	public class EntityAITasks : IEntityAITasks
	{
		private const int UpdateTickPeriod = 3;
		private int _tickCount;
		private readonly List<IEntityAITaskEntry> _taskEntries = new List<IEntityAITaskEntry>();
		private readonly List<IEntityAITaskEntry> _executingTaskEntries = new List<IEntityAITaskEntry>();

		public EntityAITasks()
		{
		}

		public void AddTask(int prority, IEntityAIBase aiTask)
		{
			this._taskEntries.Add(new EntityAITaskEntry(prority, aiTask));
		}

		/// <summary>
		/// Only the first matching entry is removed, and it is reset first if it was running.
		/// </summary>
		public void RemoveTask(EntityAIBase aiTask)
		{
			for (int i = 0; i < this._taskEntries.Count; i++)
			{
				IEntityAITaskEntry entry = this._taskEntries[i];
				if (entry == null)
				{
					continue;
				}

				IEntityAIBase entryAiBase = entry.Action;
				if (entryAiBase == aiTask)
				{
					if (this._executingTaskEntries.Contains(entry))
					{
						entryAiBase.ResetTask();
						this._executingTaskEntries.Remove(entry);
					}

					this._taskEntries.Remove(entry);
					return;
				}
			}
		}

		public void OnUpdateTasks()
		{
			// Tasks chosen in this pass are collected so StartExecuting runs after the scan
			// finishes.
			List<IEntityAITaskEntry> list = new List<IEntityAITaskEntry>();
			// Post-increment makes calls 0, 3, 6 and so on full passes.
			if (this._tickCount++ % UpdateTickPeriod == 0)
			{
				for (int index = 0; index < this._taskEntries.Count; ++index)
				{
					IEntityAITaskEntry entity = this._taskEntries[index];
					bool isExecuting = this._executingTaskEntries.Contains(entity);
					if (isExecuting)
					{
						if (this.CanUse(entity) && this.CanContinue(entity))
						{
							continue;
						}

						// Reset happens inside the loop, so later entries see the shorter running
						// list.
						entity.Action.ResetTask();
						this._executingTaskEntries.Remove(entity);
					}
					else if (this.CanUse(entity) && entity.Action.ShouldExecute())
					{
						list.Add(entity);
						this._executingTaskEntries.Add(entity);
					}
				}
			}
			else
			{
				for (int index = 0; index < this._executingTaskEntries.Count; ++index)
				{
					IEntityAITaskEntry entity = this._executingTaskEntries[index];
					if (entity.Action.ContinueExecuting())
						continue;
					entity.Action.ResetTask();
					this._executingTaskEntries.Remove(entity);
					// Steps back because Remove shifts the following entries down one place.
					--index;
				}
			}

			foreach (IEntityAITaskEntry aitaskentry in list)
			{
				aitaskentry.Action.StartExecuting();
			}

			// A task started in this call also gets its first UpdateTask in the same call.
			foreach (IEntityAITaskEntry aitaskentry in this._executingTaskEntries)
			{
				aitaskentry.Action.UpdateTask();
			}
		}

		private bool CanContinue(IEntityAITaskEntry aiTask)
		{
			return aiTask.Action.ContinueExecuting();
		}

		private bool CanUse(IEntityAITaskEntry aiTask)
		{
			for (int i = 0; i < this._executingTaskEntries.Count; ++i)
			{
				IEntityAITaskEntry entry = this._executingTaskEntries[i];
				if (entry == aiTask)
				{
					continue;
				}

				// With equal priority, any shared mutex bit blocks the candidate.
				if (aiTask.Priority >= entry.Priority)
				{
					if (!this.AreTasksCompatible(aiTask, entry))
					{
						return false;
					}
				}
				else if (!this.AreTasksCompatible(aiTask, entry) && !entry.Action.IsInterruptible)
				{
					return false;
				}
			}

			return true;
		}

		private bool AreTasksCompatible(IEntityAITaskEntry firstTask, IEntityAITaskEntry secondTask)
		{
			// Example: masks 1 and 5 share bit 1 and conflict; masks 2 and 5 share none and can
			// run together.
			return (firstTask.Action.MutexBits & secondTask.Action.MutexBits) == 0;
		}
	}
}
