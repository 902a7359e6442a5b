/*
 * Plays a tower's destruction sequence as a coroutine that the caller must start. Rocks play
 * first, then after delayTowerDestroyPlay the crash particles and sound. The tower is then
 * disabled, and the particle object is destroyed once the sound ends.
 */
using UnityEngine;
using System.Collections;

public class TowerCatapultDestroyTrigger : MonoBehaviour
{
	[SerializeField] private GameObject particle_GameObject;
	[SerializeField] private ParticleSystem rock_ParticleSystem;
	[SerializeField] private ParticleSystem towerDestroy_ParticleSystem;

	[SerializeField] private AudioSource crashTowerSound;

	[SerializeField] private float delayTowerDestroyPlay;
	[SerializeField] private float delayDisableTowerSprite= 0.07f;


	void Awake()
	{
		// The particle object may be left unset. When it is set, both particle systems must also
		// be assigned.
		if (this.particle_GameObject != null) {
			this.rock_ParticleSystem.Stop ();
			this.towerDestroy_ParticleSystem.Stop ();
			this.particle_GameObject.SetActive (false);
		}
	}

	public IEnumerator PlayRockAnimation()
	{
		this.particle_GameObject.SetActive (true);
		this.rock_ParticleSystem.Play ();
		this.towerDestroy_ParticleSystem.Stop ();

		yield return new WaitForSeconds (this.delayTowerDestroyPlay);
		this.towerDestroy_ParticleSystem.Play ();
		this.crashTowerSound.Play ();
		yield return new WaitForSeconds (this.delayDisableTowerSprite);

		this.gameObject.GetComponent<TowerView> ().DisableTower ();
		yield return new WaitUntil (() => {
			return !this.crashTowerSound.isPlaying;
		});

		Destroy (this.particle_GameObject, this.towerDestroy_ParticleSystem.main.duration);
	}
}
