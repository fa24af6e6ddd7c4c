// Stand-in for LibNbt's TagQuery: a parsed path of tag names such as "//Level/xPos".
using System.Collections.Generic;

namespace LibNbt.Queries
{
	public class TagQuery
	{
		/// <summary>
		/// Splits the path into steps, each a name after one slash ("/Name") or two ("//Name").
		/// The empty path has no step. A path that does not start with a slash reads as if it did.
		/// </summary>
		public TagQuery(string query)
		{
			Steps = new List<TagQueryStep>();
			if (string.IsNullOrEmpty(query)) return;
			var parts = (query[0] == '/' ? query.Substring(1) : query).Split('/');
			var anyDepth = false;
			foreach (var part in parts)
			{
				// An empty part is the second slash of "//": the next name may be at any depth.
				if (part.Length == 0)
				{
					anyDepth = true;
					continue;
				}
				Steps.Add(new TagQueryStep(part, anyDepth));
				anyDepth = false;
			}
		}

		internal List<TagQueryStep> Steps { get; private set; }
	}
}
