/*
 * Scrolls the roof texture horizontally with the swiper at 1.5 times its speed, wrapping once per
 * item width.
 */
using UnityEngine;

namespace SuperABC.MainScreen
{
    public class RoofMainTextureMover : MonoBehaviour
    {
        public HScrollProxyWidget swiperObj;

        private Material _material;
        private float _blockSize;
        private float _swiperPosition;

        private const float speedFactor = 1.5f;

        private void Start()
        {
            _material = gameObject.GetComponent<Renderer>().material;
            _blockSize = swiperObj.settings.itemWidth;
        }

        private void Update()
        {
            // Negated so that the texture moves with the content.
            _swiperPosition = -swiperObj.transform.localPosition.x;

            // Example with itemWidth 600 and swiper x -500: 500 × 1.5 = 750, then 750 % 600 = 150,
            // giving an offset of 0.25.
            _material.mainTextureOffset = new Vector2(_swiperPosition * speedFactor % _blockSize / _blockSize, 0);
        }
    }
}
