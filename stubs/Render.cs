// Stand-in for Unity's renderers and sound, all without output: sprites, particles, text meshes and audio sources
// keep their state so the scripts and the host can read it; AudioSource.Play logs "audio: <clip>".
using System;

namespace UnityEngine
{
	public class Material : Object
	{
	}

	public sealed class Sprite : Object
	{
		internal Bounds m_bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(1, 1, 0));

		public Bounds bounds { get { return m_bounds; } }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public Material sharedMaterial { get; set; }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	/// <summary>Plays for 1 s after its object is enabled.</summary>
	public sealed class ParticleSystem : Component
	{
		[NonSerialized] double m_until = -1;

		public bool isPlaying { get { return StandIn.s_time < m_until; } }

		internal override void on_enable()
		{
			m_until = StandIn.s_time + 1.0;
		}

		internal override void on_disable()
		{
			m_until = -1;
		}
	}

	public sealed class AudioClip : Object
	{
		internal float m_length;

		public float length { get { return m_length; } }
	}

	public class AudioBehaviour : Behaviour
	{
	}

	public sealed class AudioSource : AudioBehaviour
	{
		[NonSerialized] bool m_playing;
		[NonSerialized] double m_start;

		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool mute { get; set; }

		/// <summary>From Play until Stop, or until a clip that does not loop has run its length.</summary>
		public bool isPlaying
		{
			get { return m_playing && clip != null && (loop || StandIn.s_time <= m_start + clip.length); }
		}

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled)
				return;
			m_playing = true;
			m_start = StandIn.s_time;
			StandIn.Log("audio: " + clip.name);
		}

		public void Stop()
		{
			m_playing = false;
		}

		internal override void on_enable()
		{
			if (playOnAwake)
				Play();
		}

		internal override void on_disable()
		{
			m_playing = false;
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; }
		public Font font { get; set; }
		public int fontSize { get; set; }
		public TextAnchor anchor { get; set; }
		public Color color { get; set; } = Color.white;
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
