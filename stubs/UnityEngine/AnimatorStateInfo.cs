// Part of the engine stand-in: what an Animator layer is playing, as GetCurrentAnimatorStateInfo reports it.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private readonly int _hash;
		private readonly float _normalizedTime;

		internal AnimatorStateInfo(int hash, float normalizedTime)
		{
			_hash = hash;
			_normalizedTime = normalizedTime;
		}

		public float normalizedTime { get { return _normalizedTime; } }

		public bool IsName(string name)
		{
			return _hash != 0 && Animator.StringToHash(name) == _hash;
		}
	}
}
