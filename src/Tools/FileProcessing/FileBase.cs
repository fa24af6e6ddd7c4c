/*
 * Base for the save-file readers. A static saved game is set once by Init and shared by all
 * subclasses. Helpers turn coordinates into file coordinates and a file name, and LoadFile reads a
 * whole file into a FileContents.
 */
using System.IO;

using Planet.Tools.Map;

namespace Planet.Tools.FileProcessing
{
    public class FileBase
    {
        protected static ISavedGame SavedGame { get; private set; }


        public FileBase() { }


        public static Vector2i GetFileCoords(Vector2i coords)
        {
            // Shifting right by 5 divides by 32 and rounds down, so coords (40, -1) give file
            // coords (1, -1).
            return new Vector2i(coords.X >> 5, coords.Z >> 5);
        }

        public static string GetFileName(Vector2i fileCoords)
        {
            return string.Format("/r.{0}.{1}.mcr", fileCoords.X, fileCoords.Z);
        }

        public static void Init(ISavedGame savedGame)
        {
            SavedGame = savedGame;
        }

        protected FileContents LoadFile(string filePath)
        {
            // A missing file gives null bytes, so the returned FileContents has a null Contents
            // stream.
            byte[] bytes = File.Exists(filePath) ? File.ReadAllBytes(filePath) : null;

            return new FileContents(bytes, Vector2i.Zero);
        }
    }
}
