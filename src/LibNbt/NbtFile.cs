using System.Collections.Generic;
using LibNbt.Queries;
using LibNbt.Tags;
using Planet.Tools.Map;

namespace LibNbt
{
    /// <summary>
    /// Object representation of an NBT file.
    /// </summary>
    public class NbtFile
    {
        /// <summary>
        /// Instantiates a blank file from scratch
        /// </summary>
        public NbtFile()
        {
            // A blank file starts with an empty compound root, so RootTag is never null unless a
            // caller sets it.
            RootTag = new NbtCompound();
        }

        /// <summary>
        /// Instantiates a blank file with a root tag
        /// </summary>
        /// <param name="rootTag">Compound tag to use as root</param>
        public NbtFile(NbtCompound rootTag)
        {
            RootTag = rootTag;
        }

        /// <summary>
        /// The root tag of the file
        /// </summary>
        public NbtCompound RootTag { get; set; }

// ReSharper disable once InconsistentNaming
        private Vector2i? _coords;

        /// <summary>
        /// X and Z position of the chunk in a region
        /// </summary>
        public Vector2i Coords
        {
            // Worked out once, on first read, from the xPos/zPos tags. Later changes to those tags
            // do not change Coords, and NbtFileProcessor keys its dictionary by this value.
            get { return _coords ?? (_coords = new Vector2i(XPos, ZPos)).Value; }
        }

        /// <summary>
        /// Z position of the chunk in a region
        /// </summary>
        private int ZPos
        {
            get
            {
                var result = 0;
                // A missing position tag may either throw KeyNotFoundException or return null;
                // both cases give 0.
                try
                {
                    var tag = Query<NbtInt>("//Level/zPos");
                    result = tag == null ? 0 : tag.Value;
                }
                catch (KeyNotFoundException)
                {
                }
                return result;
            }
        }

        /// <summary>
        /// X position of the chunk in a region
        /// </summary>
        private int XPos
        {
            get
            {
                var result = 0;
                // A missing position tag may either throw KeyNotFoundException or return null;
                // both cases give 0.
                try
                {
                    var tag = Query<NbtInt>("//Level/xPos");
                    result = tag == null ? 0 : tag.Value;
                }
                catch (KeyNotFoundException)
                {
                }
                return result;
            }
        }

        /// <summary>
        /// Runs an XPath-like query against the root tag
        /// </summary>
        /// <param name="query">The query to run</param>
        /// <returns>The first tag to match the query</returns>
        public NbtTag Query(string query)
        {
            return Query<NbtTag>(query);
        }

        /// <summary>
        /// Runs an XPath-like query against the root tag
        /// </summary>
        /// <typeparam name="T">The expected tag type.</typeparam>
        /// <param name="query">The query to run</param>
        /// <returns>The first tag to match the query</returns>
        public T Query<T>(string query) where T : NbtTag
        {
            var tagQuery = new TagQuery(query);
            return RootTag.Query<T>(tagQuery);
        }

        /// <summary>
        /// Tests if a query matches any tags of specified type
        /// </summary>
        /// <typeparam name="T">Type of tag to search for</typeparam>
        /// <param name="query">Query to execute</param>
        /// <returns>True if the query matched a tag of the specified type</returns>
        public bool Contains<T>(string query) where T : NbtTag
        {
            // Any exception the query throws, of any type, gives false.
            try
            {
                return Query<T>(query) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tests of a query matches any tags
        /// </summary>
        /// <param name="query">Query to execute</param>
        /// <returns>True if the query matched a tag</returns>
        public bool Contains(string query)
        {
            // Any exception the query throws, of any type, gives false.
            try
            {
                return Query(query) != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
