// Stand-in for the Unity engine: AnimationCurve evaluated linearly between keys (smoothstep for EaseInOut).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> list = new List<Keyframe>();
		bool smooth;
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys
		{
			get { return list.ToArray(); }
			set { list.Clear(); foreach (Keyframe k in value) AddKey(k); }
		}
		public int length { get { return list.Count; } }
		public Keyframe this[int index] { get { return list[index]; } }
		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < list.Count && list[i].time < key.time) i++;
			if (i < list.Count && list[i].time == key.time) return -1;
			list.Insert(i, key);
			return i;
		}
		public void RemoveKey(int index) { list.RemoveAt(index); }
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
			AnimationCurve c = new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
			c.smooth = true;
			return c;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
		}
	}
}
