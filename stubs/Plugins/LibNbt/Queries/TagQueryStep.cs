// Stand-in helper for LibNbt's TagQuery: one step of a tag path, a name and whether it may lie at any depth.
namespace LibNbt.Queries
{
	internal class TagQueryStep
	{
		public TagQueryStep(string name, bool anyDepth)
		{
			Name = name;
			AnyDepth = anyDepth;
		}

		public string Name { get; private set; }

		/// <summary>
		/// True after "//": the first tag of that name at or under the current one, the shallowest
		/// first. False after "/": a child of the current tag.
		/// </summary>
		public bool AnyDepth { get; private set; }
	}
}
