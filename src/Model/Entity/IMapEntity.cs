/*
 * An entity on the map that can be shown or hidden.
 */
namespace Planet.Model.Entity
{
    public interface IMapEntity : IEntity
    {
        bool IsVisible { get; set; }
    }
}
