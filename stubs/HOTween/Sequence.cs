// Stand-in for the Holoville.HOTween tween library: a timeline of tweens and callbacks that plays
// once, or loops (-1 forever), and calls OnComplete at its end.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	using Holoville.HOTween.Core;

	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float time;
			public ABSTweenComponent tween;
			public TweenCallback callback;
			public bool done;
		}

		List<Item> items = new List<Item>();
		SequenceParms parms;
		float elapsed;
		int loopsDone;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			this.parms = parms;
			id = parms.id;
			intId = parms.intId;
		}

		public void Insert(float time, ABSTweenComponent tween)
		{
			HOTween.running.Remove(tween);
			Add(time, tween, null);
			duration = Math.Max(duration, time + tween.duration);
		}

		public void InsertCallback(float time, TweenCallback callback)
		{
			Add(time, null, callback);
			duration = Math.Max(duration, time);
		}

		void Add(float time, ABSTweenComponent tween, TweenCallback callback)
		{
			Item item = new Item();
			item.time = time;
			item.tween = tween;
			item.callback = callback;
			items.Add(item);
		}

		public void Play()
		{
			HOTween.Play(this);
			if (elapsed == 0f)
				Goto(0f);
		}

		internal override bool Step(float dt)
		{
			elapsed += dt;
			Goto(elapsed);
			if (elapsed < duration)
				return false;
			if (parms.loops < 0 || ++loopsDone < parms.loops)
			{
				elapsed = 0f;
				foreach (Item item in items)
					item.done = false;
				Goto(0f);
				return false;
			}
			if (parms.onComplete != null)
				parms.onComplete();
			return true;
		}

		internal override void Goto(float position)
		{
			foreach (Item item in items)
			{
				if (item.done || position < item.time - 0.0001f)
					continue;
				if (item.tween != null)
				{
					item.tween.Goto(position - item.time);
					item.done = position - item.time >= item.tween.duration;
				}
				else
				{
					item.done = true;
					item.callback();
				}
			}
		}
	}
}
