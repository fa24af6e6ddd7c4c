// Stands in for DOTween's DG.Tweening.Tween: a running animation, advanced on the engine's frame loop by Time.deltaTime.
using System.Collections.Generic;
using Plugins;
using UnityEngine;

namespace DG.Tweening {
	public abstract class Tween {
		static readonly List<Tween> s_Running = new List<Tween> ();
		static bool s_Hooked;

		internal object target;
		internal readonly float duration;
		internal float delay;
		internal Ease? ease;
		internal TweenCallback onComplete;

		float m_Elapsed;
		bool m_Started;
		bool m_Active = true;

		protected Tween (object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			s_Running.Add (this);
			if (!s_Hooked) {
				s_Hooked = true;
				PluginLoop.EveryFrame (UpdateAll);
			}
		}

		// Playing from creation until it completes or is killed, its delay included.
		internal bool IsActive { get { return m_Active; } }

		// Reads the start value: called when the delay has passed, as the tween starts.
		protected abstract void Begin ();

		// Sets the value at eased progress 0..1 (1 is exactly the end value).
		protected abstract void Apply (float progress);

		internal void Kill (bool complete)
		{
			if (!m_Active)
				return;
			if (complete)
				Complete ();
			else
				Stop ();
		}

		internal static int KillTarget (object target, bool complete)
		{
			int killed = 0;
			foreach (Tween tween in s_Running.ToArray ()) {
				if (tween.m_Active && Equals (tween.target, target)) {
					tween.Kill (complete);
					killed++;
				}
			}
			return killed;
		}

		static void UpdateAll ()
		{
			float dt = Time.deltaTime;
			foreach (Tween tween in s_Running.ToArray ())
				if (tween.m_Active)
					tween.Advance (dt);
		}

		void Advance (float dt)
		{
			m_Elapsed += dt;
			if (m_Elapsed < delay)
				return;
			float time = m_Elapsed - delay;
			if (time >= duration) {
				Complete ();
				return;
			}
			if (!m_Started) {
				m_Started = true;
				Begin ();
			}
			Apply (Evaluate (time / duration));
		}

		void Complete ()
		{
			if (!m_Started) {
				m_Started = true;
				Begin ();
			}
			Apply (1f);
			Stop ();
			if (onComplete != null)
				onComplete ();
		}

		void Stop ()
		{
			m_Active = false;
			s_Running.Remove (this);
		}

		float Evaluate (float t)
		{
			switch (ease) {
			case Ease.Linear:
				return t;
			case Ease.InSine:
				return 1f - Mathf.Cos (t * Mathf.PI * 0.5f);
			case Ease.InCubic:
				return t * t * t;
			default:
				// No ease set: DOTween's default curve, out-quad.
				return t * (2f - t);
			}
		}
	}
}
