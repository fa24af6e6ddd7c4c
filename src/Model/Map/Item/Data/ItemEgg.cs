/*
 * Declares the egg as a plain item that stacks to at most 16.
 */
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    public class ItemEgg : Item
    {
        public ItemEgg(short id) : base(id)
        {
            MaxStackSize = 16;
        }
    }
}
