/*
 * Plays sound effects and background music through two serialized AudioSources, choosing a clip by
 * casting an enum value to an index into the matching clip array. A source volume of zero acts as
 * the mute state: SoundOnOff sets it, and PlaySE checks it. StopBGM saves the playback position,
 * and the parameterless PlayBGM resumes from it.
 */
using MasterData;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
	[SerializeField]
	private AudioSource m_BGMAudioSource = null;

	[SerializeField]
	private AudioSource m_SEAudioSource = null;

	[SerializeField]
	private AudioClip[] m_BGMList = null;

	[SerializeField]
	private AudioClip[] m_SEList = null;

	private const float VOLUME = 0.5f;
	private float m_StopTime;
	private BGMLIST m_CurrentBGM = BGMLIST.NONE;

	public SoundManager()
	{
	}

	public void PlaySE (SOUNDLIST sound, float volume = VOLUME)
	{
		int soundIndex = (int)sound;

		// Enum values past the end of the clip array are ignored without playing anything.
		if(soundIndex >= m_SEList.Length) 
		{
			return;
		}

		// Mute状態なら再生しない
		if(m_SEAudioSource.volume == 0f)
		{
			return;
		}

		// A volume argument of 0 leaves the source at zero, so later PlaySE calls treat it as
		// muted.
		m_SEAudioSource.volume = volume;
		m_SEAudioSource.PlayOneShot (m_SEList[soundIndex], VOLUME);
	}

	public void PlayBGM(BGMLIST bgm)
	{
		// 同じBGMを再生しようとしていたら何もしない
		if(m_CurrentBGM == bgm)
		{
			// BGMのセットは同じだけど、まだ音楽が再生されていなかったら、再生する
			if(m_BGMAudioSource.isPlaying == false)
			{
				// Resuming the same track seeks to the position saved by StopBGM instead of
				// restarting it.
				PlayBGM();
			}

			return;
		}

		m_CurrentBGM = bgm;

		int soundIndex = (int)bgm;

		if(soundIndex >= m_BGMList.Length) 
		{
			return;
		}

		m_BGMAudioSource.clip = m_BGMList[soundIndex];
		// A newly chosen track always starts from the beginning.
		m_BGMAudioSource.time = 0;
		m_BGMAudioSource.Play ();
	}

	public void PlayBGM()
	{
		// クリップがsetされていなかったら再生しない
		if(m_BGMAudioSource.clip == null)
		{
			return;
		}

		m_BGMAudioSource.time = m_StopTime;
		m_BGMAudioSource.Play ();
	}

	public void StopBGM()
	{
		// The position is read before Stop so that PlayBGM() can seek back to it.
		m_StopTime = m_BGMAudioSource.time;
		m_BGMAudioSource.Stop ();
	}

	public bool IsPlayingBGM()
	{
		return m_BGMAudioSource.isPlaying;
	}

	public void SoundOnOff(bool isOn)
	{
		if(isOn == true)
		{
			m_SEAudioSource.volume = VOLUME;
			m_BGMAudioSource.volume = VOLUME;
		}
		else
		{
			m_SEAudioSource.volume = 0f;
			m_BGMAudioSource.volume = 0f;
		}

	}

}
