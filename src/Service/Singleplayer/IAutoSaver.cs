/*
 * A releasable saver with Start and Stop methods and an AutoSaveChunks event.
 */
using System;
using Uniject.Interface;

namespace Planet.Service.Singleplayer
{
    public interface IAutoSaver: IReleasable
    {
        void Stop();

        void Start();

        event Action AutoSaveChunks;
    }
}
