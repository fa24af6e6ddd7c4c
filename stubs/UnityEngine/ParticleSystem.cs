// Part of the engine stand-in: a particle system holding its settings and whether it plays; no particle lives, moves or is drawn.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private Color _startColor = new Color(1f, 1f, 1f, 1f);
		private float _startLifetime = 5f;
		private float _duration = 5f;
		private float _rateOverTime = 10f;
		private Mesh _shapeMesh;
		private int _numTilesY = 1;
		private bool _playing;

		public bool isPlaying { get { return _playing; } }

		public bool isStopped { get { return !_playing; } }

		public Color startColor { get { return _startColor; } set { _startColor = value; } }

		public MainModule main { get { return new MainModule(this); } }

		public EmissionModule emission { get { return new EmissionModule(this); } }

		public ShapeModule shape { get { return new ShapeModule(this); } }

		public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

		public void Play()
		{
			_playing = true;
		}

		public void Stop()
		{
			_playing = false;
		}

		// No particle lives here, so there is none to clear or to emit.
		public void Clear()
		{
		}

		public void Emit(int count)
		{
		}

		// The main settings; a copy of the module still writes to its particle system, as in the engine.
		public struct MainModule
		{
			private readonly ParticleSystem _system;

			internal MainModule(ParticleSystem system)
			{
				_system = system;
			}

			public Color startColor { get { return _system._startColor; } set { _system._startColor = value; } }

			public float startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }

			public float startLifetimeMultiplier { get { return _system._startLifetime; } set { _system._startLifetime = value; } }

			public float duration { get { return _system._duration; } }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem _system;

			internal EmissionModule(ParticleSystem system)
			{
				_system = system;
			}

			public float rateOverTimeMultiplier { get { return _system._rateOverTime; } set { _system._rateOverTime = value; } }
		}

		public struct ShapeModule
		{
			private readonly ParticleSystem _system;

			internal ShapeModule(ParticleSystem system)
			{
				_system = system;
			}

			public Mesh mesh { get { return _system._shapeMesh; } set { _system._shapeMesh = value; } }
		}

		public struct TextureSheetAnimationModule
		{
			private readonly ParticleSystem _system;

			internal TextureSheetAnimationModule(ParticleSystem system)
			{
				_system = system;
			}

			public int numTilesY { get { return _system._numTilesY; } set { _system._numTilesY = value; } }
		}
	}
}
