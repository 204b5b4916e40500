using UnityEngine;

/// <summary>
/// Plays the game's clips, loaded by name: the background music looping, the effects as one-shots
/// and the running-out-of-time sound as the in-game loop.
/// </summary>
public class SoundManager : MonoBehaviour
{
	AudioSource backgroundSource, oneShotSource, inGameLoopSource;

	void Awake ()
	{
		backgroundSource = gameObject.AddComponent<AudioSource>();
		backgroundSource.loop = true;
		oneShotSource = gameObject.AddComponent<AudioSource>();
		inGameLoopSource = gameObject.AddComponent<AudioSource>();
		inGameLoopSource.loop = true;
	}

	public void PlayBackgroundSound ()
	{
		PlayLoop(backgroundSource, "background");
	}

	public void PlayButtonClickSound ()
	{
		PlayOneShot("button_click");
	}

	public void PlayItemSound (int index)
	{
		PlayOneShot("item_" + index);
	}

	public void PlayTargetDoneSound ()
	{
		PlayOneShot("target_done");
	}

	public void PlayWrongOptionSound ()
	{
		PlayOneShot("wrong_option");
	}

	public void PlayTrashSound ()
	{
		PlayOneShot("trash");
	}

	public void PlayCoinsSound ()
	{
		PlayOneShot("coins");
	}

	public void PlayTimeoutSound ()
	{
		PlayOneShot("timeout");
	}

	// Called on every tick of the last seconds: started once, not restarted while it plays.
	public void PlayRunningOutofTimeSound ()
	{
		PlayLoop(inGameLoopSource, "running_out_of_time");
	}

	public void StopInGameLoop ()
	{
		inGameLoopSource.Stop();
	}

	public void StopOneShotGameLoop ()
	{
		oneShotSource.Stop();
	}

	void PlayLoop (AudioSource source, string clipName)
	{
		if (!source.isPlaying)
		{
			source.clip = Resources.Load<AudioClip>("Sounds/" + clipName);
			source.Play();
		}
	}

	void PlayOneShot (string clipName)
	{
		oneShotSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + clipName));
	}
}
