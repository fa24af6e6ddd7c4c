// Part of the Uniject stand-in: a factory of one service, resolved from the kernel at each call.
namespace Uniject {
	public interface IGenericFactory<T> : IFactory {
		T Create ();

		/// <summary>Resolves the binding of that name; the services it asks for see it as a named ancestor.</summary>
		T Create (string name);
	}
}
