// Stand-in for the Holoville.HOTween tween library (not served): tweens move fields and
// properties (float, int, Vector3, Color) linearly from their start to their end value on the
// player loop; sequences play inserted tweens and callbacks on one timeline.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public delegate void TweenCallback();
}

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;

	public enum EaseType
	{
		Linear,
		EaseOutBack,
		EaseInBack,
		EaseInOutElastic
	}

	public static class HOTween
	{
		internal static List<ABSTweenComponent> running = new List<ABSTweenComponent>();

		static HOTween()
		{
			PlayerLoop.onFrame += Update;
		}

		static void Update()
		{
			foreach (ABSTweenComponent tween in running.ToArray())
			{
				if (running.Contains(tween) && tween.Step(PlayerLoop.frameTime))
					running.Remove(tween);
			}
		}

		internal static void Play(ABSTweenComponent tween)
		{
			if (!running.Contains(tween))
				running.Add(tween);
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tween = new Tweener(target, duration, parms);
			Play(tween);
			return tween;
		}

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static void Kill(string id)
		{
			running.RemoveAll(t => t.id == id);
		}

		public static void Kill(int intId)
		{
			running.RemoveAll(t => t.intId == intId);
		}
	}

	public abstract class ABSTweenComponent
	{
		internal string id;
		internal int intId = -1;
		internal float duration;

		// Advances by dt; true once the tween has ended.
		internal abstract bool Step(float dt);

		// Sets the values at this time from the tween's start.
		internal abstract void Goto(float position);
	}

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal TweenCallback onUpdate;

		public TweenParms Prop(string propName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propName, endValue));
			return this;
		}

		// Linear easing stands in for every ease type.
		public TweenParms Ease(EaseType easeType)
		{
			return this;
		}

		public TweenParms Ease(EaseType easeType, float amplitude)
		{
			return this;
		}

		public TweenParms Ease(EaseType easeType, float amplitude, float period)
		{
			return this;
		}

		public TweenParms OnUpdate(TweenCallback callback)
		{
			onUpdate = callback;
			return this;
		}
	}

	public class SequenceParms
	{
		internal string id;
		internal int intId = -1;
		internal int loops = 1;
		internal TweenCallback onComplete;

		public SequenceParms Id(string value)
		{
			id = value;
			return this;
		}

		public SequenceParms IntId(int value)
		{
			intId = value;
			return this;
		}

		public SequenceParms Loops(int value)
		{
			loops = value;
			return this;
		}

		public SequenceParms OnComplete(TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}
	}
}
