/*
 * List item that also lets callers set its icon sprite by name.
 */
namespace Planet.View.Game.Shared.ListItem.IconListItem
{
	public interface IIconListItem : IListItem
	{
		void SetIconSpriteName(string value);

	}
}
