// Stand-in for the Unity engine: AnimationCurve evaluated linearly between keys (smoothstep for EaseInOut).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds only time and value. Unity's Keyframe also carries in and out tangents that shape the
	/// curve between keys.
	/// </summary>
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> list = new List<Keyframe>();
		bool smooth;
		public Keyframe[] keys
		{
			get { return list.ToArray(); }
			set { list.Clear(); foreach (Keyframe k in value) AddKey(k.time, k.value); }
		}
		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < list.Count && list[i].time < time) i++;
			if (i < list.Count && list[i].time == time) return -1;
			list.Insert(i, new Keyframe(time, value));
			return i;
		}
		public float Evaluate(float time)
		{
			if (list.Count == 0) return 0;
			if (time <= list[0].time) return list[0].value;
			for (int i = 1; i < list.Count; i++)
				if (time <= list[i].time)
				{
					Keyframe a = list[i - 1], b = list[i];
					float t = (time - a.time) / (b.time - a.time);
					if (smooth) t = t * t * (3 - 2 * t);
					return a.value + (b.value - a.value) * t;
				}
			return list[list.Count - 1].value;
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			AnimationCurve c = new AnimationCurve { smooth = true };
			c.AddKey(timeStart, valueStart);
			c.AddKey(timeEnd, valueEnd);
			return c;
		}
	}
}
