/*
 * Keeps four carousel slots filled while the swiper scrolls. Each frame, Update turns the swiper's
 * previous and current x positions into item-width zone numbers with GetOffset. For every zone
 * crossed it shifts each character and nameplate one slot along CarouselLogic's controls, destroys
 * the one pushed off the end and instantiates the neighbouring letter in the freed end slot.
 * neededCharacterIndex is stepped with each shift and wraps between 1 and swiperList.Count.
 */
using Assets.Scripts.Lornetra;
using CrossPromo;
using UnityEngine;
using System;

namespace Carousel
{
    public class UpdateCarousel : MonoBehaviour
    {
        public int neededCharacterIndex;
        public HScrollProxyWidget swiperObject;

        private float swiperLocalPosX;
        private float _pos;
        private float _oldpos;
        /// <summary>
        /// Replaced in Start by the swiper's itemWidth.
        /// </summary>
        private float _sizeItem = 600;

        private Alphabets _alp;
        private PromoInitialize _promo;
        private CarouselLogic _carousel;

        void Start()
        {
            InitializeLevelParamsOnStart();
        }

        void Update()
        {
            swiperLocalPosX = swiperObject.transform.localPosition.x;
            _pos = swiperLocalPosX;

            int offsZonePrev = GetOffset(_oldpos, _sizeItem);
            int offsZone = GetOffset(_pos, _sizeItem);

            // Moving right by one item width gives delta 1 and one AddPreviousCharacter; fast
            // scrolls crossing several zones in one frame shift several times.
            int delta = offsZone - offsZonePrev;
            while (delta > 0)
            {
                AddPreviousCharacter();
                delta--;
            }

            while (delta < 0)
            {
                AddNextCharacter();
                delta++;
            }

            // Kept so that the next frame measures only the movement made since this one.
            _oldpos = _pos;
        }

        void InitializeLevelParamsOnStart()
        {
            _alp = Alphabets.instance;
            _promo = PromoInitialize.instance;
            _carousel = CarouselLogic.instance;

            swiperLocalPosX = swiperObject.transform.localPosition.x;
            _pos = swiperLocalPosX;
            _oldpos = swiperLocalPosX;
            _sizeItem = swiperObject.settings.itemWidth;
        }

        void AddPreviousCharacter()
        {
            // Runs from slot 0 upward: each moved child is appended last under its new parent, so
            // GetChild(0) on the next slot still finds that slot's own character.
            for (int i = 0; i <= 2; i++)
            {
                ReparentCharacters(i);
            }

            // Slot 3 now holds its old character at child 0 plus the one moved in; the old one is
            // removed.
            DestroyOldCharacter(3);

            // The 0-based position of the letter now in slot 1 equals the 1-based index of the
            // letter before it. For example, position 5 gives 1-based 5, the predecessor of letter
            // 6.
            int index = _promo.swiperList.FindIndex(x => x == _carousel.characterControls[1].transform.GetChild(0).name.Replace("(Clone)", string.Empty));
            // A first letter at position 0 wraps to Count, the last letter.
            if (index <= 0)
            {
                index += _promo.swiperList.Count;
            }

            neededCharacterIndex--;
            if (neededCharacterIndex == 0)
            {
                neededCharacterIndex = _promo.swiperList.Count;
            }

            _carousel.InstantiateCharacter(index, _carousel.characterControls[0].transform, _carousel.nameplateControls[0].transform);
        }

        void AddNextCharacter()
        {
            // Moves slots 1 to 3 down by one, leaving slot 0 with two characters and slot 3 empty.
            for (int i = 1; i <= 3; i++)
            {
                ReparentCharacters(i, false);
            }

            DestroyOldCharacter(0);

            int index = _promo.swiperList.FindIndex(x => x == _carousel.characterControls[2].transform.GetChild(0).name.Replace("(Clone)", string.Empty));

            // The 0-based position plus 2 is the 1-based index of the letter after the one in slot
            // 2. With 26 letters, position 25 gives 27, which wraps to 1.
            int newIndex = index + 2;
            if (newIndex >= _promo.swiperList.Count + 1)
            {
                newIndex -= _promo.swiperList.Count;
            }

            neededCharacterIndex++;
            if (neededCharacterIndex == _promo.swiperList.Count + 1)
            {
                neededCharacterIndex = 1;
            }

            _carousel.InstantiateCharacter(newIndex, _carousel.characterControls[3].transform, _carousel.nameplateControls[3].transform);
        }

