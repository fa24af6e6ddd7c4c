/*
 * Creates a singleplayer tile entity from a string name.
 */
using System;
using Uniject.Interface;

namespace Planet.Model.Singleplayer.TileEntity
{
    public interface ISingleplayerTileEntityFactory : IReleasable
    {
        ISingleplayerTileEntity CreateTileEntity(String name);
    }
}
