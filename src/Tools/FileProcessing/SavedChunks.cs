/*
 * Keeps the set of chunk coordinates that have been saved. It persists them in the saved.chk file
 * as Data/Coords, a list of [x, z] int pairs. Load fills the set from the file; if there is no
 * file and the map type is Saved, it fills the set with a 10×10 block instead. Load returns the
 * live set itself, so later Add calls also show in the caller's reference. Save writes the whole
 * set back through the shared NBT processor.
 */
using System.Collections.Generic;

using LibNbt;
using LibNbt.Tags;

using Planet.Enums;
using Planet.Tools.Map;

using Uniject.Interface;

namespace Planet.Tools.FileProcessing
{
    public class SavedChunks : FileBase, ISavedChunks, IReleasable
    {
        /// <summary>
        /// A set, so re-adding a chunk that is already present changes nothing.
        /// </summary>
        private readonly HashSet<Vector2i> _savedChunks;

        private readonly INbtFileProcessor _nbtFileProcessor;

        public SavedChunks(INbtFileProcessor nbtFileProcessor)
        {
            _nbtFileProcessor = nbtFileProcessor;
            _savedChunks = new HashSet<Vector2i>();
        }
        public HashSet<Vector2i> Load(SingleplayerMapType mapType)
        {
            // The file is checked on disk; when it exists, its coordinates are added to whatever
            // the set already holds.
            if (Exists)
            {
                FileContents fileContents = LoadFile(SavedGame.SavedChunks.FullName);
                _nbtFileProcessor.LoadFile(fileContents.Contents, true, Vector2i.Zero);
                NbtFile file = _nbtFileProcessor.NbtFiles[Vector2i.Zero];
                var chunks = file.Query<NbtList>("//Data/Coords");
                // Each entry must be a list whose first two tags are ints holding x, then z. Any
                // other tag type makes the casts throw InvalidCastException.
                foreach (NbtTag chunk in chunks.Tags)
                {
                    var x = (NbtInt)((NbtList)chunk).Tags[0];
                    var z = (NbtInt)((NbtList)chunk).Tags[1];
                    _savedChunks.Add(new Vector2i(x.Value, z.Value));
                }
            }
            else if (mapType == SingleplayerMapType.Saved)
            {
                // Fills the coordinates (0,0) to (9,9), 100 entries. The block is square, so
                // swapping the argument order gives the same set.
                for (int za = 0; za < 10; za++)
                {
                    for (int xa = 0; xa < 10; xa++)
                    {
                        _savedChunks.Add(new Vector2i(za, xa));
                    }
                }
            }
            return _savedChunks;
        }

        public void Save()
        {
            // With an empty set nothing is written, and any existing file is left as it is.
            if (_savedChunks.Count == 0)
            {
                return;
            }
            var chunksTag = new NbtList("Coords");
            foreach (Vector2i chunk in _savedChunks)
            {
                // Each chunk becomes an unnamed list of two unnamed ints, in the x, z shape that
                // Load reads back.
                chunksTag.Tags.Add
                    (new NbtList
                     (null,
                      new List<NbtTag>
                      {
                          new NbtInt(null, chunk.X),
                          new NbtInt(null, chunk.Z)
                      },
                      NbtTagType.TAG_Int));
            }
            NbtFile file;
            // Reuses the file the processor already holds under Vector2i.Zero and replaces its
            // Coords list. Otherwise it creates a file with a new Data compound.
            if (!_nbtFileProcessor.NbtFiles.TryGetValue(Vector2i.Zero, out file))
            {
                file = _nbtFileProcessor.CreateFile(default(Vector2i));
                file.RootTag.Tags.Add(new NbtCompound("Data", new List<NbtTag> { chunksTag }));
            }
            else
            {
                file.RootTag.Query<NbtCompound>("//Data").Set("Coords", chunksTag);
            }
            _nbtFileProcessor.SaveCompressedFile(SavedGame.SavedChunks.FullName);
        }

        /// <summary>
        /// Duplicates in the list, or chunks already recorded, are absorbed by the set.
        /// </summary>
        public void Add(List<Vector2i> changedChunks)
        {
            for (int i = 0; i < changedChunks.Count; i++)
            {
                _savedChunks.Add(changedChunks[i]);
            }
        }

        public bool Contains(Vector2i coord)
        {
            return _savedChunks.Contains(coord);
        }

        #region ISavedChunks Members

        public bool Exists
        {
            get { return SavedGame.SavedChunks.Exists; }
        }

        #endregion

        #region Implementation of IReleasable

        public IList<IReleasable> Release()
        {
            return null;
        }

        #endregion
    }
}
