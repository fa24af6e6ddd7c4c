/*
 * A mob with a name and a type. Applying an item id and metadata to it returns the result.
 */
using Planet.Enums;

namespace Planet.Model.Entity
{
    public interface IMobEntity : ILivingMapEntity
    {
        string Name { get; }
        MobType Type { get; }

        ApplyItemResult ApplyItem(short itemId, short metadata);
    }
}
