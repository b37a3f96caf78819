using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. The clips are loaded from Resources/Sounds by name; the two
/// sources live on an object kept across scene loads, made again if it has been destroyed.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private const string SOUND_PATH = "Sounds/";

	public AudioClip mainBGM;

	private AudioSource _bgmSource;

	private AudioSource _effectSource;

	public SoundManager()
	{
		mainBGM = LoadClip("MainBGM");
	}

	private AudioClip LoadClip(string clipName)
	{
		return Resources.Load<AudioClip>(SOUND_PATH + clipName);
	}

	private void CheckSources()
	{
		if (_bgmSource == null || _effectSource == null)
		{
			GameObject go = new GameObject("SoundManager");
			Object.DontDestroyOnLoad(go);
			_bgmSource = go.AddComponent<AudioSource>();
			_bgmSource.loop = true;
			_effectSource = go.AddComponent<AudioSource>();
		}
	}

	/// <summary>Keeps playing when the clip is already the one playing, so a map switch to the same music does not restart it.</summary>
	public void ChangeBGM(AudioClip clip)
	{
		CheckSources();
		if (_bgmSource.clip == clip && _bgmSource.isPlaying)
		{
			return;
		}
		_bgmSource.Stop();
		_bgmSource.clip = clip;
		_bgmSource.Play();
	}

	private void PlayEffect(string clipName)
	{
		CheckSources();
		_effectSource.PlayOneShot(LoadClip(clipName));
	}

	/// <summary>The spin sound loops on the effect source until ResetPlaySetting.</summary>
	public void playSpin()
	{
		CheckSources();
		_effectSource.Stop();
		_effectSource.clip = LoadClip("Spin");
		_effectSource.loop = true;
		_effectSource.Play();
	}

	/// <summary>Stops a looping effect and puts the effect source back to single shots.</summary>
	public void ResetPlaySetting()
	{
		CheckSources();
		_effectSource.Stop();
		_effectSource.loop = false;
		_effectSource.clip = null;
	}

	public void playSpinEnd()
	{
		PlayEffect("SpinEnd");
	}

	public void playButtonClip()
	{
		PlayEffect("Button");
	}

	public void playShopClip()
	{
		PlayEffect("Shop");
	}

	public void playAchieveClip()
	{
		PlayEffect("Achieve");
	}

	public void playClaimSuccess()
	{
		PlayEffect("ClaimSuccess");
	}

	public void playDogAppear()
	{
		PlayEffect("DogAppear");
	}

	public void playDogClaim()
	{
		PlayEffect("DogClaim");
	}

	public void playGetGold()
	{
		PlayEffect("GetGold");
	}

	public void playGetMoney()
	{
		PlayEffect("GetMoney");
	}

	public void playMoneyClip()
	{
		PlayEffect("Money");
	}

	public void playUnlock()
	{
		PlayEffect("Unlock");
	}
}
