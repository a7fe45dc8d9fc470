/*
 * Plays sounds on temporary GameObjects placed under the main camera, and starts an animation with
 * a sound timed to match it. The name-based PlaySound loads the clip from the Sounds resource
 * folder and passes it to the clip-based overload. PlayWithSound calls the name-based PlaySound.
 * Both PlaySound overloads return null when volume is zero or less or the clip is missing, and the
 * clip overload also does so when there is no main camera.
 */
using System.IO;
using UnityEngine;
using Beldero.Utils;

public static class TD_ScenarioPWS
{
	public static AudioSource PlaySound(string name, string audioName, string audio_path, float volume = 1.0f, float speed = 1.0f, bool speed_is_time = false, bool loop = false, float? time_start = null, bool synchronAudio = false)
	{
		if (volume <= 0)
		{
			return null;
		}

        AudioClip audio_clip = Resources.Load("Sounds/" + audioName) as AudioClip;

        if (audio_clip == null)
		{
			return null;
		}
        return PlaySound(name, audio_clip, volume, speed, speed_is_time, loop, time_start, synchronAudio);                                                            
    }
                
	public static AudioSource PlaySound(string name, AudioClip audio_clip, float volume = 1.0f, float speed = 1.0f, bool speed_is_time = false, bool loop = false, float? time_start = null, bool synchronAudio = false)
	{
		if (volume <= 0)
		{
			return null;
		}
		if (audio_clip == null)
		{
			return null;
		}
		
		Camera cam = Camera.main;
		if (cam == null)
		{
			return null;
		}

		GameObject audio_go = new GameObject("Audio:" + name + audio_clip.name);

		 ObjectUtils.ResetToParent(audio_go.transform, cam.transform);
		 AudioSource audioSource = audio_go.AddComponent<AudioSource>();
		audioSource.clip = audio_clip;
		audioSource.volume = volume;
		if (time_start != null)
			audioSource.time = (float)time_start;

		// With speed_is_time, speed arrives as a duration: the two are swapped so the clip's
		// lifetime equals that duration's length and speed becomes the clip-length ratio, which is
		// what pitch then receives.
		float time_max = audio_clip.length / speed;
		if (speed_is_time)
		{
			float s = speed;
			speed = Mathf.Abs(time_max);
			time_max = Mathf.Abs(s);
		}

        audioSource.loop = loop;
		
		if(synchronAudio)
			audioSource.pitch = speed;

        // A looping sound's object is not scheduled for destruction here; any other sound's object
        // goes 0.5 s after time_max. Example: a 4 s clip with speed_is_time and speed 3 gets pitch
        // 4/3 when synchronAudio is set, and is destroyed at 3.5 s.
        if (!loop)
            GameObject.Destroy(audio_go, time_max + 0.5f);
		
		
		audioSource.Play();
		
		return audioSource;
	}

	public static AnimBasic PlayWithSound(GameObject obj, string name, string anim_name, string audioName, float anim_speed = 1.0f, bool speed_is_time = false, WrapMode wrap_mode = WrapMode.Default, float sound_volume = 1.0f, bool unhide = false, float? time_start = null, bool synchronAudio = false)
	{
		AnimBasic anim_comp = AnimBasic.Create(obj, anim_name);
		if (anim_comp == null)
		{
			return null;
		}
		
		if (unhide)
		{
			ObjectUtils.EnableAllComponents(obj);
		}
		else
		{
			anim_comp.enabled = true;
		}
		
		anim_comp.wrapMode = wrap_mode;
		
		if (speed_is_time)
		{
			// With speed_is_time the value is a duration, turned here into a rate for Play; 2 s
			// gives 0.5.
			anim_speed = 1.0f / anim_speed;

		
		}
		else
		{
			anim_speed *= ScenarioUtils.AnimSpeed;
		}
		


		anim_comp.Play(anim_speed, speed_is_time);
		if (time_start != null)
			anim_comp.time = (float)time_start;
		
		float anim_time = 0;
		
		if (speed_is_time)
		{
			anim_time = Mathf.Abs(1.0f / anim_speed);
		}
		else
		{
			anim_time = anim_comp.length / Mathf.Abs(anim_speed);
		}
		
		// A negative animation speed makes anim_time negative; PlaySound then treats it as a
		// duration, so the sound's length and rate follow its absolute value.
		anim_time *= Mathf.Sign(anim_speed);
		
		if (audioName == "")
			audioName = anim_name;

		// The sound always receives anim_time as a duration, so a 3 s animation at an effective
		// speed of 1.5 yields a 2 s sound, and a Loop wrap mode makes the sound loop.
		PlaySound(name, audioName, anim_name, sound_volume, anim_time, true, wrap_mode == WrapMode.Loop, time_start, synchronAudio);
		

		return anim_comp;
	}
}
