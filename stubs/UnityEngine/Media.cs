// Stand-in for the Unity engine (not the engine, nothing is drawn or heard): animation clips and
// states, sound sources that record what they play, and asset bundles.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public readonly AnimationClip clip;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public AnimationState(AnimationClip clip) { this.clip = clip; }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> clipNames = new List<string>();
		Dictionary<string, AnimationState> states;
		string playing;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			clipNames.Add(newName);
			states = null;
		}

		/// <summary>Null for an unknown name.</summary>
		public AnimationState this[string name]
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < clips.Count; i++)
						if (!states.ContainsKey(clipNames[i]))
							states[clipNames[i]] = new AnimationState(clips[i]);
				}
				AnimationState state;
				return states.TryGetValue(name, out state) ? state : null;
			}
		}

		public void CrossFade(string animation)
		{
			if (this[animation] == null)
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
			else
				playing = animation;
		}

		/// <summary>
		/// True for the last name given to CrossFade from then on, since no time passes here;
		/// Unity's turns false when a Once clip ends and covers both clips during a fade.
		/// </summary>
		public bool IsPlaying(string name) { return playing == name; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>Each clip given to PlayOneShot, in order.</summary>
		public readonly List<AudioClip> oneShots = new List<AudioClip>();

		/// <summary>
		/// isPlaying stays true until Stop, whereas Unity's turns false when a clip that does not
		/// loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(clip); }
	}

	/// <summary>A named set of objects that the host makes.</summary>
	public class AssetBundle : Object
	{
		readonly Object[] assets;
		public AssetBundle(string name, params Object[] assets) { this.name = name; this.assets = assets; }
		public Object Load(string name) { return assets.FirstOrDefault(a => a.name == name); }
	}
}
