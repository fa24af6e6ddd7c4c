using Planet.Controller;
using Planet.Controller.Audio;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.ToolButton
{
	/// <summary>
	/// Tool button with a sign of its own, such as the outline of an armor piece, shown while the
	/// slot is empty.
	/// </summary>
	public class IconToolButton : ToolButton, IIconToolButton
	{
		[Specify("Icon")]
		private UISprite _icon;

		public IconToolButton([Resource("Prefabs/View/Shared/IconToolButton")] TestableGameObject obj, IBlockSet blockSet, IDelayedStartLauncher delayedStartLauncher, IAudioController audioController, IThreadController threadController, IAtlasResources atlasResources)
			: base(obj, blockSet, delayedStartLauncher, audioController, threadController, atlasResources)
		{
		}

		public void ShowIcon()
		{
			_icon.enabled = true;
		}

		public void HideIcon()
		{
			_icon.enabled = false;
		}

		public void SetIconSprite(string sprite)
		{
			_icon.spriteName = sprite;
		}
	}
}
