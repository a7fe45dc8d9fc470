/*
 * Counts collected stars and, when the count reaches exactly starForWin, tells the character (the
 * first child of playerParent) to start its finish sequence. The static instance is set in Awake,
 * so it refers to the last manager that woke.
 */
using UnityEngine;
using SuperABC.MiniGames.SwimCatch;

public class SwinCatchStarManager : MonoBehaviour
{
    public static SwinCatchStarManager instance;

    public Transform playerParent;

    [HideInInspector]
    public int starCount;

    public int starForWin = 5;

    private const string winEvent = "Minies/FinalKABOOOM";

    void Awake()
    {
        instance = this;
    }

    public void AddStar()
    {
        starCount += 1;

        // Equality means the finish triggers only once. Later stars push the count past
        // starForWin.
        if (starCount == starForWin)
        {
            var character = playerParent.GetChild(0).gameObject;

            if (character)
            {
                var characterControlComponent = character.GetComponent<SwinCatchPlayerControl>();

                if (characterControlComponent)
                    characterControlComponent.FinishLevel();
            }
        }
    }
}
