// Part of the engine stand-in: the animator component; it keeps its parameters, layer weights and the state each layer was told to play, and moves nothing.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private static uint[] _crcTable;

		private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, int> _integers = new Dictionary<int, int>();
		private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
		private readonly HashSet<int> _triggers = new HashSet<int>();
		private readonly Dictionary<int, int> _layerStates = new Dictionary<int, int>();
		private readonly Dictionary<int, float> _layerWeights = new Dictionary<int, float>();

		// No controller asset is shipped: the blank one has no clips, states or layers.
		public RuntimeAnimatorController runtimeAnimatorController { get; } = new RuntimeAnimatorController();

		public bool isInitialized { get { return isActiveAndEnabled && runtimeAnimatorController != null; } }

		// The CRC-32 of the name's UTF-8 bytes.
		public static int StringToHash(string name)
		{
			if (_crcTable == null)
			{
				var table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					var c = n;
					for (var k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				_crcTable = table;
			}
			var crc = 0xFFFFFFFF;
			foreach (var b in Encoding.UTF8.GetBytes(name ?? string.Empty))
			{
				crc = _crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			}
			return (int)(crc ^ 0xFFFFFFFF);
		}

		public void SetBool(int id, bool value)
		{
			_bools[id] = value;
		}

		public void SetBool(string name, bool value)
		{
			SetBool(StringToHash(name), value);
		}

		public bool GetBool(int id)
		{
			bool value;
			return _bools.TryGetValue(id, out value) && value;
		}

		public void SetInteger(int id, int value)
		{
			_integers[id] = value;
		}

		public void SetInteger(string name, int value)
		{
			SetInteger(StringToHash(name), value);
		}

		public int GetInteger(int id)
		{
			int value;
			return _integers.TryGetValue(id, out value) ? value : 0;
		}

		public int GetInteger(string name)
		{
			return GetInteger(StringToHash(name));
		}

		public void SetFloat(int id, float value)
		{
			_floats[id] = value;
		}

		public float GetFloat(int id)
		{
			float value;
			return _floats.TryGetValue(id, out value) ? value : 0f;
		}

		public void SetTrigger(int id)
		{
			// Triggers are only kept here and nothing consumes them, whereas Unity clears a
			// trigger once a transition uses it.
			_triggers.Add(id);
		}

		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void ResetTrigger(int id)
		{
			_triggers.Remove(id);
		}

		public void Play(int stateNameHash, int layer = -1)
		{
			_layerStates[layer < 0 ? 0 : layer] = stateNameHash;
		}

		public void Play(string stateName, int layer = -1)
		{
			Play(StringToHash(stateName), layer);
		}

		// The blank controller has no states.
		public bool HasState(int layerIndex, int stateID)
		{
			// Always false in this stub, whatever the layer or state; Unity's Animator answers
			// from its controller's states.
			return false;
		}

		// The blank controller has no named layers.
		public int GetLayerIndex(string layerName)
		{
			return -1;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			_layerWeights[layerIndex] = weight;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int hash;
			_layerStates.TryGetValue(layerIndex, out hash);
			// Normalized time is always 0 here, whereas Unity's advances as the state plays.
			return new AnimatorStateInfo(hash, 0f);
		}
	}
}
