/*
 * Gives access to the item catalogue in four ways: by numeric id, by name, as a full array, and as
 * lists of ids grouped by ItemCategory.
 */
using System.Collections.Generic;
using Planet.Enums;

namespace Planet.Model.Map.Item
{
    public interface IItemSet
    {
        Item this[int id] { get; }
        Item this[string name] { get; }
        Item[] Items { get; }
        Dictionary<ItemCategory, List<int>> ItemsByCategories { get; }
    }
}
