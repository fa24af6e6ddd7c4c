/*
 * Carries two block id and metadata pairs, one for a tree's trunk and one for its leaves, so
 * growing decorators can pass both choices as one value.
 */
using Planet.Tools.Map;

namespace Planet.Service.Singleplayer.ChunkContent.Biome {
    public struct TreeData {
        public byte TreeLogId;
        public byte LogMetadata;

        public byte LeafId;
        public byte LeafMetadata;

        public TreeData(byte treeLogId, byte logMetadata, byte leafId, byte leafMetadata) {
            TreeLogId = treeLogId;
            LogMetadata = logMetadata;

            LeafId = leafId;
            LeafMetadata = leafMetadata;
        }
    }
}
