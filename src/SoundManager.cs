using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;      // for controlling the full audio process
using UnityEngine.SceneManagement;  // a scene management library

/// <summary>
/// Making sure we only have 1 instance of this (using the Singleton class).
/// Manages audio sources.  
/// The Game uses 2 main clip folders (music and sounds); for every clip a corresponding AudioSource object is created.
/// </summary>
public class SoundManager : Singleton<SoundManager> {
	///<summary>Mixer group for controlling volumes of music</summary>
	public AudioMixerGroup  		musicGroup;
	///<summary>Mixer group for controlling volumes of sound</summary>
	public AudioMixerGroup 	soundGroup;
	/// <summary>
	/// Clips load from a Resources path built as mainFolder + "/" + subfolder, so
	/// "GameSounds/Music" with the default values.
	/// </summary>
	public string           		mainFolder = "GameSounds"; /// `Resource`
	public string           		soundFolder = "Sounds"; 
	public string           		musicFolder = "Music";

	/// speed of fading in/out the music track
	public float            		fadeSpeed = 3f;
	/// Singleton to retrieve the only instance
	private static SoundManager	    _instance_manager;
	/// <summary>
	/// Track that is fading out; while it is non-null, Fader lowers it each frame and then stops
	/// it.
	/// </summary>
	private AudioSource     		last;
	/// <summary>
	/// Track that is playing or fading in; MusicVolume and MuteMusic also update it directly.
	/// </summary>
	private AudioSource     		current;
	private float           		musicVolume;
	private float           		soundVolume;
	private bool            		muteMusic;
	private bool            		muteSound; 

	///<summary>
	/// the index is the key into the diictionary, the clip to play.
	///</summary>
	private Dictionary<int, AudioSource>	m_musics_map = new Dictionary<int,AudioSource>();
	private Dictionary<string, int>	m_musics_key = new Dictionary<string, int>();
	private Dictionary<int, AudioSource>	m_sounds_map = new Dictionary<int,AudioSource>();
	private Dictionary<string, int>	m_sounds_key = new Dictionary<string, int>();

	/// <summary>
	/// Both volumes start at 1 before loading, so every source created here is built at full
	/// volume.
	/// </summary>
	private void Awake() 
	{
		// Musica
		musicVolume = 1f;
		soundVolume = 1f;
		_instance_manager = this;
		loadMusics();
		loadSounds();
	}
	private void loadMusics() 
	{
		// the key into the dictionary
		m_musics_map.Clear();
		m_musics_key.Clear();
		// Keys start at 1 and follow the order LoadAll returns, so a clip's key can change when
		// clips are added or renamed.
		int 			key = 1;
		AudioClip[]		clips = LoadAllAudioClips( musicFolder );

		foreach ( AudioClip clip in clips )
		{
			// This shifts last and current while loading, so the last loaded track ends up as
			// current and the one before it as last.
			last	= current;
		    string			key_name = clip.name;
			GameObject 		music = new GameObject("Music: " + key_name);
			AudioSource 	musicSource = music.AddComponent<AudioSource>();

			music.transform.parent 				= this.transform;
			musicSource.outputAudioMixerGroup 	= musicGroup;
			musicSource.playOnAwake 			= false;
			musicSource.loop 					= true;
			// New sources copy the stored mute flags, so a mute set before loading is kept.
			musicSource.mute 					= muteMusic;
			musicSource.volume 					= musicVolume;
			musicSource.clip 					= clip;
			current 							= musicSource;

			// cache both the source and the key
			m_musics_map.Add( key, musicSource );
			// Two clips with the same name would make Add throw and stop loading partway through.
			m_musics_key.Add( key_name, key );
			++key;
		}
	}
	/// <summary>
	/// Loads the sounds.
	/// </summary>
	private void loadSounds() 
	{
		m_sounds_map.Clear();
		m_sounds_key.Clear();
		int		key = 1;

		AudioClip[] clips = LoadAllAudioClips( soundFolder );
		foreach ( AudioClip clip in clips )
			{
				string key_name = clip.name;
				GameObject sound = new GameObject("Sound: " + key_name);
				AudioSource soundSource = sound.AddComponent<AudioSource>();

				sound.transform.parent = this.transform;
				soundSource.outputAudioMixerGroup 	= soundGroup;
				soundSource.playOnAwake 			= false;
				soundSource.loop 					= false;
				soundSource.mute 					= muteSound;
				soundSource.volume 					= soundVolume;
				soundSource.clip 					= clip;

				// cache both the source and the key
				m_sounds_map.Add( key, soundSource );
				// Two sound clips with the same name would make Add throw here, and later sounds
				// would not load.
				m_sounds_key.Add( key_name, key );
				++key;
			}
	}

