/*
 * Base for benchmark input events. Each subclass names its type, which is written first as a
 * 4-byte integer; Release returns null.
 */
using System.Collections.Generic;
using System.IO;
using Uniject.Interface;

namespace Planet.Service.UserInput.Benchmark
{
    public abstract class InputEventSerializer : IInputEventSerializer
    {
        protected abstract InputEventType Type { get; }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write((int)Type);
        }

        public virtual IList<IReleasable> Release()
        {
            return null;
        }
    }
}
