/*
 * Central sound player: Start registers this component as the instance getInstance returns, maps
 * every ClipName to its inspector clip and adds one AudioSource that all effects share.
 * Air-support clips are set as that source's main clip, while other clips go through PlayOneShot
 * so they can overlap. SFX volume is kept in vol and applied before each play; music volume is
 * written straight to both BGM sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so getInstance returns null until this component has started.
	/// </summary>
	private static AudioController m_Instance;
	public enum ClipName{gun1, gun2, gun3, gun4, gun5, gun6, gun7, gun8, bigExplosion, smallExplosion, smallShot, airsupport1, airsupport2, airsupport3, airsupport4, airsupport5, reload, oil, spikes, smoke, flameThrower, tesla, lazer, unlockItem, buySound, pulse, BOSS_SOUND, repair};
	public AudioClip gun1;
	public AudioClip gun2;
	public AudioClip gun3;
	public AudioClip gun4;
	public AudioClip gun5;
	public AudioClip gun6;
	public AudioClip gun7;
	public AudioClip gun8;
	public AudioClip bigExplosion;
	public AudioClip smallExplosion;
	public AudioClip smallShot;
	public AudioClip airsupport1;
	public AudioClip airsupport2;
	public AudioClip airsupport3;
	public AudioClip airsupport4;
	public AudioClip airsupport5;
	public AudioClip reload;
	public AudioClip oil;
	public AudioClip spikes;
	public AudioClip smoke;
	public AudioClip flameThrower;
	public AudioClip tesla;
	public AudioClip lazer;
	public AudioClip unlockItem;
	public AudioClip buySound;
	public AudioClip pulse;
	public AudioClip bossSound;
	public AudioClip repair;
	public AudioSource shopBgm;
	public AudioSource gameBgm;
	
	private AudioSource audioPlayer;
	private Dictionary<ClipName, AudioClip> sounds;
	/// <summary>
	/// Defaults to gun1, the first enum value, so the first air-support request always differs and
	/// starts playing.
	/// </summary>
	private ClipName currentlyPlaying;
	private float vol;
	
	/// <summary>
	/// Zeroes both volumes and stops the shared source; UnMuteSounds restores them from
	/// Settings.musicVolume and Settings.sfx.
	/// </summary>
	public void MuteSounds(string s)
	{
		SetMusicVolume(0);
		SetSfxVolume(0);
		StopAllSounds();
	}
	
	public void UnMuteSounds(string s)
	{
		SetMusicVolume(Settings.musicVolume);
		SetSfxVolume(Settings.sfx);
	}
	
	public static AudioController getInstance()
	{
		return m_Instance;
	}
	
	public void Start ()
	{
		m_Instance = this;
		// Every ClipName value is added, so enum lookups cannot miss once Start has run; before
		// that sounds is null.
		sounds = new Dictionary<ClipName, AudioClip>();
		sounds.Add (ClipName.gun1, gun1);
		sounds.Add (ClipName.gun2, gun2);
		sounds.Add (ClipName.gun3, gun3);
		sounds.Add (ClipName.gun4, gun4);
		sounds.Add (ClipName.gun5, gun5);
		sounds.Add (ClipName.gun6, gun6);
		sounds.Add (ClipName.gun7, gun7);
		sounds.Add (ClipName.gun8, gun8);
		sounds.Add (ClipName.bigExplosion, bigExplosion);
		sounds.Add (ClipName.smallExplosion, smallExplosion);
		sounds.Add (ClipName.smallShot, smallShot);
		sounds.Add (ClipName.airsupport1, airsupport1);
		sounds.Add (ClipName.airsupport2, airsupport2);
		sounds.Add (ClipName.airsupport3, airsupport3);
		sounds.Add (ClipName.airsupport4, airsupport4);
		sounds.Add (ClipName.airsupport5, airsupport5);
		sounds.Add (ClipName.reload, reload);
		sounds.Add (ClipName.oil, oil);
		sounds.Add (ClipName.spikes, spikes);
		sounds.Add (ClipName.smoke, smoke);
		sounds.Add (ClipName.flameThrower, flameThrower);
		sounds.Add (ClipName.tesla, tesla);
		sounds.Add (ClipName.lazer, lazer);
		sounds.Add (ClipName.unlockItem, unlockItem);
		sounds.Add (ClipName.buySound, buySound);
		sounds.Add (ClipName.pulse, pulse);
		sounds.Add (ClipName.BOSS_SOUND, bossSound);
		sounds.Add (ClipName.repair, repair);
		// SetSfxVolume may already have created the source, so this avoids adding a second one.
		if(audioPlayer == null)
		{
			audioPlayer = gameObject.AddComponent<AudioSource>();
			audioPlayer.loop = false;
			audioPlayer.enabled = true;
		}
	}
	
	
	public void PlayClip (ClipName clipName)
	{
		if(clipName == ClipName.airsupport1 || clipName == ClipName.airsupport2 || clipName == ClipName.airsupport3 || clipName == ClipName.airsupport4 || clipName == ClipName.airsupport5)
		{
			audioPlayer.volume = vol;
			// A different air-support clip replaces whatever the source was playing; the same clip
			// restarts only when nothing is playing.
			if(currentlyPlaying != clipName)
			{
				currentlyPlaying = clipName;
				audioPlayer.clip = sounds[clipName];
				audioPlayer.Play();
			}
			else if(!audio.isPlaying)
			{
				audioPlayer.clip = sounds[clipName];
				audioPlayer.Play();
			}
		}
		else
		{
			PlayClipImmediately(clipName);
		}
	}
	
	public void stopAirSupport()
	{
		audioPlayer.Stop();
	}
	
	public void PlayClipImmediately(ClipName clipName)
	{
		audioPlayer.volume = vol;
		audioPlayer.PlayOneShot (sounds[clipName], 1.0F);
	}
	
	public void PlayClipWithBGMFade(ClipName clipName)
	{
		audioPlayer.volume = vol;
		audioPlayer.PlayOneShot (sounds[clipName], 1.0F);
		StartCoroutine(BGMFade(sounds[clipName].length));
	}
	
	private IEnumerator BGMFade(float duration)
	{
		float startVol = gameBgm.volume;
		float curVol = startVol;
		float time = 0f;
		
		while(time < .2f)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			// Example: a start volume of 0.8 falls to 0.4 over 0.2 s, holds for the clip length
			// minus 0.4 s, then rises back to 0.8 over 0.2 s, so a 2 s clip gives 0.2 + 1.6 + 0.2.
			curVol = startVol - (startVol/2.0f)*Mathf.Min(time/.2f, 1f);
			gameBgm.volume = curVol;
		}
		yield return new WaitForSeconds(duration-.4f);
		time = 0f;
		while(time < .2f)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			curVol = startVol/2.0f + (startVol/2.0f)*Mathf.Min(time/.2f, 1f);
			gameBgm.volume = curVol;
		}
		Debug.Log("don with that sound");
		gameBgm.volume = startVol;
	}
	
	public void StopAllSounds ()
	{
		audioPlayer.Stop();
	}
	
	public void StopClip (ClipName clipName)
	{
		audioPlayer.Stop();
	}
	
	public void StopClip ()
	{
		audioPlayer.Stop();
	}

	internal void SetMusicVolume(float p) {
		shopBgm.volume = p;
		gameBgm.volume = p;
	}
	
	internal void SetSfxVolume(float p) {
		vol = p;
		// Lets the volume be set before Start by creating the shared source here.
		if(audioPlayer == null)
		{
			audioPlayer = gameObject.AddComponent<AudioSource>();
			audioPlayer.loop = false;
			audioPlayer.enabled = true;
		}
		audioPlayer.volume = p;
	}
}
