// Stand-in for LibNbt's TagQuery: a parsed path of tag names such as "//Level/xPos".
using System.Collections.Generic;

namespace LibNbt.Queries
{
	public class TagQuery
	{
		/// <summary>
		/// Splits the path at each '/', less the one it starts with: "//Level/xPos" gives the
		/// steps "", "Level", "xPos" (an unnamed tag, then its child Level, then Level's child xPos);
		/// "/RGB" gives the one step "RGB"; the empty path gives no step, the tag itself.
		/// </summary>
		public TagQuery(string query)
		{
			var steps = new List<string>();
			if (!string.IsNullOrEmpty(query))
			{
				steps.AddRange((query[0] == '/' ? query.Substring(1) : query).Split('/'));
			}
			Steps = steps;
		}

		internal List<string> Steps { get; private set; }
	}
}