	/// <summary>
	/// Sets the volume of all sounds.
	/// </summary>
	public void SoundVolume(float volume)
	{
		// No clamping: the value goes straight to AudioSource.volume, which uses a range of 0 to
		// 1.
		soundVolume = volume;
		// update all sounds volumes.
		foreach ( KeyValuePair<int, AudioSource> p  in m_sounds_map ) 
		{
			(p.Value).volume = soundVolume;
		}
	}
	/// <summary>
	/// Sets the volume of all music tracks.
	/// </summary>
	public void MusicVolume(float volume)
	{
		// The fade target in Fader is musicVolume, so changing it also changes where a crossfade
		// ends.
		musicVolume = volume;
		// update current music volume.
		if (current)
			current.volume = volume;
		// update all music volumes.
		foreach ( KeyValuePair<int, AudioSource> p  in m_musics_map ) 
		{
			(p.Value).volume = musicVolume;
		}
	}
	/// <summary>
	/// Mute all sounds
	/// </summary>
	public void MuteSound( bool value )
	{
		muteSound = value;
		// update all sounds volumes.
		foreach ( KeyValuePair<int, AudioSource> p  in m_sounds_map ) 
		{
			(p.Value).mute = muteSound;
		}
	}
	public void MuteMusic( bool value )
	{
		muteMusic = value;
		// update current music mute mode.
		if (current)
			current.mute = value;
		// update all music volumes.
		foreach ( KeyValuePair<int, AudioSource> p  in m_musics_map ) 
		{
			(p.Value).mute = muteMusic;
		}
	}
	/// <summary>
	/// Returns the key associated to the given name fix a given sound.
	/// </summary>
	public int GetKeySound( string name )
	{
		// The indexer throws KeyNotFoundException for an unknown name.
		return m_sounds_key[ name ];
	}
	/// <summary>
	/// 	Plays the sound with the given pitch.
	/// </summary>
	public void PlaySound(string name, float pitch = 1)
	{
		int key = m_sounds_key[ name ];
		PlaySound( key, pitch );
	}
	public void PlaySound(int key, float pitch = 1)
	{
		// Below 0.01 the sound is not started at all, so a volume raised later does not bring it
		// back.
		if ( soundVolume <= 0.01  )
			return;

		AudioSource source = m_sounds_map[ key ];

		// Pitch stays on the shared source, so the next Play with the default pitch resets it to
		// 1.
		source.pitch = pitch;
		source.Play();
	}
	/// <summary>
	/// Returns the key associated to the specific music file.
	/// </summary>
	/// <param name="name">the key name in the dictionary</param>
	public int GetKeyMusic( string name )
	{
		return m_musics_key[ name ];
	}
	public void PlayMusic(string name, bool loop)
	{
		int key = m_musics_key[ name ];
		PlayMusic( key, loop );
	}
	public void PlayMusic(int key, bool loop)
	{
		AudioSource source = m_musics_map[ key ];

		// Asking for a track that is already playing leaves last and current unchanged, unless it
		// is fading out: then it fades back in.
		if ( source.isPlaying && source != last ) // already playing.
			return;

		// Asking again for the current track (stopped meanwhile) keeps the track that fades out.
		last		= current != source ? current : last;
		current 	= source;

		// when switching from another track, start silent and fade in
		source.volume	= last == null ? musicVolume : 0;
		source.loop 	= loop;
		source.Play();
	}

	//
	// Stop music functions
	//

	public void StopMusic(string name)
	{
		int key = m_musics_key[ name ];
		StopMusic( key );
	}
	public void StopMusic(int key)
	{
		AudioSource source = m_musics_map[ key ];
		if ( !source.isPlaying )
			return;
		
		// This does not clear current or last, so Fader can still change this source's volume
		// afterwards.
		source.Stop();
	}
	public void StopCurrentMusic()
	{
		if (current ) 
			current.Stop();
	}
	void LateUpdate() 
	{
		Fader();
	}
	/// <summary>
	/// simple function to smooth fade one song into another.
	/// </summary>
	void Fader() 
	{
		// With no track fading out, current is not changed either, so a volume set elsewhere
		// stays.
		if (last == null)  // do fader not need fade down from last (the last is a null pointer)
			return;

		// fade out the previous song
		last.volume = Mathf.Lerp ( last.volume, 0, fadeSpeed * Time.deltaTime  );

		// fade in the current song up to the music volume
		current.volume = Mathf.Lerp ( current.volume, musicVolume, fadeSpeed * Time.deltaTime );

		// Lerp only gets close to 0 and never reaches it exactly, so this cutoff ends the fade.
		if ( last.volume < 0.05f ) 
		{
			last.volume		= 0.0f;
			last.Stop();
			last 			= null;
		}
	}
	/// <summary>
	/// Loads an Audio clip asynchronously.
	/// </summary>
	/// <returns>The request for the audio clip.</returns>
	/// <param name="name">the audio clip name.</param>
	ResourceRequest LoadAsync(string name) 
	{
		string	source_path = mainFolder + "/" + name;
		
		return Resources.LoadAsync<AudioClip>( source_path );
	}
	/// <summary>
	/// Loads all Audio clips.
	/// </summary>
	/// <returns>The list of resolved sound files.</returns>
	/// <param name="name">the subfolder to load from.</param>
	AudioClip[] LoadAllAudioClips( string name )
	{
		string source_path = mainFolder + "/" + name;
		
		return Resources.LoadAll<AudioClip>( source_path );
	}
}
