/*
 * Mixes battle music from a background track and three layered tracks: bass for red, guitar for
 * green and keyboard for blue. Update polls the sound manager's mute flag and changes only the
 * background volume, and only when the flag flips. SetClipActive turns a layer on or off by
 * volume. StopAudios silences everything and sets bEnd, so a later unmute leaves the background
 * silent. ChangePitch applies one pitch to all four sources.
 */
using UnityEngine;
using MelsaNo;
using EvvaRo;

namespace JalreTia
{
	public class BattleAudioControl : MonoBehaviour 
	{
		public AudioSource audioBackground;
		public AudioSource audioBass;
		public AudioSource audioGuitar;
		public AudioSource audioKeyboard;

		//记录静音开关的辅助变量
		private bool oldSet = false;
		private bool newSet = false;
		private bool bEnd = false;

		private float fPitch = 1.0f;
		// Use this for initialization
		void Start () 
		{
		}
		void Update () 
		{
			newSet = SingletonMono<StaticSoundMgr>.Instance.bNoSound;
			// Acting only on a change keeps Update from overwriting volumes set by StopAudios or
			// PlayAudio on every frame.
			if(newSet != oldSet)
			{
				oldSet = newSet;
				if(SingletonMono<StaticSoundMgr>.Instance.bNoSound)
				{
					audioBackground.volume = 0.0f;
				}
				else
				{
					if(!bEnd)
					{
						audioBackground.volume = 1.0f;
					}
				}
			}
		}
		
		public void PlayAudio()
		{
			if(audioBackground != null)
			{
				audioBackground.Play();
			}

			// Syncing oldSet here stops the next Update from treating the current mute state as a
			// change.
			oldSet = SingletonMono<StaticSoundMgr>.Instance.bNoSound;
			if(SingletonMono<StaticSoundMgr>.Instance.bNoSound)
			{
				audioBackground.volume = 0.0f;
			}
		}

		public void PauseAudio()
		{
		}

		public void StopAudios()
		{
			bEnd = true;

			SetClipActive(ECellColor.ECell_Color_Red, false);
			SetClipActive(ECellColor.ECell_Color_Blue, false);
			SetClipActive(ECellColor.ECell_Color_Green, false);
			if(audioBackground != null)
			{
				audioBackground.volume = 0.0f;
			}
		}

		public void SetClipActive(ECellColor type, bool bActive)
		{
			switch(type)
			{
			case ECellColor.ECell_Color_Null:
				break;
			case ECellColor.ECell_Color_Red:
				if(audioBass != null)
				{
					// Layers are switched by setting volume to 1 or 0 rather than being stopped,
					// so a silent layer keeps its playback position.
					if(bActive)
					{
						audioBass.volume = 1f;
					}
					else
					{
						audioBass.volume = 0f;
					}
				}
				break;
			case ECellColor.ECell_Color_Green:
				if(audioGuitar != null)
				{
					if(bActive)
					{
						audioGuitar.volume = 1f;
					}
					else
					{
						audioGuitar.volume = 0f;
					}
				}
				break;
			case ECellColor.ECell_Color_Blue:
				if(audioKeyboard != null)
				{
					if(bActive)
					{
						audioKeyboard.volume = 1f;
					}
					else
					{
						audioKeyboard.volume = 0f;
					}
				}
				break;
			}
		}

		public void ChangePitch(float fPitch)
		{
			if(audioBackground != null)
			{
				audioBackground.pitch = fPitch;
			}
			if(audioBass != null)
			{
				audioBass.pitch = fPitch;
			}
			if(audioGuitar != null)
			{
				audioGuitar.pitch = fPitch;
			}
			if(audioKeyboard != null)
			{
				audioKeyboard.pitch = fPitch;
			}
		}
	}
}
