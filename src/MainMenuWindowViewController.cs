/*
 * Main menu window controller: it plays the main or lore drop-down animation clip with a chain
 * sound, and at start builds achievements and applies the stored volume settings. On the first run
 * it turns sound and music on once, and for a logged-in user it starts the check for pending
 * online rewards.
 */
using UnityEngine;


public class MainMenuWindowViewController : GenericViewController {
    public Animation Anim;
    Animator animator;

    const string MainMenuDropDownAnimation = "MainMenu_DropDown";
    const string LoreMenuDropDownAnimation = "LoreMenu_DropDown";

    public void PlayMainMenuDropDownAnination() {
		Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Chains);
        Animation a = GetComponent<Animation>();
        // Plays the clip by name on the Animation component of this same object.
        a.Play(MainMenuDropDownAnimation);
    }

    public void PlayLoreMenuDropDownAnimation() {
		Singleton<SoundManager>.Instance.PlayInterfaceSound(InterfaceSoundCollection.Chains);
        Animation a = GetComponent<Animation>();
        a.Play(LoreMenuDropDownAnimation);
    }

    void OnEnable() {}

	private void FirstTimeMusicAndSoundsOn(){
		Singleton<GameManager>.Instance.UserGame.SoundOn = true;
		Singleton<GameManager>.Instance.UserGame.MusicOn = true;
		// Marks first-run setup done, so later starts keep the user's own sound and music choices.
		Singleton<GameManager>.Instance.UserGame.FirstTimeMusicAndSound = true;
	}

    protected override void Start () {
        base.Start();
       
        Singleton<AchievementsManager>.Instance.CreateAchivements();

		if (!Singleton<GameManager>.Instance.UserGame.FirstTimeMusicAndSound) {
			FirstTimeMusicAndSoundsOn ();
		}
		// Volumes are applied after the first-run defaults, so a first run starts with sound and
		// music on.
		Singleton<MusicManager>.Instance.SetMusicVolumeStartup ();
		Singleton<SoundManager>.Instance.SetSoundVolumeStartup ();


		if (Singleton<GameManager>.Instance.LoggedIn) {
			StartCoroutine(Singleton<GameManager>.Instance.UserGame.CheckOnlinePendingRewards ());
		}
	}
}
