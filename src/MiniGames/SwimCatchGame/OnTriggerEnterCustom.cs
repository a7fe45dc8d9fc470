using HutongGames.PlayMaker;
using SuperABC.MiniGames.SwimCatch;
using UnityEngine;

namespace MiniGames.SwimCatchGame
{
    /// <summary>
    /// Start works out the target letter once. OnTriggerEnter compares the name of each touched
    /// object with it. A match adds a star, broadcasts the right-animation event and plays the
    /// correct animation. Any other name broadcasts the incorrect-animation event, calls
    /// backgroundMover.ChangeSpeed and plays the wrong animation. In both cases the touched
    /// object's PlayMakerFSM, if it has one, receives destroyOldBubble.
    /// </summary>
    public class OnTriggerEnterCustom : MonoBehaviour
    {
        private string _playerPrefsParam = "CurrentLetter_";
        private SwinCatchPlayerAnimation playerAnimationController;
        private MoverUVCoords backgroundMover;
        private string letter;

        // const events
        private const string rightLetterEvent = "Minies/RightLetter";
        private const string wrongLetterEvent = "Minies/WrongLetter";
        private const string destroyOldBubble = "Minies/CustomTriggerEvent";

        // method in start
        private void Start()
        {
            // The current language string is appended to the key, so each language keeps its own
            // saved letter.
            _playerPrefsParam += GlobalSingletonBehaviour<AppState>.instance.currentLangStr;
            playerAnimationController = GetComponent<SwinCatchPlayerAnimation>();
            backgroundMover = FindObjectOfType<MoverUVCoords>();
            // Without a saved key the letter falls back to Alphabets' key 1.
            letter = !PlayerPrefs.HasKey(_playerPrefsParam) ? Alphabets.instance.GetLetterBuyKey(1) : PlayerPrefs.GetString(_playerPrefsParam);
        }

        // method with colider
        private void OnTriggerEnter(Collider collision)
        {
            // Removing "(Clone)" lets an instantiated bubble match the plain letter name.
            string letter = collision.gameObject.name.Replace("(Clone)", string.Empty);

            if (letter == this.letter)
            {
                SwinCatchStarManager.instance.AddStar();
                PlayMakerFSM.BroadcastEvent("Minies/PlayRightAnim");
                playerAnimationController.CorrectAnimationPlay();
            }
            else
            {
                PlayMakerFSM.BroadcastEvent("Minies/PlayIncorrectAnim");
                backgroundMover.ChangeSpeed();
                playerAnimationController.WrongAnimationPlay();
            }

            PlayMakerFSM bubble = collision.gameObject.GetComponent<PlayMakerFSM>();

            if (bubble)
            {
                bubble.SendEvent(destroyOldBubble);
            }
        }
    }
}
