// Stands in for the Facebook SDK's Facebook.Unity callback delegates.
namespace Facebook.Unity {
	public delegate void InitDelegate ();

	public delegate void HideUnityDelegate (bool isUnityShown);

	public delegate void FacebookDelegate<T> (T result) where T : IResult;
}
