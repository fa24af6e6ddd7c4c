/*
 * Registers the injected IApplyToBlock processors with the ProcessFactory base and hands them over
 * on release.
 */
using System.Collections.Generic;
using Ninject;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor.ApplyToBlock
{
    public class ApplyBlockFactory : ProcessFactory<IApplyToBlock>
    {
        private readonly List<IApplyToBlock> _applyToBlocks;

        public ApplyBlockFactory(IKernel kernel,
                                 IApplyToBlock[] processors) : base(kernel)
        {
            _applyToBlocks = new List<IApplyToBlock>(processors);
            Processors = new List<IApplyToBlock>(_applyToBlocks);
        }

        /// <summary>
        /// Adds every held processor to the list from base.Release, then clears its own list so a
        /// second Release adds none again; Processors is a separate copy.
        /// </summary>
        public override IList<IReleasable> Release()
        {
            var readyToRelease = base.Release();
            foreach(var applyToBlock in _applyToBlocks)
            {
                readyToRelease.Add(applyToBlock);
            }
            _applyToBlocks.Clear();
            return readyToRelease;
        }
    }
}
