/*
 * Pairs chunk coordinates with a MemoryStream of contents, which SetContents replaces.
 */
using Planet.Tools.Map;
using System.IO;

namespace Planet.Tools.FileProcessing
{
    public interface IFileContents
    {
        Vector2i Coordinates { get; }

        MemoryStream Contents { get; }

        void SetContents(MemoryStream stream);
    }
}
