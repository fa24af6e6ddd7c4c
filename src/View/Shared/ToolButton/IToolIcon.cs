/*
 * Releasable icon made of UITexture sprites, initialized from an Item with short metadata, alpha
 * defaulting to 1 and rgb defaulting to 0.
 */
using Planet.Model.Map.Item;
using Planet.View.Game.Shared;
using Uniject;
using Uniject.Interface;

namespace Planet.View.Shared.ToolButton
{
    public interface IToolIcon : IRuntimeInstantiatedItem, IReleasable
    {
        UITexture[] Sprites { get; }

        void Initialize(Item item, short metaData, float alpha = 1, int rgb = 0);
    }
}
