using UnityEngine;

public class RiverSound : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		// The river sound is played when the object starts and stopped when it is destroyed.
		SoundManager.Instance.PlayOtherSound(OtherSoundCollection.RiverFlow);
	}

	void OnDestroy()
	{
		// Exceptions are swallowed because the sound manager or its sources may already be gone
		// when the object is destroyed, for example at scene teardown.
		try 
		{
			GameObject.FindGameObjectWithTag ("Other_AudioPack").GetComponents<AudioSource> () [(int)OtherSoundCollection.RiverFlow].Stop ();
		}
		catch(System.Exception) 
		{
		}
	}
}
