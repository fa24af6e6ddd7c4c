/*
 * Draws an item's icon from textures in a prefab, picking one of three layouts from the item's
 * block type: one flat texture, a three-face cube, or a six-texture stair shape. Cube and stair
 * layouts take their faces from the item's preview UVs and darken the side faces to look shaded.
 * The top face, and the side faces' height and position, are adjusted by the block's
 * IconLocalYScale, so shorter blocks look squashed. The original positions and height are captured
 * in the constructor, so each redraw starts from the prefab layout rather than from the last one.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;

namespace Planet.View.Shared.ToolButton
{
	public class ToolIcon : RuntimeInstantiatedItem, IToolIcon
	{
		//// ReSharper disable InconsistentNaming
		[Specify("IconContainer/FlatIconSprite")]

		private UITexture _flatIconSprite;

		[Specify("IconContainer/IconLeftSprite")]

		private UITexture _iconLeftSprite;

		[Specify("IconContainer/IconRightSprite")]

		private UITexture _iconRightSprite;

		[Specify("IconContainer/IconTopLeftSprite")]

		private UITexture _iconTopLeftSprite;

		[Specify("IconContainer/IconTopRightSprite")]

		private UITexture _iconTopRightSprite;

		[Specify("IconContainer/IconTopSprite")]
		// ReSharper disable once InconsistentNaming
		private UITexture _iconTopSprite;

		[Specify("IconContainer/IconTopTopSprite")]

		private UITexture _iconTopTopSprite;

		//// ReSharper restore InconsistentNaming
		private readonly IAtlasResources _atlasResources;

		private readonly IBlockSet _blockSet;

		/// <summary>
		/// The original prefab positions; offsets are always applied to these, so repeated redraws
		/// do not drift.
		/// </summary>
		private readonly Vector3 _leftLocalPosition;

		private readonly Vector3 _rightLocalPosition;

		/// <summary>
		/// Full side-face height from the prefab. The left and right sprites are sized to this
		/// multiplied by IconLocalYScale.
		/// </summary>
		private readonly int _scaleY;

		private readonly Vector3 _topLocalPosition;

		public ToolIcon(TestableGameObject testableGameObject, IBlockSet blockSet, IAtlasResources atlasResources) 
			: base(testableGameObject)
		{
			_blockSet = blockSet;

			_scaleY = _iconLeftSprite.height;
			_leftLocalPosition = _iconLeftSprite.transform.localPosition;
			_rightLocalPosition = _iconRightSprite.transform.localPosition;
			_topLocalPosition = _iconTopSprite.transform.localPosition;

			_atlasResources = atlasResources;
		}

		/// <summary>
		/// A new array is built on each call, listing all seven icon textures, so callers can hide
		/// or loop over them together.
		/// </summary>
		public UITexture[] Sprites
		{
			get
			{
				return new[]
				{
					_flatIconSprite, _iconLeftSprite, _iconTopSprite, _iconRightSprite, _iconTopLeftSprite,
					_iconTopRightSprite, _iconTopTopSprite
				};
			}
		}

		public void Initialize(Item item, short metaData, float alpha = 1F, int rgb = 0)
		{
			// Block items take their faces from the block atlas, and other items from the item
			// atlas.
			var atlas = item.IsBlock ? _atlasResources.NGUIAtlas : _atlasResources.ItemsNGUIAtlas;

			switch (item.BlockType)
			{
				case BlockType.Cube:
				{
					Initialize3D(item, atlas, alpha, metaData);

					break;
				}

				case BlockType.Stairs:
				{
					InitializeStairs(item, atlas, alpha, metaData);

					break;
				}

				default:
				{
					InitializePlane(item, atlas, alpha, metaData, rgb);

					break;
				}
			}
		}

		private void InitializePlane(Item item, IAtlas atlas, float alpha, short metaData, int rgb)
		{
			_iconLeftSprite.enabled = false;
			_iconRightSprite.enabled = false;
			_iconTopSprite.enabled = false;
			_iconTopLeftSprite.enabled = false;
			_iconTopRightSprite.enabled = false;
			_iconTopTopSprite.enabled = false;

			_flatIconSprite.enabled = true;
			_flatIconSprite.material = atlas.Material;
			// The flat icon uses the item's front preview face.
			_flatIconSprite.uvRect = item.GetPreviewFace(CubeFace.Front, metaData);

			rgb = item.ConvertColor(rgb);
			// After the item converts the RGB value, zero means no custom tint and the item's own
			// colour for this metadata is used; otherwise the packed RGB is unpacked into a
			// colour.
			_flatIconSprite.color = rgb == 0 ? item.GetColor(metaData) : (Color)BlockColors.ExtractColor(rgb);
			_flatIconSprite.alpha = alpha;
		}

		private void Initialize3D(Item item, IAtlas atlas, float alpha, short metaData)
		{
			_flatIconSprite.enabled = false;
			_iconTopLeftSprite.enabled = false;
			_iconTopRightSprite.enabled = false;
			_iconTopTopSprite.enabled = false;

			// A tool mesh is built only to read its vertex colours; indices 0, 12 and 16 give the
			// front, side and top tints.
			var meshData = item.BuildTool(null, metaData);

			_iconLeftSprite.enabled = true;
			_iconLeftSprite.material = atlas.Material;
			_iconLeftSprite.uvRect = item.GetPreviewFace(CubeFace.Front, metaData);

			var color = meshData.Colors[0];
			// The colour bytes are scaled from 0–255 down to 0–1. The front face is darkened to
			// 78% and the side face, below, to 63%, so the cube looks lit from above.
			_iconLeftSprite.color = new Color(color.r / 255f * 0.78f, color.g / 255f * 0.78f, color.b / 255f * 0.78f, alpha);

			_iconRightSprite.enabled = true;
			_iconRightSprite.material = atlas.Material;
			_iconRightSprite.uvRect = item.GetPreviewFace(CubeFace.Left, metaData);

			color = meshData.Colors[12];
			_iconRightSprite.color = new Color(color.r / 255f * 0.63f, color.g / 255f * 0.63f, color.b / 255f * 0.63f, alpha);

			_iconTopSprite.enabled = true;
			_iconTopSprite.material = atlas.Material;
			_iconTopSprite.uvRect = item.GetPreviewFace(CubeFace.Top, metaData);
			color = meshData.Colors[16];
			_iconTopSprite.color = new Color(color.r / 255f, color.g / 255f, color.b / 255f, alpha);
			
			var localYScale = _blockSet[(int)item.BlockId].IconLocalYScale;

			// For example, IconLocalYScale 0.5 with a 40-pixel face gives side heights of 20. Both
			// sides move 10 along their own up axis, because magnitude drops the sign, and the top
			// moves 20 along its forward axis.
			_iconLeftSprite.transform.localPosition = _leftLocalPosition - _iconLeftSprite.transform.up * new Vector3(0f, - (1 - localYScale) * _scaleY / 2, 0).magnitude;
			_iconRightSprite.transform.localPosition = _rightLocalPosition - _iconRightSprite.transform.up * new Vector3(0f, (1 - localYScale) * _scaleY / 2, 0).magnitude;
			_iconTopSprite.transform.localPosition = _topLocalPosition + _iconTopSprite.transform.forward * new Vector3(0f, (1 - localYScale) * _scaleY, 0).magnitude;

			_iconLeftSprite.height = (int)(_scaleY * localYScale);
			_iconRightSprite.height = (int)(_scaleY * localYScale);
		}

		private void InitializeStairs(Item item, IAtlas atlas, float alpha, short medaData)
		{
			_flatIconSprite.enabled = false;

			// Stairs use fixed grey tints rather than mesh colours: the two top textures are full
			// brightness, and the front and side pairs are 78% and 63%.
			var uvRect = item.GetPreviewFace(CubeFace.Top, medaData);
			var color = new Color(1f, 1f, 1f, alpha);

			_iconTopSprite.enabled = true;
			_iconTopSprite.material = atlas.Material;
			_iconTopSprite.uvRect = uvRect;
			_iconTopSprite.color = color;

			_iconTopTopSprite.enabled = true;
			_iconTopTopSprite.material = atlas.Material;
			_iconTopTopSprite.uvRect = uvRect;
			_iconTopTopSprite.color = color;

			uvRect = item.GetPreviewFace(CubeFace.Front, medaData);
			color = new Color(0.78f, 0.78f, 0.78f, alpha);

			_iconLeftSprite.enabled = true;
			_iconLeftSprite.material = atlas.Material;
			_iconLeftSprite.uvRect = uvRect;
			_iconLeftSprite.color = color;

			_iconTopLeftSprite.enabled = true;
			_iconTopLeftSprite.material = atlas.Material;
			_iconTopLeftSprite.uvRect = uvRect;
			_iconTopLeftSprite.color = color;

			uvRect = item.GetPreviewFace(CubeFace.Left, medaData);
			color = new Color(0.63f, 0.63f, 0.63f, alpha);

			_iconRightSprite.enabled = true;
			_iconRightSprite.material = atlas.Material;
			_iconRightSprite.uvRect = uvRect;
			_iconRightSprite.color = color;

			_iconTopRightSprite.enabled = true;
			_iconTopRightSprite.material = atlas.Material;
			_iconTopRightSprite.uvRect = uvRect;
			_iconTopRightSprite.color = color;

			// The scale is looked up by the item's Id here, where the cube path uses BlockId. The
			// same squashing as Initialize3D follows, and it moves only the lower left, right and
			// top textures.
			var localYScale = _blockSet[(int)item.Id].IconLocalYScale;

			_iconLeftSprite.transform.localPosition = _leftLocalPosition - _iconLeftSprite.transform.up * new Vector3(0f, - (1 - localYScale) * _scaleY / 2, 0).magnitude;
			_iconRightSprite.transform.localPosition = _rightLocalPosition - _iconRightSprite.transform.up * new Vector3(0f, (1 - localYScale) * _scaleY / 2, 0).magnitude;
			_iconTopSprite.transform.localPosition = _topLocalPosition + _iconTopSprite.transform.forward * new Vector3(0f, (1 - localYScale) * _scaleY, 0).magnitude;

			_iconLeftSprite.height = (int)(_scaleY * localYScale);
			_iconRightSprite.height = (int)(_scaleY * localYScale);
		}
	}
}
