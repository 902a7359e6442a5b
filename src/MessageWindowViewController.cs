/*
 * Message window controller that builds achievements and applies stored music and sound volumes at
 * start.
 */
using UnityEngine;


public class MessageWindowViewController : GenericViewController {
    protected override void Start() {
        base.Start();

        Singleton<AchievementsManager>.Instance.CreateAchivements();

		Singleton<MusicManager>.Instance.SetMusicVolumeStartup ();
		Singleton<SoundManager>.Instance.SetSoundVolumeStartup ();

    }
}
