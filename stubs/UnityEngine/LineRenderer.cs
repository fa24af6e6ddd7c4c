// Part of the engine stand-in: a line through points, held with its end colours and not drawn.
using System;

namespace UnityEngine
{
	public sealed class LineRenderer : Renderer
	{
		private Vector3[] _positions = new Vector3[0];

		public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);

		public int positionCount
		{
			get { return _positions.Length; }
			set
			{
				var positions = new Vector3[Math.Max(0, value)];
				Array.Copy(_positions, positions, Math.Min(_positions.Length, positions.Length));
				_positions = positions;
			}
		}

		// Takes as many points as positionCount, like the engine.
		public void SetPositions(Vector3[] positions)
		{
			Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
		}
	}
}
