/*
 * Caches processors that the Ninject kernel resolves by binding name. Each lookup checks the
 * dictionary first and asks the kernel through TryGet only on a miss, storing a non-null result in
 * both the dictionary and the list of all processors. A lookup that resolves to null is not
 * cached, so the next call asks the kernel again. Release hands back every cached processor and
 * empties both collections.
 */
using System.Collections.Generic;
using Ninject;
using Ninject.Planning.Bindings;
using Planet.Enums;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
    public class ProcessFactory<T> : IProcessFactory<T>, IReleasable where T : class, IReleasable
    {
        protected readonly IKernel Kernel;
        protected Dictionary<string, T> ActionProcesses = new Dictionary<string, T>();
        protected List<T> Processors = new List<T>();

        public ProcessFactory(IKernel kernel)
        {
            Kernel = kernel;
        }

        public List<T> GetAllProcessors()
        {
            // Returns a copy of the list, so callers can change it without affecting the cache.
            return new List<T>(Processors);
        }

        /// <summary>
        /// Each processor is cast with `as`, so one that is not a K becomes a null entry and the
        /// result has one entry per processor.
        /// </summary>
        public List<K> GetAllProcessors<K>() where K : class, IReleasable
        {
            List<K> result = new List<K>();
            foreach (T processor in Processors)
            {
                result.Add(processor as K);
            }
            return result;
        }

        public virtual T GetProcessor(string actionType)
        {
            if (ActionProcesses.ContainsKey(actionType))
            {
                return ActionProcesses[actionType];
            }
            T actionProcess = Kernel.TryGet<T>(actionType);
            if (actionProcess != null)
            {
                Processors.Add(actionProcess);
                ActionProcesses[actionType] = actionProcess;
            }
            return actionProcess;
        }

        /// <summary>
        /// Matches a binding by name. If the binding carries Singleplayer metadata, its GameType
        /// must be survival or creative as isSurvival selects; bindings without that metadata match
        /// either mode. The cache key is the name alone, so once a processor is cached the mode
        /// argument no longer changes the result.
        /// </summary>
        public virtual T GetProcessorByType(string actionType, bool isSurvival)
        {
            if (ActionProcesses.ContainsKey(actionType))
            {
                return ActionProcesses[actionType];
            }
            T actionProcess = Kernel.TryGet<T>(metadata =>
                metadata.Name == actionType &&
                (!metadata.Has(GameMode.Singleplayer.ToString()) || (isSurvival ? 
                    metadata.Get<GameType>(GameMode.Singleplayer.ToString()) == GameType.SingleplayerSurvival :
                    metadata.Get<GameType>(GameMode.Singleplayer.ToString()) == GameType.SingleplayerCreative)));
            if (actionProcess != null)
            {
                Processors.Add(actionProcess);
                ActionProcesses[actionType] = actionProcess;
            }
            return actionProcess;
        }


        /// <summary>
        /// Works like GetProcessor, but the cached or resolved T is cast with `as` to K, giving
        /// null when it is not a K. The T is cached either way.
        /// </summary>
        public virtual K GetProcessor<K>(string type) where K : class, IReleasable
        {
            K processor = null;
            if (ActionProcesses.ContainsKey(type))
            {
               processor = ActionProcesses[type] as K;
            }
            else
            {
                T actionProcess = Kernel.TryGet<T>(type);
                if (actionProcess != null)
                {
                    Processors.Add(actionProcess);
                    ActionProcesses[type] = actionProcess;
                    processor = actionProcess as K;
                }
            }
            return processor;
        }

        /// <summary>
        /// The returned list is built from the dictionary values. After the collections are
        /// cleared, later lookups resolve from the kernel again.
        /// </summary>
        public virtual IList<IReleasable> Release()
        {
            var processList = new List<IReleasable>();
            foreach (KeyValuePair<string, T> actionProcess in ActionProcesses)
            {
                processList.Add(actionProcess.Value);
            }
            Processors.Clear();
            ActionProcesses.Clear();
            return processList;
        }
    }
}
