/*
 * Builds and animates the rain, snow and rain-splash meshes around the player, and drives the
 * weather fade and the rain sound. Weather changes come in through ToggleWeatherState. While the
 * state is not NoRaining, the meshes are rebuilt whenever the player steps into another block or
 * the precipitation height map changes. Each rebuild clears the shared vertex, index and UV lists,
 * fills them column by column and copies them into three reused meshes. Each time tick rescrolls
 * the textures, and Release detaches the three event handlers and hands the view back for release.
 */
namespace Planet.Controller.Environment
{
	using System;
	using System.Collections.Generic;
	using Planet.Controller.Audio;
	using Planet.Controller.Entity;
	using Planet.Enums.Environment;
	using Planet.Model.Map;
	using Planet.Model.Options;
	using Planet.Service.Map;
	using Planet.Service.Tools;
	using Planet.Tools;
	using Planet.Tools.Map;
	using Planet.View.Entity;
	using Planet.View.Environment;
	using protocol;
	using UnityEngine;
	using Uniject.Interface;
	using Thread = Enums.Thread;

	public class WeatherController : IWeatherController, IReleasable
	{
		public const int SeaLevel = 64;
		public const float MinRainingTemperature = 0.15f;

		private const int DefaultPrecipitationRadius = 5;
		
		private readonly IMap _map;
		private readonly IThreadController _threadController;
		private readonly IPlayerController _playerController;
		private readonly IToolsService _toolsService;
		private readonly IBlocksProcessService _blocksProcessService;
		private readonly IAudioController _audioController;
		private readonly IOptions _options;

		private IWeatherView _weatherView;

		private pWeatherState _weatherState = pWeatherState.NoRaining;

		/// <summary>
		/// A vertical quad one unit wide and one unit tall, standing on y = 0. Each copy is rotated
		/// to face the player and stretched to the column's precipitation height.
		/// </summary>
		private readonly Vector3[] _precipitationVertices =
		{
			new Vector3(0.5f, 0, 0), //0
			new Vector3(0.5f, 1, 0), //1
			new Vector3(-0.5f, 1, 0), //2
			new Vector3(-0.5f, 0, 0), //3
		};

		/// <summary>
		/// A flat quad on y = 0 covering one block top, used where rain lands.
		/// </summary>
		private readonly Vector3[] _splashRainVertices =
		{
			new Vector3(0.5f, 0, -0.5f), //0
			new Vector3(0.5f, 0, 0.5f),  //1
			new Vector3(-0.5f, 0, 0.5f), //2
			new Vector3(-0.5f, 0, -0.5f) //3
		};

		/// <summary>
		/// The vertex, UV and index lists are filled per rebuild and kept index-aligned per kind,
		/// with four vertices and four UVs per block quad.
		/// </summary>
		private readonly List<Vector3> _rainVert = new List<Vector3>();
		private readonly List<Vector3> _snowVert = new List<Vector3>();
		private readonly List<Vector3> _splashRainVert = new List<Vector3>();

		private readonly List<Vector2> _snowUV = new List<Vector2>();
		private readonly List<Vector2> _rainUV = new List<Vector2>();

		private readonly List<int> _indSplashRain = new List<int>();
		private readonly List<int> _indRain = new List<int>();
		private readonly List<int> _indSnow = new List<int>();

		private readonly Mesh _splashRainMesh = new Mesh();
		private readonly Mesh _meshRain = new Mesh();
		private readonly Mesh _meshSnow = new Mesh();

		/// <summary>
		/// Shifts integer block coordinates to the block centre.
		/// </summary>
		private readonly Vector3 _offsetPosition = new Vector3(0.5f, 0, 0.5f);

