// Part of the engine stand-in (UnityEngine): kinds of log messages.
namespace UnityEngine {
	public enum LogType {
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}
}
