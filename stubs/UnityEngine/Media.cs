// Stand-in for the Unity engine's legacy Animation (clips, wrap modes, events sent as messages), its
// audio (a clip plays for its length; nothing is heard) and Resources.Load from the Resources folder
// copied beside the build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum WrapMode { Once, Loop }

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object {
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public float length;
		public WrapMode wrapMode;

		public void AddEvent(AnimationEvent evt) {
			events.Add(evt);
		}
	}

	public class Animation : Behaviour {
		List<AnimationClip> mClips = new List<AnimationClip>();
		AnimationClip mPlaying;
		float mStart, mElapsed;
		int mPlays;

		public AnimationClip clip;

		public bool isPlaying { get { return mPlaying != null; } }

		public void AddClip(AnimationClip clip, string newName) {
			clip.name = newName;
			mClips.Add(clip);
		}

		public AnimationClip GetClip(string name) {
			return mClips.FirstOrDefault(c => c.name == name);
		}

		public void Play() {
			mPlays++;
			mPlaying = clip;
			mStart = Time.time;
			mElapsed = 0;
		}

		public void Stop() {
			mPlays++;
			mPlaying = null;
		}

		/// <summary>
		/// Each frame: sends the events passed since the last frame as messages to this object, then
		/// stops at the clip's length or, looping, starts it over.
		/// </summary>
		internal void Advance() {
			AnimationClip playing = mPlaying;
			int plays = mPlays;
			float from = mElapsed;
			mElapsed = Time.time - mStart;
			foreach (AnimationEvent e in playing.events.ToArray()) {
				if (e.time > from + Engine.Epsilon && e.time <= mElapsed + Engine.Epsilon) {
					SendMessage(e.functionName);
					if (mPlays != plays) return;
				}
			}
			if (mElapsed + Engine.Epsilon < playing.length) return;
			if (playing.wrapMode == WrapMode.Loop) {
				mStart += playing.length;
				mElapsed -= playing.length;
			} else {
				mPlaying = null;
			}
		}
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		float mEnd = -1;

		public AudioClip clip;

		public bool isPlaying { get { return Time.time + Engine.Epsilon < mEnd; } }

		public void Play() {
			mEnd = Time.time + clip.length;
		}

		public void Stop() {
			mEnd = -1;
		}
	}

	public static class Resources {
		/// <summary>
		/// A file at that path, with any extension, under the Resources folder beside the build yields
		/// an object of the type named after the file; a component comes on a new GameObject.
		/// </summary>
		public static Object Load(string path, Type type) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			if (name == "" || !Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
				return null;
			if (typeof(Component).IsAssignableFrom(type))
				return new GameObject(name).AddComponent(type);
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		public static void UnloadUnusedAssets() {
		}
	}
}
