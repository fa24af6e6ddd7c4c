using Uniject.Interface;

namespace Planet
{
    /// <summary>
    /// Resolves instances of T, optionally by binding name, and releases them.
    /// </summary>
    public interface IGenericFactory<T>
    {
        T Create();

        T Create(string name);

        void Release(IReleasable releasable);
    }
}
