/*
 * Exposes a settable task-to-restart index, a Respawn event and a look-radius restore.
 */
using System;
using Uniject.Interface;

namespace Planet.Service.Tutorial
{
    public interface ITutorialServer : IReleasable
    {
        event Action Respawn;

        int TaskToRestart { get;
            set;
        }

        void RestoreLookRadius();
    }
}
