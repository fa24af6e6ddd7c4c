/*
 * Spawn zone highlighter contract: update from a map and show, show, hide and destroy, with
 * displayed and enabled flags.
 */
using Planet.Model.Map;

namespace Planet.View.Game.SpawnZoneHighlighter
{
	public interface ISpawnZoneHighlighter
	{
		void UpdateAndShow(IMap map);
		void Show();
		void Hide();
		void Destroy();
		bool IsDisplayed { get; }
		bool IsEnabled { get; set; }
	}
}
