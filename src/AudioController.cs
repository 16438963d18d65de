/*
 * Plays a dragon's sound effects and music through four AudioSources that Start adds to this
 * GameObject, so FireOn, FireOff and Roar can only be used after Start has run. Update plays the
 * wing-flap clips in turn while flapping is true, and loops the background playlist, each time
 * waiting out the length of the clip it last started.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public AudioClip[] FlyingAudio;
	public AudioClip FireAudio;
	public AudioClip RoarAudio;
	public AudioClip[] BackgroundMusic;

	int nextClipIndex = 0;

	public bool flapping = false;
	float flapTimer = 0;
	float flapLength = 0;

	float bgMusicTimer = 0;
	int nextBGClipIndex = 0;
	/// <summary>
	/// Starts at 0, so the first Update begins the first music track at once.
	/// </summary>
	float clipLength = 0;

	AudioSource fireSource;
	AudioSource roarSource;
	AudioSource flyingSource;
	AudioSource musicSource;

	public void Start () {
		fireSource = gameObject.AddComponent<AudioSource>();
		roarSource = gameObject.AddComponent<AudioSource>();
		flyingSource = gameObject.AddComponent<AudioSource>();
		musicSource = gameObject.AddComponent<AudioSource>();
	}
	
	public void FireOn () {
		fireSource.clip = FireAudio;
		fireSource.Play();
	}

	public void FireOff () {
		fireSource.Stop();	
	}

	public void Roar () {
		roarSource.PlayOneShot(RoarAudio,0.25f);
	}

	void Update () {
		if (flapping == true)
		{
			flapTimer += Time.deltaTime;
			
			if (flapTimer >= flapLength)
			{
				flyingSource.PlayOneShot(FlyingAudio[nextClipIndex], 0.20f);
				flapLength = FlyingAudio[nextClipIndex].length;
				// Wraps to the start of the array, e.g. with 3 clips, index 2 goes back to 0.
				nextClipIndex = (nextClipIndex + 1) % FlyingAudio.Length;
				flapTimer = 0;
			}		
		}
		
		bgMusicTimer += Time.deltaTime;

		if (bgMusicTimer >= clipLength)
		{
			musicSource.PlayOneShot(BackgroundMusic[nextBGClipIndex], 0.05f);
			clipLength = BackgroundMusic[nextBGClipIndex].length;
			nextBGClipIndex = (nextBGClipIndex + 1) % BackgroundMusic.Length;
			bgMusicTimer = 0;
		}
	}
}
