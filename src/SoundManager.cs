/*
 * Holds four groups of sound effects. Each group is the array of AudioSource components on an
 * object found by tag in Awake, and single sources are played or handed out by index. Interface,
 * spell and other sounds are indexed by their enum value, while tower sounds use fixed array
 * positions. Sound effects are muted through their own exposed mixer parameter, and the object
 * survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
	[SerializeField] private GameSoundEffects uiAudio;
	[SerializeField] private GameSoundEffects towerAudio;
	[SerializeField] private GameSoundEffects spellAudio;
	[SerializeField] private GameSoundEffects otherAudio;

	private const string uiAudioTag = "UI_AudioPack";
	private const string towerAudioTag = "Tower_AudioPack";
	private const string spellAudioTag = "Spell_AudioPack";
	private const string otherAudioTag = "Other_AudioPack";

	public AudioMixerGroup SoundVolume;
	public List<Button> AllWindowButtons = new List<Button>();
	public List<Toggle> AllWindowToggles = new List<Toggle>();

	private void Awake()
	{
		SetSoundAudioSources ();
		DontDestroyOnLoad (gameObject);
	}

	private void SetSoundAudioSources()
	{
		// FindGameObjectWithTag returns null when no object has the tag, so each tagged pack must
		// exist in the scene that creates this manager.
		uiAudio = new GameSoundEffects(GameObject.FindGameObjectWithTag(SoundManager.uiAudioTag).GetComponents <AudioSource>());
		towerAudio = new GameSoundEffects(GameObject.FindGameObjectWithTag(SoundManager.towerAudioTag).GetComponents <AudioSource>());
		spellAudio = new GameSoundEffects(GameObject.FindGameObjectWithTag(SoundManager.spellAudioTag).GetComponents <AudioSource>());
		otherAudio = new GameSoundEffects(GameObject.FindGameObjectWithTag(SoundManager.otherAudioTag).GetComponents <AudioSource>());
	}

	public void SetSoundVolumeStartup()
	{
		this.DisableSound (GameManager.Instance.UserGame.SoundOn);
	}

	public void PlayInterfaceSound (InterfaceSoundCollection soundEffect)
	{
		this.uiAudio.Sounds [(int)soundEffect].Play ();
	}

	public AudioSource GetTowerConstructionSound()
	{
		// Tower pack slot 5 is handed out here, apart from the per-tower slots 0, 1, 3 and 4.
		return this.towerAudio.Sounds [5];
	}

	public AudioSource GetTowerSound (TowerName towerType) 
	{
		switch (towerType)
		{
		case TowerName.Arrow:
			return this.towerAudio.Sounds [0];
		case TowerName.Cannon:
			return this.towerAudio.Sounds [1];
		case TowerName.Poison:
			return this.towerAudio.Sounds [3];
		case TowerName.Tesla:
			return this.towerAudio.Sounds [4];
		}

		// Any other tower type yields null, so callers must check before using the source.
		return null;
	}

	public void PlaySpellSound (SpellSoundCollection soundEffect)
	{
		this.spellAudio.Sounds [(int)soundEffect].Play ();
	}

	public void PlayOtherSound (OtherSoundCollection soundEffect)
	{
		this.otherAudio.Sounds [(int)soundEffect].Play ();
	}

	public void DisableSound(bool value)
	{
		this.SoundVolume.audioMixer.SetFloat ("sfxVol", value ? 0f : -80f);
	}
}


[System.Serializable]
public class GameSoundEffects
{
	public AudioSource [] Sounds;

	public GameSoundEffects (AudioSource [] sounds)
	{
		this.Sounds = sounds;
	}
}
