/*
 * Plays music tracks taken from the AudioSource components on the object tagged with the
 * collection tag, and this object survives scene loads. PlayMusic stops the previously chosen
 * track before it starts a new one. Muting goes through an exposed mixer parameter and does not
 * stop any source.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MusicManager : Singleton <MusicManager>
{
	/// <summary>
	/// Values index musicCollection, so their order must match the order of the AudioSource
	/// components.
	/// </summary>
	public enum MusicCollection
	{
		StartMenuMusic,
		MenuMusic,
		GameMusic
	}

	public AudioMixerGroup MusicVolume;
	[SerializeField] private AudioSource[] musicCollection;
	private MusicCollection previousChoice;

	private const string musicCollectionTag = "Music_Collection";

	private void Awake()
	{
		this.SetMusicAudioSources ();
		DontDestroyOnLoad(gameObject);
	}

	private void SetMusicAudioSources()
	{
		this.musicCollection = GameObject.FindGameObjectWithTag (MusicManager.musicCollectionTag).GetComponents <AudioSource>();
	}

	public void SetMusicVolumeStartup()
	{
		this.DisableMusic (GameManager.Instance.UserGame.MusicOn);
		this.PlayMusic (MusicCollection.MenuMusic);
	}

	public void PlayMusic(MusicCollection choice)
	{
		// A repeated choice is ignored, except StartMenuMusic, which restarts. previousChoice
		// starts as StartMenuMusic, the enum default.
		if (this.previousChoice == choice && this.previousChoice != MusicCollection.StartMenuMusic)
			return; 

		if (this.previousChoice!=choice)
			this.musicCollection [(int)this.previousChoice].Stop ();

		this.musicCollection [(int)choice].Play ();
		this.previousChoice = choice;
	}

	public void StopMusic(MusicCollection choice)
	{
		this.musicCollection [(int)choice].Stop ();
	}

	public void DisableMusic(bool value)
	{
		this.MusicVolume.audioMixer.SetFloat ("musicVol", value ? 0f : -80f);
	}
}
