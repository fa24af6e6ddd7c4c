/*
 * Describes a directional head block with three variants, stored in a dictionary keyed by
 * HeadMetadata value. Each variant holds its localization key, six texture names, six resolved
 * rects and a localized name. RegisterTexture and UpdateLocalization fill the rects and names in
 * place, so they must run before GetFace and GetName return useful values. GetFace rotates the
 * requested face by the block's direction, then picks that variant's rect. CanBePlaced always
 * refuses.
 */
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class HeadBlock : DirectionalBlock
	{
		/// <summary>
		/// Keys are the HeadMetadata values 0, 2 and 4. GetFace and GetName look up the metadata
		/// directly, so any other value throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<short, HeadInfos> _itemHeadInfos;

		public HeadBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			_itemHeadInfos = new Dictionary<short, HeadInfos>
			{
				{
					(short)HeadMetadata.ZombieHead,
					new HeadInfos(LangResources.Items.ZombieHead, "zombie_head_left", "zombie_head_face",
						"zombie_head_top", "zombie_head_right", "zombie_head_back", "zombie_head_bottom")
				},
				{
					(short)HeadMetadata.SkeletonHead,
					new HeadInfos(LangResources.Items.SkeletonHead, "skeleton_head_left", "skeleton_head_face",
						"skeleton_head_top", "skeleton_head_right", "skeleton_head_back", "skeleton_head_bottom")
				},
				{
					(short)HeadMetadata.Creeper,
					new HeadInfos(LangResources.Items.CreeperHead, "creeper_head_left", "creeper_head_face",
						"creeper_head_top", "creeper_head_right", "creeper_head_back", "creeper_head_bottom")
				}
			};
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			return false;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// After TransformFace the face is in the head's own frame, so Front gets the face
			// texture whichever way the head points.
			face = TransformFace(face, dir);

			switch (face)
			{
				case CubeFace.Left:
					return _itemHeadInfos[metaData].TextureLeft;
				case CubeFace.Front:
					return _itemHeadInfos[metaData].TextureFace;
				case CubeFace.Top:
					return _itemHeadInfos[metaData].TextureTop;
				case CubeFace.Right:
					return _itemHeadInfos[metaData].TextureRight;
				case CubeFace.Back:
					return _itemHeadInfos[metaData].TextureBack;
				case CubeFace.Bottom:
					return _itemHeadInfos[metaData].TextureBottom;
				default:
					// A face outside the six named ones falls back to the face texture.
					return _itemHeadInfos[metaData].TextureFace;
			}
		}

		public override string GetName(byte metaData = 0)
		{
			return _itemHeadInfos[metaData].Name;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			// HeadInfos is a class, so setting its properties here updates the entries the
			// dictionary holds.
			foreach (HeadInfos headInfos in _itemHeadInfos.Values)
			{
				headInfos.TextureLeft = atlasResources.GetBlockTextureRect(headInfos.TextureLeftName);
				headInfos.TextureFace = atlasResources.GetBlockTextureRect(headInfos.TextureFaceName);
				headInfos.TextureTop = atlasResources.GetBlockTextureRect(headInfos.TextureTopName);
				headInfos.TextureRight = atlasResources.GetBlockTextureRect(headInfos.TextureRightName);
				headInfos.TextureBack = atlasResources.GetBlockTextureRect(headInfos.TextureBackName);
				headInfos.TextureBottom = atlasResources.GetBlockTextureRect(headInfos.TextureBottomName);
			}
		}

		public override void UpdateLocalization()
		{
			foreach (var headInfos in _itemHeadInfos.Values)
			{
				// Until this runs, Name is null and GetName returns null.
				headInfos.Name = LangResources.Get(headInfos.LocalizationKey, "Items");
			}
		}

		/// <summary>
		/// Mutable holder: the key and texture names are set once in the constructor, and the outer
		/// block writes the rects and name later.
		/// </summary>
		private class HeadInfos
		{
			public HeadInfos(string localizationKey, string textureLeftName, string textureFaceName, string textureTopName,
				string textureRightName, string textureBackName, string textureBottomName)
			{
				LocalizationKey = localizationKey;
				TextureLeftName = textureLeftName;
				TextureFaceName = textureFaceName;
				TextureTopName = textureTopName;
				TextureRightName = textureRightName;
				TextureBackName = textureBackName;
				TextureBottomName = textureBottomName;
			}

			public string LocalizationKey { get; private set; }

			public string Name { get; set; }

			public Rect TextureFace { get; set; }

			public Rect TextureLeft { get; set; }

			public Rect TextureTop { get; set; }

			public Rect TextureRight { get; set; }

			public Rect TextureBack { get; set; }

			public Rect TextureBottom { get; set; }

			public string TextureLeftName { get; private set; }

			public string TextureFaceName { get; private set; }

			public string TextureTopName { get; private set; }

			public string TextureRightName { get; private set; }

			public string TextureBackName { get; private set; }

			public string TextureBottomName { get; private set; }
		}

		/// <summary>
		/// These values are the dictionary keys and the metadata that GetFace and GetName expect.
		/// </summary>
		public enum HeadMetadata : short
		{
			SkeletonHead = 0x0,
			ZombieHead = 0x2,
			Creeper = 0x04
		}
	}
}
