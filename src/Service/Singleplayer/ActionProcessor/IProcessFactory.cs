/*
 * Declares a releasable lookup of processors of type T, which must be a releasable class.
 * Processors are fetched all together, by a string type, or by action type plus a survival flag.
 * Generic overloads return the narrower type K.
 */
using System.Collections.Generic;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public interface IProcessFactory<T> : IReleasable where T : class, IReleasable
    {
        List<T> GetAllProcessors();

        List<K> GetAllProcessors<K>() where K : class, IReleasable;

        T GetProcessor(string type);

        K GetProcessor<K>(string type) where K : class, IReleasable;

        T GetProcessorByType(string actionType, bool isSurvival);
    }
}
