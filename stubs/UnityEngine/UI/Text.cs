// Part of the engine stand-in: a UI text element holding its text, colour and material; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = string.Empty;

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public Material material { get; set; }
	}
}
