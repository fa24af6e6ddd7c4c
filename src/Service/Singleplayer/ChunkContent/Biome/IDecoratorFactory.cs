/*
 * Declares creation of an IDecorator for a given DecoratorType.
 */
using Planet.Enums;
using Planet.Service.Singleplayer.ChunkContent.Generator;

namespace Planet.Service.Singleplayer.ChunkContent.Biome
{
    public interface IDecoratorFactory
    {
        IDecorator CreateDecorator(DecoratorType type);
    }
}