		public WeatherController(IWeatherView weatherView, IMap map, IThreadController threadController, IBlocksProcessService blocksProcessService, 
			IPlayerController playerController, IToolsService toolsService, IAudioController audioController, IOptions options)
		{
			_map = map;
			_weatherView = weatherView;
			_threadController = threadController;
			_playerController = playerController;
			_toolsService = toolsService;
			_blocksProcessService = blocksProcessService;
			_audioController = audioController;
			_options = options;
			
			// Handlers are attached here and detached in Release, which keeps this object from
			// receiving ticks or moves after release.
			_toolsService.TimeController.Tick += TimeControllerOnTick;
			_blocksProcessService.PrecipitationHeightMapChanged += OnPrecipitationHeightMapChanged;
			_playerController.TransformChanged += PlayerControllerOnTransformChanged;
		}

		public event Action<pWeatherState> WeatherChanged;

		public pWeatherState CurrentWeatherState => _weatherState;

		public void ToggleWeatherState(pWeatherState newWeatherState)
		{
			// Turning the weather off only starts the fade. The state, event and sound change in
			// FadeOutComplete, so CurrentWeatherState keeps the old value and meshes keep
			// rebuilding until the fade finishes.
			if (_weatherState != pWeatherState.NoRaining && newWeatherState == pWeatherState.NoRaining)
			{
				_weatherView.FadeOut(FadeOutComplete);
			}
			else
			{
				// The sound and fade-in start only on the NoRaining to precipitation transition,
				// not when switching between precipitating states.
				if (_weatherState == pWeatherState.NoRaining && newWeatherState != pWeatherState.NoRaining)
				{
					PlayRainSound();
					_weatherView.FadeIn();
				}

				// The state must be set before rebuilding, because UpdatePrecipitationMesh does
				// nothing while the state is NoRaining.
				_weatherState = newWeatherState;
				UpdatePrecipitationMesh();
				_weatherView.ToggleWeatherState(_weatherState);
				OnWeatherChanged(_weatherState);
			}
		}

		public void SetActive(bool state)
		{
			_weatherView.SetActive(state);
		}

		private void CalculationPrecipitationMesh()
		{
			// The radius is 10 with the third-person camera at distance 3, otherwise 5. That
			// covers 21 by 21 minus 1 = 440 columns, or 11 by 11 minus 1 = 120.
			var precipitationRadius = _options.EnableThirdPersonCamera && _options.ThirdPersonCameraDistance == 3
				? 10
				: DefaultPrecipitationRadius;
			var startX = _playerController.Position3I.X - precipitationRadius;
			var endX = _playerController.Position3I.X + precipitationRadius;
			var startZ = _playerController.Position3I.Z - precipitationRadius;
			var endZ = _playerController.Position3I.Z + precipitationRadius;
			for (var xx = startX; xx <= endX; xx++)
			{
				for (var zz = startZ; zz <= endZ; zz++)
				{
					// The player's own column is skipped, so no quad is built on the player's
					// position.
					if(xx == _playerController.Position3I.X && zz == _playerController.Position3I.Z)
						continue;
					BuildPrecipitationMeshForBlock(new Vector2i(xx, zz));
				}
			}
		}

