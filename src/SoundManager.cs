using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;

/// <summary>
/// Plays the music and the sound effects, each clip loaded by name from its asset bundle
/// ("Sound/BGM", "Sound/SE"). One music track plays at a time (Push keeps it, Pop brings it back);
/// sound effects play side by side, each with a handle. Volumes come from the player's settings.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private const string BGMDirectory = "Sound/BGM";
	private const string SEDirectory = "Sound/SE";

	/// <summary>
	/// A sound effect that plays.
	/// </summary>
	public class PlayingSound
	{
		public int id;
		public string name;
		public AudioSource Object;

		/// <summary>
		/// How far the clip has played, from 0 to 1.
		/// </summary>
		public float GetPlayTimeRate()
		{
			if (Object == null || Object.clip == null || Object.clip.length <= 0f) return 1f;
			return Object.time / Object.clip.length;
		}
	}

	private float m_bgmVolume = 1f;
	private float m_seVolume = 1f;

	private AudioSource m_bgmSource;
	private string m_bgmName;
	private float m_bgmTrackVolume = 1f;
	private AssetHolder m_bgmHolder;
	private readonly Dictionary<string, AssetHolder> m_preparedBGM = new Dictionary<string, AssetHolder>();
	private readonly Stack<KeyValuePair<string, float>> m_pushed = new Stack<KeyValuePair<string, float>>();

	private readonly List<PlayingSound> m_playing = new List<PlayingSound>();
	private readonly Dictionary<string, AudioClip> m_seClips = new Dictionary<string, AudioClip>();
	private int m_nextId = 1;

	private AudioSource bgmSource
	{
		get
		{
			if (m_bgmSource == null)
			{
				m_bgmSource = gameObject.AddComponent<AudioSource>();
				m_bgmSource.loop = true;
			}
			return m_bgmSource;
		}
	}

	public void ApplySettings(float bgmVolume, float seVolume)
	{
		m_bgmVolume = bgmVolume;
		m_seVolume = seVolume;

		if (m_bgmSource != null) m_bgmSource.volume = m_bgmVolume * m_bgmTrackVolume;
	}

	#region BGM

	public void PlayBGM(string name, float volume = 1f)
	{
		if (name == m_bgmName && m_bgmSource != null && m_bgmSource.isPlaying) return;

		StopBGM();
		m_bgmName = name;
		m_bgmTrackVolume = volume;

		SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.BGMBundle(BGMDirectory, name, LoadingPriority.HIGH), holder =>
		{
			if (m_bgmName != name)
			{
				holder.RequestRelease();
				return;
			}
			StartBGM(holder, true);
		});
	}

	/// <summary>
	/// Loads a track to play later with PlayLoadedBGM.
	/// </summary>
	public void PrepareBGM(string name, Action<AssetHolder> onLoaded)
	{
		SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.BGMBundle(BGMDirectory, name, LoadingPriority.HIGH), holder =>
		{
			m_preparedBGM[name] = holder;
			onLoaded.SafeInvoke(holder);
		});
	}

	public void PlayLoadedBGM(string name, bool loop)
	{
		AssetHolder holder;
		if (!m_preparedBGM.TryGetValue(name, out holder)) return;

		m_preparedBGM.Remove(name);
		StopBGM();
		m_bgmName = name;
		m_bgmTrackVolume = 1f;
		StartBGM(holder, loop);
	}

	private void StartBGM(AssetHolder holder, bool loop)
	{
		m_bgmHolder = holder;
		var source = bgmSource;
		source.clip = holder.asset as AudioClip;
		source.loop = loop;
		source.volume = m_bgmVolume * m_bgmTrackVolume;
		source.Play();
	}

	/// <summary>
	/// Stops the music (only if it is that track, when a name is given).
	/// </summary>
	public void StopBGM(string name = null, float fadeTime = 0f)
	{
		if (name != null && name != m_bgmName) return;

		if (m_bgmSource != null) m_bgmSource.Stop();
		if (m_bgmHolder != null)
		{
			m_bgmHolder.RequestRelease();
			m_bgmHolder = null;
		}
		m_bgmName = null;
	}

	/// <summary>
	/// Keeps the track that plays, for Pop.
	/// </summary>
	public void Push()
	{
		m_pushed.Push(new KeyValuePair<string, float>(m_bgmName, m_bgmTrackVolume));
	}

	/// <summary>
	/// Plays again the track kept by the last Push.
	/// </summary>
	public void Pop()
	{
		if (m_pushed.Count == 0) return;

		var track = m_pushed.Pop();
		if (track.Key == null)
		{
			StopBGM();
		}
		else
		{
			PlayBGM(track.Key, track.Value);
		}
	}

	#endregion

	#region SE

	/// <summary>
	/// Plays a sound effect (volume -1 for the full volume) after the delay; the handle id is for
	/// GetPlayingSE.
	/// </summary>
	public int PlaySE(string name, float volume = -1f, float delay = 0f, bool loop = false)
	{
		var sound = new PlayingSound { id = m_nextId++, name = name, Object = gameObject.AddComponent<AudioSource>() };
		sound.Object.volume = m_seVolume * (volume < 0f ? 1f : volume);
		sound.Object.loop = loop;
		m_playing.Add(sound);

		AudioClip clip;
		if (m_seClips.TryGetValue(name, out clip))
		{
			Start(sound, clip, delay);
		}
		else
		{
			SingletonBehaviour<AssetLoader>.Instance.LoadAsset(AssetLocation.SoundBundle(SEDirectory, name, LoadingPriority.HIGH), holder =>
			{
				clip = holder.asset as AudioClip;
				m_seClips[name] = clip;
				if (m_playing.Contains(sound)) Start(sound, clip, delay);
			});
		}
		return sound.id;
	}

	private static void Start(PlayingSound sound, AudioClip clip, float delay)
	{
		sound.Object.clip = clip;
		sound.Object.PlayDelayed(delay);
	}

	public void StopSE(string name, float fadeTime = 0f)
	{
		foreach (var sound in m_playing.Where(x => x.name == name).ToList())
		{
			Stop(sound);
		}
	}

	/// <summary>
	/// True while a sound effect of that name plays.
	/// </summary>
	public bool CheckPlay(string name)
	{
		return m_playing.Any(x => x.name == name && x.Object != null && x.Object.isPlaying);
	}

	public PlayingSound GetPlayingSE(int id)
	{
		return m_playing.FirstOrDefault(x => x.id == id);
	}

	public void StopAll()
	{
		StopBGM();
		foreach (var sound in m_playing.ToList())
		{
			Stop(sound);
		}
	}

	private void Stop(PlayingSound sound)
	{
		m_playing.Remove(sound);
		if (sound.Object != null)
		{
			sound.Object.Stop();
			Destroy(sound.Object);
		}
	}

	/// <summary>
	/// The sound effect bundles, for downloading them ahead.
	/// </summary>
	public IEnumerable<AssetLocation> ExpandAudioClipLocations()
	{
		return AssetVersionManager.Instance.GetIds(SEDirectory)
			.Select(id => AssetLocation.SoundBundle(SEDirectory, id, LoadingPriority.MIDDLE))
			.ToList();
	}

	#endregion

	private void Update()
	{
		// Sound effects that have ended let go of their source.
		foreach (var sound in m_playing.Where(x => x.Object != null && x.Object.clip != null && !x.Object.loop && !x.Object.isPlaying).ToList())
		{
			Stop(sound);
		}
	}
}
