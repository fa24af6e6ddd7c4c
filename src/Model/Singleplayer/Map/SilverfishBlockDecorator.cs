/*
 * Reports silverfish as the only entity type tied to this block, building a new list on each call.
 */
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Singleplayer.Map
{
	public class SilverfishBlockDecorator: BlockDecorator
    {
		public SilverfishBlockDecorator()
		{
		}
		public override List<pMapEntityType> GetEntityTypes()
        {
            return new List<pMapEntityType>{pMapEntityType.Silverfish};
        }
    }
}