		private void BuildPrecipitationMeshForBlock(Vector2i worldPosition)
		{
			var chunkPosition = Chunk.ToChunkPosition(worldPosition.X, worldPosition.Z);
			var chunk = _map.GetChunk(chunkPosition);
			// Columns in missing, stub or disposed chunks add nothing to the mesh.
			if (chunk == null || chunk.IsStub || chunk.IsDisposed) return;
			var localPosition = Chunk.ToLocalPosition((Vector3i)worldPosition);
			var precipitationHeight = chunk.PrecipitationHeightMap[localPosition.X][localPosition.Z];
			var precipitationType = GetPrecipitationTypeForBlock(chunk, precipitationHeight);
			// The quad reaches 16 blocks above the higher of the ground and the player. For
			// example, height 70 with the player at y = 64 gives maxHeight 86, a 16-block quad and
			// a UV height of 16 × 0.25 = 4.
			var maxHeight = Mathf.Max(precipitationHeight, _playerController.Position3I.Y) + 16;
			var positionBlock = new Vector3(worldPosition.X, precipitationHeight, worldPosition.Z) + _offsetPosition;
			var random = GetRandomValue(worldPosition.X, worldPosition.Z);
			// The per-column pseudo-random value lies within about ±0.0054, so multiplying by 1500
			// shifts the UV start vertically by up to about ±8. Neighbouring columns therefore do
			// not scroll in step.
			var firstVertexPrecipitationUV = new Vector2(0, random * 1500);

			// The template is cloned so the rotation below does not alter the shared quad.
			var verts = (Vector3[])_precipitationVertices.Clone();

			var rotation = new Quaternion();
			rotation.SetLookRotation(positionBlock - _playerController.Position);
			// The yaw toward the column is snapped to multiples of 45 degrees, keeping the quad
			// axis-aligned or diagonal.
			rotation.eulerAngles = new Vector3(0, Mathf.RoundToInt(rotation.eulerAngles.y / 45.0F) * 45.0F, 0);

			// Diagonal yaws (45, 135 and so on) snap the corners to ±0.5 so the quad spans the
			// block diagonal, and the UV width becomes about 1.41 to match its length.
			var isFaceY = (Mathf.RoundToInt(rotation.eulerAngles.y) % 90) != 0;
			var sizeRect = new Vector2(isFaceY ? 1.41f : 1, (maxHeight - precipitationHeight) * 0.25F);
			var rectPrecipitationUV = new Rect(firstVertexPrecipitationUV, sizeRect);

			for (var i = 0; i < verts.Length; i++)
			{
				// The rotation is about Y only, so y stays 0 or 1 and is then scaled to the quad
				// height.
				verts[i] = rotation * verts[i];
				verts[i] = new Vector3(isFaceY ? Mathf.Sign(verts[i].x) * 0.5f : verts[i].x,
					verts[i].y * (maxHeight - precipitationHeight), isFaceY ? Mathf.Sign(verts[i].z) * 0.5f : verts[i].z);
			}

			// WeatherType.NoRaining has no case, so columns that cannot precipitate contribute no
			// geometry.
			switch (precipitationType)
			{
				case WeatherType.Rain:
					BuildUtils.AddFaceIndices(_splashRainVert.Count, _indSplashRain);
					BuildUtils.AddVertices(_splashRainVert, _splashRainVertices, positionBlock);

					BuildUtils.AddFaceIndices(_rainVert.Count, _indRain);
					BuildUtils.AddVertices(_rainVert, verts, positionBlock);
					BuildUtils.AddFaceUV(rectPrecipitationUV, _rainUV);
					break;
				case WeatherType.Snow:
					BuildUtils.AddFaceIndices(_snowVert.Count, _indSnow);
					BuildUtils.AddVertices(_snowVert, verts, positionBlock);

					// Reads back the first of the four vertices this block just appended. Its
					// position and the current day ticks give the snow quad's horizontal UV start.
					var lastSnow = _snowVert[_snowVert.Count - 4];
					random = GetRandomValue((int)lastSnow.x, (int)lastSnow.z);
					firstVertexPrecipitationUV = new Vector2(lastSnow.x + (_toolsService.TimeController.DayTicks * random), firstVertexPrecipitationUV.y);
					rectPrecipitationUV = new Rect(firstVertexPrecipitationUV, sizeRect);
					BuildUtils.AddFaceUV(rectPrecipitationUV, _snowUV);
					break;
			}
		}

		private WeatherType GetPrecipitationTypeForBlock(IChunk chunk, int height)
		{
			var temperature = chunk.Temperature;
			
			if (height > SeaLevel)
			{
				// Temperature drops 1/600 per block above sea level. For example, a chunk
				// temperature of 0.2 at height 100 loses 36/600 = 0.06, leaving 0.14, which is
				// below 0.15 and gives snow.
				temperature -= (height - SeaLevel) * 1.0f/600.0f;
			}
			
			if (!chunk.CanPrecipitate)
				return WeatherType.NoRaining;

			return temperature < MinRainingTemperature ? WeatherType.Snow : WeatherType.Rain;
		}

