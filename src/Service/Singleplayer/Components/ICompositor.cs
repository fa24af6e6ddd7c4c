/*
 * Declares a component container. Components are added and removed by instance, checked for by
 * instance or by type, and retrieved by type as a single component or as a list.
 */
using System.Collections.Generic;

namespace Planet.Service.Singleplayer.Components
{
    public interface ICompositor
    {
        void AddComponent<T>(T component) where T : IComponent;

        bool Contains(IComponent component);
        bool Contains<T>();

        T GetComponent<T>();

        List<T> GetComponents<T>();

        void RemoveComponent<T>(T component) where T : IComponent;
    }
}
