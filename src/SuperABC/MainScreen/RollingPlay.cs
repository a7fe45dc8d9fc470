/*
 * Plays the attached AudioSource while swiperObj moves horizontally, fading it in during motion
 * and out at rest.
 */
using UnityEngine;

namespace SuperABC.MainScreen
{
	public class RollingPlay : MonoBehaviour {
		
		public HScrollProxyWidget swiperObj;
		
		float _lastPos;
		AudioSource source;
		const float maxVol = 1;
		const float speedUp = 0.56f;
		const float speedDown = 0.41f;
		
		
		// Use this for initialization
		void Start () {
			
			source = GetComponent<AudioSource>();
			_lastPos = swiperObj.transform.position.x;
			
		}
		
		// Update is called once per frame
		void Update () {
			
			float nowPos = swiperObj.transform.position.x;
			
			// Any change in x counts as motion; volume climbs 0.56 and falls 0.41 per second,
			// about 1.8 s to fade in and 2.4 s to fade out.
			if (nowPos != _lastPos)
			{
				if (source.isPlaying == false)
					source.Play();
				if (source.volume < maxVol)
					source.volume += Time.deltaTime * speedUp;
			}
			else if (source.volume > 0)
				source.volume -= Time.deltaTime * speedDown;
			
			_lastPos = nowPos;
			
		}
	}
}