		private void OnPrecipitationHeightMapChanged()
		{
			if (_weatherState == pWeatherState.NoRaining) return;
			// The rebuild and sound are queued onto the main thread, because they touch Unity
			// meshes and audio whatever thread raised the event.
			_threadController.AddTaskToMainThread(() => 
			{				
				UpdatePrecipitationMesh();
				PlayRainSound();
			}, false, Thread.TaskType.Default);
		}

		private void UpdatePrecipitationMesh()
		{
			if (_weatherState == pWeatherState.NoRaining) return;
			// Every rebuild starts from empty lists. Without clearing, each move would append
			// another full ring of quads.
			ClearMeshData();
			CalculationPrecipitationMesh();
			UpdateSnowMesh();
			UpdateRainMesh();
			UpdateSplashRainMesh();
		}

		private void ClearMeshData()
		{
			_snowVert.Clear();
			_indSnow.Clear();
			_snowUV.Clear();

			_rainVert.Clear();
			_indRain.Clear();
			_rainUV.Clear();

			_splashRainVert.Clear();
			_indSplashRain.Clear();
		}

		private void UpdateSnowMesh()
		{
			if (_weatherState == pWeatherState.NoRaining) return;

			_meshSnow.Clear();
			_meshSnow.vertices = _snowVert.ToArray();
			_meshSnow.triangles = _indSnow.ToArray();
			_meshSnow.uv = _snowUV.ToArray();
			_weatherView.SetPrecipitationMesh(_meshSnow, WeatherType.Snow);
		}

		private void UpdateRainMesh()
		{
			if (_weatherState == pWeatherState.NoRaining) return;

			_meshRain.Clear();
			_meshRain.vertices = _rainVert.ToArray();
			_meshRain.triangles = _indRain.ToArray();
			_meshRain.uv = _rainUV.ToArray();
			_weatherView.SetPrecipitationMesh(_meshRain, WeatherType.Rain);
		}

		private void UpdateSplashRainMesh()
		{
			if (_weatherState == pWeatherState.NoRaining) return;

			_splashRainMesh.Clear();
			_splashRainMesh.vertices = _splashRainVert.ToArray();
			_splashRainMesh.triangles = _indSplashRain.ToArray();
			_weatherView.SetSplashRainMesh(_splashRainMesh);
		}

		private void OnWeatherChanged(pWeatherState weatherState)
		{
			if (WeatherChanged != null)
			{
				WeatherChanged(weatherState);
			}
		}

		private void PlayerControllerOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool? isLanding, pMovementType? movementType)
		{
			// Rebuilds only when the player enters a different block, not on every movement
			// update.
			if (!_playerController.Enabled || !changedBlock) return;
			UpdatePrecipitationMesh();
			PlayRainSound();
		}

		private void PlayRainSound()
		{
			if (_weatherState == pWeatherState.NoRaining)
				return;
			
			// No sound is played while the player's chunk is not loaded, is a stub or is disposed.
			var chunk = _map.GetChunk(_playerController.ChunkPosition);
			if (chunk == null || chunk.IsStub || chunk.IsDisposed) return;
			// Rain sound plays only if the player's own column currently gets rain. It is placed
			// at the player's x and z, at the precipitation height.
			var localPosition = Chunk.ToLocalPosition(_playerController.Position3I);
			var precipitationHeight = chunk.PrecipitationHeightMap[localPosition.X][localPosition.Z];
			var precipitationType = GetPrecipitationTypeForBlock(chunk, precipitationHeight);
			if (precipitationType != WeatherType.Rain)
				return;
			
			var xx = _playerController.Position3I.X;
			var zz = _playerController.Position3I.Z;
			var positionPlayer = new Vector3(xx, precipitationHeight, zz);
			_audioController.PlayRain(positionPlayer);
		}

