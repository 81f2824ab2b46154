// Stand-in for the game engine's built-in components and assets: Camera, Renderer, Material, Font,
// BoxCollider, AudioSource (a clip plays for its length, loops, pauses) and AudioClip.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float depth;
		public Color backgroundColor;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Font : Object
	{
		public Material material = new Material();

		public Font(string name) { this.name = name; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>The host makes clips: a name and a length in seconds, no samples.</summary>
		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public float panStereo;

		private bool _playing;
		private float _startedAt;
		private float _pausedAt = -1f;

		/// <summary>True while the clip runs: to its end, or for ever when it loops; false while paused.</summary>
		public bool isPlaying {
			get {
				if (!_playing || _pausedAt >= 0f || clip == null) return false;
				if (!loop && Time.time - _startedAt >= clip.length) _playing = false;
				return _playing;
			}
		}

		public void Play()
		{
			_playing = true;
			_pausedAt = -1f;
			_startedAt = Time.time;
		}

		public void Stop()
		{
			_playing = false;
			_pausedAt = -1f;
		}

		public void Pause()
		{
			if (isPlaying) _pausedAt = Time.time;
		}
	}
}
