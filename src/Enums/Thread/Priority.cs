namespace Planet.Enums.Thread {
	/// <summary>
	/// MainThread is -1, below the worker priorities. Lower numbers run sooner, with Highest at 0.
	/// </summary>
	public enum Priority {
		// Ahead of Highest; the worker queues clamp it to Highest's queue.
		Critical = -2,
		MainThread = -1,
		Highest = 0,
		High = 1,
		Normal = 2,
		BelowNormal = 3,
	}
}
