/*
 * Builds the main-screen carousel on its first frame. Start sets the {Lang} scenario variable and
 * initialises CarouselLogic. It then places four characters around the letter last saved for the
 * current language and adds UpdateCarousel and CarouselAnimMover, both wired to the same swiper.
 * Finally it enables IsCarouselBroken if present and removes itself. Letter indices here are
 * 1-based positions in PromoInitialize.instance.swiperList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CrossPromo;
using SuperABC.MainScreen;
using HutongGames.PlayMaker.Actions;


namespace Carousel
{
    public class InitializeCarousel : MonoBehaviour
    {
        public HScrollProxyWidget swiperObject;
        public GameObject containerWithObjects;

        private const string currentLetterPart = "CurrentLetter_";
        private const string scenarioParam = "{Lang}";
        /// <summary>
        /// Fallback index when nothing is saved; after InitializeCharacters it holds the index of
        /// the letter in slot 2.
        /// </summary>
        private int neededCharacterIndex = 1;
        private const string animName = "KARUSEL";

        private void Start()
        {
            Caltavel_SetScenarVar.SetGlobalValue(scenarioParam, AppState.instance.currentLangStr);
            CarouselLogic.instance.Init(gameObject, containerWithObjects);
            InitializeCharacters();
            // Added after InitializeCharacters so that the computed neededCharacterIndex is handed
            // over.
            UpdateCarousel updateCarousel = gameObject.AddComponent<UpdateCarousel>();
            updateCarousel.neededCharacterIndex = neededCharacterIndex;
            updateCarousel.swiperObject = swiperObject;
            CarouselAnimMover animation = gameObject.AddComponent<CarouselAnimMover>();
            animation.swiperObj = swiperObject;
            animation.animName = animName;

            IsCarouselBroken isBroken = gameObject.GetComponent<IsCarouselBroken>();
            if (isBroken)
            {
                isBroken.enabled = true;
            }

            // Removes only this component; the added components stay on the object.
            Destroy(this);
        }

        private void InitializeCharacters()
        {
            neededCharacterIndex = GetLastPlayableLetterIndex();
            // Shifts back two so slots 0 to 3 hold the saved letter's two predecessors, the letter
            // itself and its successor.
            neededCharacterIndex -= 2;
            for (int i = 0; i < 4; i++)
            {
                int index = neededCharacterIndex + i;
                // Wraps once in each direction. With 26 letters and saved index 1, the loop gives
                // -1, 0, 1 and 2, which become 25, 26, 1 and 2.
                if (index > PromoInitialize.instance.swiperList.Count)
                {
                    index -= PromoInitialize.instance.swiperList.Count;
                }

                if (index < 1)
                {
                    index += PromoInitialize.instance.swiperList.Count;
                }


                CarouselLogic.instance.InstantiateCharacter(index, CarouselLogic.instance.characterControls[i].transform, CarouselLogic.instance.nameplateControls[i].transform);
            }

            neededCharacterIndex += 2;
        }

        private int GetLastPlayableLetterIndex()
        {
            // Starts from the default 1. It is returned unchanged when the key is missing, holds
            // an empty string (as IsCarouselBroken writes) or names a letter absent from
            // swiperList.
            int letterIndex = neededCharacterIndex;

            if (PlayerPrefs.HasKey(currentLetterPart + AppState.instance.currentLangStr))
            {
                string currentLetter = PlayerPrefs.GetString(currentLetterPart + AppState.instance.currentLangStr, string.Empty);

                if (String.IsNullOrEmpty(currentLetter))
                {
                    return letterIndex;
                }

                List<string> swipers = PromoInitialize.instance.swiperList;
                int index = swipers.FindIndex(x => x == currentLetter);
                if (index == -1)
                {
                    return letterIndex;
                }
                // FindIndex is 0-based, so adding 1 gives the 1-based index the carousel uses.
                letterIndex = index + 1;
            }

            return letterIndex;
        }
    }
}
