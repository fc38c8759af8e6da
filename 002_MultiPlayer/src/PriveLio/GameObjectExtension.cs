using Holoville.HOTween;
using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// Short animations of an object. Each plays at once and can be inserted into a Sequence.
	/// </summary>
	public static class GameObjectExtension
	{
		// Swells by power and back, count times within duration.
		public static Sequence Bounce(this GameObject go, float power, int count, float duration)
		{
			Sequence s = new Sequence();
			Vector3 scale = go.transform.localScale;
			float half = duration / (count * 2);
			for (int i = 0; i < count; ++i)
			{
				s.Insert(half * 2 * i, HOTween.To(go.transform, half, "localScale", scale * (1f + power)));
				s.Insert(half * (2 * i + 1), HOTween.To(go.transform, half, "localScale", scale));
			}
			s.Play();
			return s;
		}

		// Turns back and forth by angle, easing off, and ends level.
		public static Sequence ShakeRot(this GameObject go, float duration, float angle)
		{
			Sequence s = new Sequence();
			float step = duration / 4;
			s.Insert(0f, HOTween.To(go.transform, step, "localEulerAngles", new Vector3(0f, 0f, angle)));
			s.Insert(step, HOTween.To(go.transform, step, "localEulerAngles", new Vector3(0f, 0f, -angle)));
			s.Insert(step * 2, HOTween.To(go.transform, step, "localEulerAngles", new Vector3(0f, 0f, angle / 2)));
			s.Insert(step * 3, HOTween.To(go.transform, step, "localEulerAngles", Vector3.zero));
			s.Play();
			return s;
		}

		// Grows from nothing to full size.
		public static Tweener Popup(this GameObject go, float duration)
		{
			go.transform.localScale = Vector3.zero;
			return HOTween.To(go.transform, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
		}
	}
}