		private float GetRandomValue(int x, int z)
		{
			unchecked //игнорирует переполнение типа для текущего блока
			{
				// Unchecked arithmetic lets the multiplications wrap, so large coordinates give a
				// hashed value instead of an overflow exception.
				var seed = (x * 3129871) ^ z * 116129781;
				seed = seed * seed * 42317861 + seed * 11;
				// result takes 4 bits (0 to 15). The upper three bits give a magnitude of 0 to 7 ×
				// 0.000768125, and the low bit picks the sign. For example, result 5 gives +2 ×
				// 0.000768125 = 0.00153625.
				var result = 15 & (seed >> 16);
				return Mathf.Repeat((result >> 1) * 0.000768125f, 1) * ((result & 1) == 1 ? 1 : -1);
			}
		}

		/// <summary>
		/// Анимация осадков типа снег и дождь. Проходит по всем вертексам ливня и устанавливает смещение координат текстуры каждому блоку в отдельности
		/// </summary>
		private void AnimationTextures()
		{
			if (_weatherState == pWeatherState.NoRaining) return;

			// Works through the snow UVs four at a time, one block quad per step. Any incomplete
			// trailing group is skipped.
			for (var i = 0; i < _snowUV.Count; i += 4)
			{
				if (i + 3 >= _snowUV.Count)
					break;
				// Keeps each quad's existing UV width, so the x offset below moves the window
				// without resizing it.
				var widthRect = _snowUV[i].x - _snowUV[i + 2].x;

				var lastSnowVec = _snowVert[i];
				// The horizontal drift grows with day ticks at a per-column rate, so flakes in
				// different columns slide at different speeds.
				var random = GetRandomValue((int)lastSnowVec.x, (int)lastSnowVec.z) * _toolsService.TimeController.DayTicks;
				
				var offsetX = random + _snowVert[i].x;
				_snowUV[i] = new Vector2(offsetX + widthRect, _snowUV[i].y);
				_snowUV[i + 1] = new Vector2(offsetX + widthRect, _snowUV[i + 1].y);
				_snowUV[i + 2] = new Vector2(offsetX, _snowUV[i + 2].y);
				_snowUV[i + 3] = new Vector2(offsetX, _snowUV[i + 3].y);
			}
			_meshSnow.uv = _snowUV.ToArray();

			// Both offsets wrap at 1. Rain scrolls 0.05 per tick and repeats every 20 ticks, while
			// snow scrolls 0.003125 per tick and repeats every 320 ticks.
			_weatherView.RainTextureOffset = new Vector2(0, Mathf.Repeat(_toolsService.TimeController.DayTicks * 0.05f, 1));
			_weatherView.SnowTextureOffset = new Vector2(0, Mathf.Repeat(_toolsService.TimeController.DayTicks * 0.003125f, 1));
		}

		private void TimeControllerOnTick()
		{
			AnimationTextures();
		}

		public IList<IReleasable> Release()
		{
			WeatherChanged = null;
			_blocksProcessService.PrecipitationHeightMapChanged -= OnPrecipitationHeightMapChanged;
			_playerController.TransformChanged -= PlayerControllerOnTransformChanged;
			_toolsService.TimeController.Tick -= TimeControllerOnTick;
			
			// The view goes back to the caller for its own release. The controller must not be
			// used afterwards, because the view reference is cleared.
			var disposableObjects = new List<IReleasable>{_weatherView};
			_weatherView = null;

			return disposableObjects;
		}

		private void FadeOutComplete()
		{
			// The meshes are rebuilt while the old state is still set, because the rebuild is
			// skipped once the state is NoRaining.
			UpdatePrecipitationMesh();
			_weatherState = pWeatherState.NoRaining;
			_weatherView.ToggleWeatherState(_weatherState);
			OnWeatherChanged(_weatherState);
			_audioController.StopRain();
		}
	}
}
