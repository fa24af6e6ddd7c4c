// Stands in for the Facebook SDK's Facebook.Unity result interfaces: what a call answers.
namespace Facebook.Unity {
	public interface IResult {
		// Null on success, else what went wrong.
		string Error { get; }

		// The answer as the service sent it (JSON text).
		string RawResult { get; }
	}

	public interface ILoginResult : IResult {
	}

	public interface IShareResult : IResult {
	}

	public interface IAppRequestResult : IResult {
	}

	public interface IGraphResult : IResult {
	}
}
