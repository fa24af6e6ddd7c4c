using System.Collections.Generic;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using Uniject.Interface;

namespace Planet.Service.Singleplayer.ActionProcessor
{
	/// <summary>
	/// Base for local action handlers. Process applies one ProtoAction and returns the chunks it
	/// changed, or null when no chunk needs rebuilding.
	/// </summary>
	public abstract class BaseActionProcess : IBaseActionProcess
	{
		protected IProcessEventService ProcessEventService;

		protected BaseActionProcess(IProcessEventService processEventService)
		{
			ProcessEventService = processEventService;
		}

		/// <summary>
		/// Executes the action in the local environment.
		/// </summary>
		/// <returns>List of altered chunks by the action</returns>
		public abstract List<Vector2i> Process(ProtoAction action);

		/// <summary>
		/// Returns a fresh list so subclasses can append their own releasables to it.
		/// </summary>
		public virtual IList<IReleasable> Release()
		{
			return new List<IReleasable>();
		}
	}
}
