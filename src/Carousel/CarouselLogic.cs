using CrossPromo;
using UnityEngine;

namespace Carousel
{
    /// <summary>
    /// The four slots of the main screen carousel (PODSTAVKA_1..4_CONTROL) with their nameplate
    /// slots (PODVESKA_1..4_CONTROL), and the letter characters placed in them.
    /// </summary>
    public class CarouselLogic
    {
        private static CarouselLogic _instance;
        public GameObject[] characterControls = new GameObject[4];
        public GameObject[] nameplateControls = new GameObject[4];
        private GameObject _containerWithObjects;

        public static CarouselLogic instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CarouselLogic();
                }
                return _instance;
            }
        }

        public void Init(GameObject carousel, GameObject containerWithObjects)
        {
            _containerWithObjects = containerWithObjects;
            for (int i = 0; i < 4; i++)
            {
                characterControls[i] = carousel.FindChild(StringConstants.podstavka + (i + 1) + StringConstants.control);
                nameplateControls[i] = carousel.FindChild(StringConstants.podveska + (i + 1) + StringConstants.control);
            }
        }

        /// <summary>
        /// Puts a copy of the character of the swiper's item at the 1-based index in the slot, and
        /// a nameplate under it; promo items have no nameplate.
        /// </summary>
        public void InstantiateCharacter(int index, Transform characterParent, Transform nameplateParent)
        {
            string name = PromoInitialize.instance.swiperList[index - 1];
            GameObject character = Object.Instantiate(_containerWithObjects.FindChild(name), characterParent);
            SetTransformParams(character);
            if (name.Contains(StringConstants.iconPart))
            {
                return;
            }
            GameObject nameplate = Object.Instantiate(Resources.Load<GameObject>(StringConstants.nameplatePath), nameplateParent);
            nameplate.transform.localPosition = new Vector3(6F, -205F, 0F);
            nameplate.transform.localScale = Vector3.one;
            nameplate.transform.rotation = nameplateParent.rotation;
        }

        /// <summary>
        /// Sets the character into its slot's origin.
        /// </summary>
        public void SetTransformParams(GameObject character)
        {
            character.transform.localPosition = Vector3.zero;
            character.transform.localRotation = Quaternion.identity;
            character.transform.localScale = Vector3.one;
        }
    }
}
