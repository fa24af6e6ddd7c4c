/*
 * Adds Initialize, taking a pProtocolSettings message, and UpdateRoom, taking a pRoom, to the
 * read-only settings view.
 */
using protocol;
using Uniject.Interface;

namespace Planet.Model.Options
{
    public interface IInitializableSetupProtocolSettings : ISetupProtocolSettings, IReleasable
    {
        void Initialize(pProtocolSettings protocolSettings);
        void UpdateRoom(pRoom room);
    }
}
