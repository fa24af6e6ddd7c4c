/*
 * Holds a file's bytes as a MemoryStream together with the file coordinates they belong to. Null
 * bytes leave Contents null, and SetContents can swap in another stream later.
 */
using System.IO;

using Planet.Tools.Map;

namespace Planet.Tools.FileProcessing
{
    public class FileContents : IFileContents
    {
        public MemoryStream Contents { get; protected set; }

        public Vector2i Coordinates { get; private set; }


        public FileContents(byte[] contents, Vector2i fileCoords)
        {
            Coordinates = fileCoords;

            if (contents != null)
            {
                Contents = new MemoryStream(contents);
            }
        }

        public FileContents() { }


        public void SetContents(MemoryStream stream)
        {
            Contents = stream;
        }
    }
}
