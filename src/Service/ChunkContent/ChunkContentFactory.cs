namespace Planet.Service.ChunkContent
{
    using System.Collections.Generic;
    using Planet.Model.Map;

    /// <summary>
    /// Makes chunk contents sized for the current world height, and takes back disposed ones to
    /// hand out again, keeping at most Capacity of them.
    /// </summary>
    public class ChunkContentFactory : IChunkContentFactory
    {
        private readonly Stack<IChunkContent> _free = new Stack<IChunkContent>();
        private readonly object _lock = new object();
        private uint _capacity;

        public IChunkContent Create()
        {
            lock (_lock)
            {
                if (_free.Count > 0)
                {
                    var content = _free.Pop();
                    content.Reset();
                    return content;
                }
            }

            var created = new Model.Map.ChunkContent();
            created.Disposing += OnDisposing;
            return created;
        }

        public void Resize(uint newCapacity)
        {
            lock (_lock)
            {
                _capacity = newCapacity;
                while (_free.Count > _capacity)
                {
                    _free.Pop().Disposing -= OnDisposing;
                }
            }
        }

        /// <summary>
        /// Drops the kept contents, so that the next ones are made for the present world height.
        /// </summary>
        public void Recreate()
        {
            lock (_lock)
            {
                while (_free.Count > 0)
                {
                    _free.Pop().Disposing -= OnDisposing;
                }
            }
        }

        private void OnDisposing(IChunkContent content)
        {
            lock (_lock)
            {
                if (_free.Count < _capacity && content.Blocks.Length == Chunk.BLOCKS_COUNT)
                {
                    _free.Push(content);
                    return;
                }
            }

            content.Disposing -= OnDisposing;
        }
    }
}