        void ReparentCharacters(int index, bool isNextCharacter = true)
        {
            var newIndex = isNextCharacter ? index + 1 : index - 1;
            var character = _carousel.characterControls[index].transform.GetChild(0);

            character.parent = _carousel.characterControls[newIndex].transform;
            _carousel.SetTransformParams(character.gameObject);

            // Characters whose name contains "_Promo" move without a nameplate.
            if (!character.gameObject.name.Contains("_Promo"))
            {
                var nameplateTransform = _carousel.nameplateControls[index].transform.GetChild(0);

                nameplateTransform.parent = _carousel.nameplateControls[newIndex].transform;
                // Keeps the sign of the nameplate's x scale, so a mirrored plate stays mirrored,
                // and resets its offset and rotation to the new slot.
                nameplateTransform.localScale = nameplateTransform.localScale.x >= 0F ? new Vector3(1F, 1F, 1F) : new Vector3(-1F, 1F, 1F);
                nameplateTransform.localPosition = new Vector3(6F, -205F, 0F);
                nameplateTransform.rotation = nameplateTransform.parent.rotation;
            }

            // Checks the two end slots after every move.
            CheckNameplatesCount(newIndex, 3, character.gameObject);
            CheckNameplatesCount(newIndex, 0, character.gameObject);
        }

        void CheckNameplatesCount(int neededIndex, int indexOfTabl, GameObject letterControl)
        {
            var count = _carousel.nameplateControls[indexOfTabl].transform.childCount;
            // Removes the end slot's first nameplate when a promo character has just arrived
            // there. Separately, it removes the oldest nameplate whenever the slot holds more than
            // one. Both checks use the child count read before either removal.
            if (neededIndex == indexOfTabl && count > 0 && letterControl.name.Contains("_Promo"))
            {
                var promoTablet = _carousel.nameplateControls[indexOfTabl].transform.GetChild(0).gameObject;

                promoTablet.transform.parent = null;
                Destroy(promoTablet);
            }

            if (count > 1)
            {
                var oldTablet = _carousel.nameplateControls[indexOfTabl].transform.GetChild(0).gameObject;

                oldTablet.transform.parent = null;
                Destroy(oldTablet);
            }
        }

        void DestroyOldCharacter(int neededIndex)
        {
            var oldCharacter = _carousel.characterControls[neededIndex].transform.GetChild(0).gameObject;

            // Destroy takes effect at the end of the frame; detaching first makes childCount and
            // GetChild(0) reflect the removal at once.
            oldCharacter.transform.parent = null;
            Destroy(oldCharacter);

            if (_carousel.nameplateControls[neededIndex].transform.childCount > 1)
            {
                var oldNameplate = _carousel.nameplateControls[neededIndex].transform.GetChild(0).gameObject;

                oldNameplate.transform.parent = null;
                Destroy(oldNameplate);
            }
        }

        /// <summary>
        /// Returns floor(f / size) for a positive size. With size 600, -700 gives -2, 0 gives 0 and
        /// 1300 gives 2.
        /// </summary>
        private int GetOffset(float f, float size)
        {
            int result = 0;
            // Skips ten zones at a time for large negative positions.
            while (f < 10 * -size)
            {
                f += size * 10;
                result -= 10;

            }

            // Raises f to at least size, counting each step, so the integer division below always
            // acts on a positive value.
            while (f < size)
            {
                f += size;
                result--;
            }

            result += (int)f / (int)size;

            return result;
        }
    }
}
