namespace Planet.Service.ChunkContent
{
    using System.Collections.Generic;
    using Planet.Model.Map;

    /// <summary>
    /// Hands out chunk contents and takes them back when they are disposed, so the block arrays
    /// of the loaded area are made once and reused. The pool keeps at most as many spare contents
    /// as the loaded area has chunks.
    /// </summary>
    public class ChunkContentFactory : IChunkContentFactory
    {
        private readonly Stack<IChunkContent> _free = new Stack<IChunkContent>();
        private uint _capacity;

        public IChunkContent Create()
        {
            IChunkContent content;
            lock (_free)
            {
                content = _free.Count > 0 ? _free.Pop() : null;
            }
            if (content == null)
            {
                content = new Model.Map.ChunkContent();
                content.Disposing += ContentOnDisposing;
            }
            return content;
        }

        /// <summary>
        /// The number of chunks of the loaded area; spare contents beyond it are let go.
        /// </summary>
        public void Resize(uint newCapacity)
        {
            lock (_free)
            {
                _capacity = newCapacity;
                while (_free.Count > _capacity)
                {
                    _free.Pop().Disposing -= ContentOnDisposing;
                }
            }
        }

        /// <summary>
        /// Lets every spare content go, so the next ones are made anew.
        /// </summary>
        public void Recreate()
        {
            lock (_free)
            {
                while (_free.Count > 0)
                {
                    _free.Pop().Disposing -= ContentOnDisposing;
                }
            }
        }

        private void ContentOnDisposing(IChunkContent content)
        {
            content.Reset();
            lock (_free)
            {
                if (_free.Count < _capacity && !_free.Contains(content))
                {
                    _free.Push(content);
                    return;
                }
            }
            content.Disposing -= ContentOnDisposing;
        }
    }
}
