/*
 * Exposes the initializable protocol settings along with Update and UpdateRoom, which take the
 * same message types as its Initialize and UpdateRoom. The TexturePack enum is declared here too.
 */
using protocol;
using Uniject.Interface;

namespace Planet.Model.Options
{
    public interface ISetupProtocolSettingsUpdater : IReleasable
    {
        IInitializableSetupProtocolSettings ProtocolSettings { get; }
        void Update(pProtocolSettings protocolSettings);
        void UpdateRoom(pRoom room);
    }

    /// <summary>
    /// Values are fixed explicitly from 0 to 4, so each name keeps its number if members are
    /// reordered.
    /// </summary>
    public enum TexturePack
    {
        Default = 0,
        Medieval = 1,
        Modern = 2,
        Technology = 3,
        Tron = 4
    }
}
