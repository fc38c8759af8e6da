// Stand-in for the Holoville.HOTween tween library: one tween over the named members of a target.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		object target;
		TweenParms parms;
		object[] startValues;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		internal override bool Step(float dt)
		{
			elapsed += dt;
			Goto(elapsed);
			return elapsed >= duration;
		}

		internal override void Goto(float position)
		{
			if (startValues == null)
			{
				startValues = new object[parms.props.Count];
				for (int i = 0; i < startValues.Length; ++i)
					startValues[i] = Member(parms.props[i].Key, null);
			}
			float t = duration <= 0f ? 1f : Math.Min(1f, position / duration);
			for (int i = 0; i < startValues.Length; ++i)
				Member(parms.props[i].Key, Lerp(startValues[i], parms.props[i].Value, t));
			if (parms.onUpdate != null)
				parms.onUpdate();
		}

		static object Lerp(object from, object to, float t)
		{
			// Only Vector3, Color and numbers tween here; other types, such as Vector2 and
			// Quaternion, which HOTween handles, throw.
			if (from is Vector3)
				return Vector3.Lerp((Vector3)from, (Vector3)to, t);
			if (from is Color)
				return Color.Lerp((Color)from, (Color)to, t);
			float value = Convert.ToSingle(from) + (Convert.ToSingle(to) - Convert.ToSingle(from)) * t;
			if (from is int)
				return (int)Math.Round(value);
			return value;
		}

		// Reads the member when value is null, else writes it.
		object Member(string memberName, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo property = target.GetType().GetProperty(memberName, flags);
			if (property != null)
			{
				if (value == null)
					return property.GetValue(target);
				property.SetValue(target, value);
				return value;
			}
			FieldInfo field = target.GetType().GetField(memberName, flags);
			if (value == null)
				return field.GetValue(target);
			field.SetValue(target, value);
			return value;
		}
	}
}
