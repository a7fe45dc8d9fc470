/*
 * Drives one character's animations in the swim-catch mini-game. The character has a main PlayAnim
 * that plays a move clip and positive and negative reaction clips, and named child parts that play
 * their own clips. Awake keeps the component only in two scenes and publishes it through the
 * static Instance. Start first sets the three clip names from the object's name using a shared
 * lookup table. It then collects PlayAnim components for the correct, incorrect and loop part
 * lists and starts the looping ones. The public play methods read the names and lists that Start
 * prepared, so calling them before Start finds the lists still null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SwinCatchPlayerAnimation : MonoBehaviour
{
    /// <summary>
    /// Move, positive and negative clip names for CharacterAnimation. Inspector values survive only
    /// when the object's name is not a key in animIndexByName, because GetAnimName overwrites all
    /// three on a match. An empty string means the matching reaction is skipped.
    /// </summary>
    public string                       moveAnim;
    public string                       positiveReactAnim;
    public string                       negativeReactAnim;
    /// <summary>
    /// Main animator. If left unassigned, Start takes the PlayAnim on the first child and adds one
    /// there if none exists, so the object needs at least one child or GetChild(0) throws.
    /// </summary>
    public PlayAnim                     CharacterAnimation;
    /// <summary>
    /// Set only by Awake in the two allowed scenes; an instance that wakes later replaces an
    /// earlier one.
    /// </summary>
    public static SwinCatchPlayerAnimation 
                                        Instance;
    //-------
    public string[]                     loopAnims;
    /// <summary>
    /// Clip names matched by index to the PlayAnim lists built from the part-name arrays. The i-th
    /// part found gets the i-th name, so a part that is not found shifts later names down one slot.
    /// Each name array needs at least as many entries as parts found.
    /// </summary>
    public string[]                     correctAnims;
    public string[]                     incorrectAnims;
    //-------
    public string[]                     CorrectAnimParts;
    /// <summary>
    /// Child object names searched for in GetParts; each is upper-cased before it is passed to
    /// FindChild.Find.
    /// </summary>
    public string[]                     IncorrectAnimParts;
    public string[]                     LoopAnimParts;
    //-------
    private List<PlayAnim>              CorrectAnim;
    /// <summary>
    /// Filled in Start by GetParts and null until then.
    /// </summary>
    private List<PlayAnim>              IncorrectAnim;
    private List<PlayAnim>              LoopAnim;
    //-------
    void Awake()
    {
        // Destroy(this) removes only this component, not the GameObject. The return keeps Instance
        // from pointing at a component that is being destroyed.
        if(Application.loadedLevelName != "_MiniGames#SwimCatchCopy" && Application.loadedLevelName != "_MiniGames#SwimCatch")
        {
            Destroy(this);
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Runs once before the first frame; the order of the steps below matters for which animator
    /// exists and which names it receives.
    /// </summary>
    void Start()
    {
        // Must run before the fallback below, which starts the move loop with moveAnim, so the
        // name-based clip names are in place first.
        GetAnimName();

        if (CharacterAnimation == null)
        {
            // GetComponent yields null when the child has no PlayAnim, which leaves creating one
            // to the AddComponent branch below.
            CharacterAnimation = transform.GetChild(0).gameObject.GetComponent<PlayAnim>();
        }

        CorrectAnim = new List<PlayAnim>();
        IncorrectAnim = new List<PlayAnim>();
        LoopAnim = new List<PlayAnim>();

        // Each call appends to the list it is given and skips parts that are not found, so a list
        // can be shorter than its name array.
        GetParts(CorrectAnimParts, CorrectAnim);
        GetParts(IncorrectAnimParts, IncorrectAnim);
        GetParts(LoopAnimParts, LoopAnim);

        if (CharacterAnimation == null)
        {
            // Only a newly added PlayAnim gets the looping move clip and starts here; an assigned
            // or found PlayAnim is left as it is.
            CharacterAnimation = transform.GetChild(0).gameObject.AddComponent<PlayAnim>();

            CharacterAnimation.LoopMode     = true;
            CharacterAnimation.animName     = moveAnim;
            CharacterAnimation.Play();
        }
        
        // Part loops take loopAnims at the same index as LoopAnim. With two parts found,
        // loopAnims[0] and loopAnims[1] are played and any further names are ignored.
        for (int i = 0; i < LoopAnim.Count; i++)
        {
            LoopAnim[i].LoopMode  = true;
            LoopAnim[i].animName  = loopAnims[i];
            LoopAnim[i].Play();
        }
    }
    
    /// <summary>
    /// Static, so the table is built by the first GetAnimName call and shared by every instance
    /// afterwards. Keys are object names without the clone suffix.
    /// </summary>
    private static Dictionary<string, int> animIndexByName = null;

    /// <summary>
    /// Looks up each entry of parts under this object and appends a PlayAnim for every part found,
    /// keeping the order of parts.
    /// </summary>
    void GetParts(string[] parts, List<PlayAnim> list)
    {
        string _name;
        // Instantiate gives copies a "(Clone)" suffix; removing it lets a spawned copy match the
        // same keys as the prefab.
        _name = name.Replace("(Clone)", string.Empty);

        for (int i = 0; i < parts.Length; i++)
        {
            GameObject part;

            // For this one object and part only, the search starts from the first child of the
            // first child instead of from this transform. That path needs both children to exist.
            if(_name == "WAGON" && parts[i] == "kolesa_control")
            {
                part = FindChild.Find(transform.GetChild(0).GetChild(0), parts[i].ToUpper());
            }
            else
            {
                part = FindChild.Find(transform, parts[i].ToUpper());
            }

            if (part != null)
            {
                // Reuses a PlayAnim already on the part and adds one only when absent, so
                // components do not stack. The same component still lands in two lists if a name
                // appears in two part arrays.
                if(part.GetComponent<PlayAnim>() == null)
                {
                    list.Add(part.gameObject.AddComponent<PlayAnim>());
                }
                else
                {
                    list.Add(part.GetComponent<PlayAnim>());
                }
            }
        }
    }

    /// <summary>
    /// Maps the object's name to the three clip names through animIndexByName and a switch on the
    /// resulting index.
    /// </summary>
    void GetAnimName()
    {
        string _name;
        
        _name = name.Replace("(Clone)", string.Empty);
        int i;
        // Built lazily with 80 keys indexed 0 to 79, matching the capacity. A duplicate key would
        // make Dictionary.Add throw.
        if (animIndexByName == null)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>(80);
            dictionary.Add("AKULA", 0);
            dictionary.Add("BABOCHKA", 1);
            dictionary.Add("VERTOLYOT", 2);
            dictionary.Add("GRUZOVIK", 3);
            dictionary.Add("DINOZAVR", 4);
            dictionary.Add("ENOT", 5);
            dictionary.Add("EZZ", 6);
            dictionary.Add("ZHUK", 7);
            dictionary.Add("ZAYAC", 8);
            dictionary.Add("INDYK", 9);
            dictionary.Add("YOG", 10);
            dictionary.Add("KOSHKA", 11);
            dictionary.Add("LYAGUSHKA", 12);
            dictionary.Add("MASHINKA", 13);
            dictionary.Add("NOSOROG", 14);
            dictionary.Add("OVECHKA", 15);
            dictionary.Add("PAROVOZ", 16);
            dictionary.Add("RAKETA", 17);
            dictionary.Add("SVINKA", 18);
            dictionary.Add("TUCHKA", 19);
            dictionary.Add("ULITKA", 20);
            dictionary.Add("FILIN", 21);
            dictionary.Add("HOMYAK", 22);
            dictionary.Add("CVETOK", 23);
            dictionary.Add("CHEREPAHA", 24);
            dictionary.Add("SHMEL", 25);
            dictionary.Add("SHCHENOK", 26);
            dictionary.Add("PODJOMNIY_KRAN", 27);
            dictionary.Add("MYSHKA", 28);
            dictionary.Add("LOSS", 29);
            dictionary.Add("EXCAVATOR", 30);
            dictionary.Add("YULA", 31);
            dictionary.Add("YAHTA", 32);
            dictionary.Add("AIRPLANE", 33);
            dictionary.Add("GIRAFFE", 34);
            dictionary.Add("INDEEC", 35);
            dictionary.Add("JELLYFISH", 36);
            dictionary.Add("QUEENBEE", 37);
            dictionary.Add("WHALE", 38);
            dictionary.Add("XRAYFISH", 39);
            dictionary.Add("BIRD", 40);
            dictionary.Add("BULL", 41);
            dictionary.Add("CLOWN", 42);
            dictionary.Add("ELEPHANT", 43);
            dictionary.Add("JAGUAR", 44);
            dictionary.Add("OSTRICH", 45);
            dictionary.Add("PARROT", 46);
            dictionary.Add("SUN", 47);
            dictionary.Add("DOLPHIN", 48);
            dictionary.Add("DUCK", 49);
            dictionary.Add("FOX", 50);
            dictionary.Add("KOALA", 51);
            dictionary.Add("LION", 52);
            dictionary.Add("UNICORN", 53);
            dictionary.Add("CHICKEN", 54);
            dictionary.Add("IGUANA", 55);
            dictionary.Add("WINDSURF", 56);
            dictionary.Add("WAGON", 57);
            dictionary.Add("HEN", 58);
            dictionary.Add("NINEPINS", 59);
            dictionary.Add("IRON", 60);
            dictionary.Add("XYLOPHONE", 61);
            dictionary.Add("BEAR", 62);
            dictionary.Add("CHEESE", 63);
            dictionary.Add("NEST", 64);
            dictionary.Add("UFO", 65);
            dictionary.Add("VAN", 66);
            dictionary.Add("ZEBRA", 67);
            dictionary.Add("APPLE", 68);
            dictionary.Add("COW", 69);
            dictionary.Add("UMBRELLA", 70);
            dictionary.Add("FOOTBALL", 71);
            dictionary.Add("WATER_LILY", 72);
            dictionary.Add("LADYBUG", 73);
            dictionary.Add("LOBSTER", 74);
            dictionary.Add("GRIB", 75);
            dictionary.Add("PICTURE", 76);
            dictionary.Add("STRAWBERRY", 77);
            dictionary.Add("FAN", 78);
            dictionary.Add("HAMBURGER", 79);
            animIndexByName = dictionary;
        }
        // A name not in the table leaves moveAnim, positiveReactAnim and negativeReactAnim at
        // their Inspector values. Example: "SVINKA(Clone)" becomes "SVINKA", index 18, and case 18
        // sets all three names.
        if (animIndexByName.TryGetValue(_name, out i))
        {
            // string.Empty for a reaction means WrongAnimationPlay or CorrectAnimationPlay skips
            // it on CharacterAnimation; CorrectAnimationPlayWithAction does not check.
            switch (i)
            {
                case 0:
                    SetRightAnimParams("AKULA_GO", "AKULA_EST", "AKULA_NEDOVOLNA");
                    break;
                case 1:
                    SetRightAnimParams("FON", "EST", "NEDOVOLEN");
                    break;
                case 2:
                    SetRightAnimParams("FON", "VERT_PIC", "NEDOVOLEN");
                    break;
                case 3:
                    SetRightAnimParams("CIKL_Poezdki", string.Empty, "Gruzovik_No");
                    break;
                case 4:
                    SetRightAnimParams("DINO_Go", "DINO_Go", "DINO_No");
                    break;
                case 5:
                    SetRightAnimParams("Enot_Pryg", string.Empty, string.Empty);
                    break;
                case 6:
                    SetRightAnimParams("EZZ_Pers_CIKL_Bega", string.Empty, "EZZ_No");
                    break;
                case 7:
                    // Passing moveAnim back in keeps the current move clip, so for this entry and
                    // for case 73 the Inspector value stays in effect.
                    SetRightAnimParams(moveAnim, "LADYBUG_PERS_Golova", "LADYBUG_PERS_No");
                    break;
                case 8:
                    SetRightAnimParams("Krol_Pers_Prig", "Krol_Pers_HVOST", "Krol_No");
                    break;
                case 9:
                    SetRightAnimParams("HEN_PERS_Go", string.Empty, "HEN_PERS_Golova_Dvig");
                    break;
                case 10:
                    SetRightAnimParams("YOG_Go", string.Empty, string.Empty);
                    break;
                case 11:
                    SetRightAnimParams("Kot_HOD", string.Empty, string.Empty);
                    break;
                case 12:
                    SetRightAnimParams("Lyaguha_Pryg", string.Empty, string.Empty);
                    break;
                case 13:
                    SetRightAnimParams("MASH_PIC", string.Empty, "Mashinka_No");
                    break;
                case 14:
                    SetRightAnimParams("NOSOROG_BEG", string.Empty, "NOSOROG_No");
                    break;
                case 15:
                    SetRightAnimParams("Ovechka_Beg", string.Empty, string.Empty);
                    break;
                case 16:
                    SetRightAnimParams("PAROVOZ_CIKL", string.Empty, "PAROVOZ_No");
                    break;
                case 17:
                    SetRightAnimParams(string.Empty, "RAKETA_Yes", "RAKETA_No");
                    break;
                case 18:
                    SetRightAnimParams("Svinka_HOD", "Svinka_PLYUH", "Svinka_XRYU");
                    break;
                case 19:
                    SetRightAnimParams("TUCHKA_Pers_DOZHDIT", "TUCHKA_Pers_Yes", "TUCHKA_Pers_No");
                    break;
                case 20:
                    SetRightAnimParams("Ulitka_Pers_Cikl_Polzanija", "Ulitka_Pers_Golova", "Ulitka_Pers_No");
                    break;
                case 21:
                    SetRightAnimParams("SOVA_flight", string.Empty, "SOVA_scares");
                    break;
                case 22:
                    SetRightAnimParams("Ham_P_Probezhka", "Ham_P_Skachet_Cikl", string.Empty);
                    break;
                case 23:
                    SetRightAnimParams("Cvetok_Pers", "Cvetok_Pers_Yes", "Cvetok_Pers_No");
                    break;
                case 24:
                    SetRightAnimParams("Cherepaha_Pers_Beg", string.Empty, string.Empty);
                    break;
                case 25:
                    SetRightAnimParams("Pchela_Cikl_Polet", "Pchela_Pers_Yes", "Pchela_Pers_No");
                    break;
                case 26:
                    SetRightAnimParams("DOG_Beg", string.Empty, string.Empty);
                    break;
                case 27:
                    SetRightAnimParams("KRAN_Edet", "KRAN_Yes", "KRAN_No");
                    break;
                case 28:
                    SetRightAnimParams("MISH_Pers_Hvost", "MISH_Pers_Golova", "MISH_Pers_No");
                    break;
                case 29:
                    SetRightAnimParams("Los_Beg", string.Empty, string.Empty);
                    break;
                case 30:
                    SetRightAnimParams("CIKL_Drozhit_1", string.Empty, "EXAVATOR_No");
                    break;
                case 31:
                    SetRightAnimParams("YULA_PERS_PLAY", "YULA_PERS_START", "YULA_PERS_No");
                    break;
                case 32:
                    SetRightAnimParams("KORABLIK_PERS_GO", "KORABLIK_PERS_START", "KORABLIK_PERS_No");
                    break;
                case 33:
                    SetRightAnimParams("Pers_Hod", "Pers_Yes", "Pers_No");
                    break;
                case 34:
                    SetRightAnimParams("GIRAFFE_Hod", "GIRAFFE_YES", "GIRAFFE_NO");
                    break;
                case 35:
                    SetRightAnimParams("INDEEC_HOD", "INDEEC_YES", "INDEEC_NO");
                    break;
                case 36:
                    SetRightAnimParams("KOLOKOLCHIK", string.Empty, string.Empty);
                    break;
                case 37:
                    SetRightAnimParams("Pchela_Cikl_Polet", "Pchela_Pers_Yes", "Pchela_Pers_No");
                    break;
                case 38:
                    SetRightAnimParams("WHALE_HOD", "WHALE_SALTO", "WHALE_NO");
                    break;
                case 39:
                    SetRightAnimParams("XR-FISH_HOD", "XR-FISH_YES", "XR-FISH_NO");
                    break;
                case 40:
                    SetRightAnimParams("Pers_Hod", "Pers_Yes", "Pers_No");
                    break;
                case 41:
                    SetRightAnimParams("Pers_Hod", "Pers_Yes", "Pers_No");
                    break;
                case 42:
                    SetRightAnimParams("CLOWN_Hod", "CLOWN_Podprig_FINISH", "CLOWN_NO");
                    break;
                case 43:
                    SetRightAnimParams("BEG_CIKL", "Pers_Yes", "Pers_No");
                    break;
                case 44:
                    SetRightAnimParams("JAGUAR_HOD", string.Empty, string.Empty);
                    break;
                case 45:
                    SetRightAnimParams("OSTRICH_HOD", "OSTRICH_Head", "OSTRICH_NO");
                    break;
                case 46:
                    SetRightAnimParams("PARROT_PERS_POLET", "PARROT_YES", "PARROT_NO");
                    break;
                case 47:
                    SetRightAnimParams("SUN_HOD", "SUN_Pers_SHINE", "SUN_NO");
                    break;
                case 48:
                    SetRightAnimParams("DOLFIN_GO", "DOLFIN_YES", "DOLFIN_NO");
                    break;
                case 49:
                    SetRightAnimParams("DUCK_IN_CIKL", "DUCK_TOP", "DUCK_NO");
                    break;
                case 50:
                    SetRightAnimParams("Pers_Hod", "Pers_Yes", "Pers_No");
                    break;
                case 51:
                    SetRightAnimParams("KOALA_HOD", string.Empty, "KOALA_NO");
                    break;
                case 52:
                    SetRightAnimParams("LION_HOD", "LION_YES", "LION_NO");
                    break;
                case 53:
                    SetRightAnimParams("UNICORN_HOD", "Head", "UNICORN_NO");
                    break;
                case 54:
                    SetRightAnimParams("Pers_Hod", "Pers_Yes", "Pers_No");
                    break;
                case 55:
                    SetRightAnimParams("Iguana_2", "Iguana_4", "Iguana_No");
                    break;
                case 56:
                    SetRightAnimParams("WINDSURF_HOD", "WINDSURF_YES", "WINDSURF_NO");
                    break;
                case 57:
                    SetRightAnimParams("VAGON_KACHANIE", "WAGON_YES", "WAGON_NO");
                    break;
                case 58:
                    SetRightAnimParams("HEN_HOD", string.Empty, "HEN_NO");
                    break;
                case 59:
                    SetRightAnimParams("NINEPINS_HOD", "NINEPINS_YES", "NINEPINS_NO");
                    break;
                case 60:
                    SetRightAnimParams("IRON_HOD", string.Empty, "IRON_NO");
                    break;
                case 61:
                    SetRightAnimParams("XYLOPHONE_HOD", "XYLOPHONE_YES", "XYLOPHONE_NO");
                    break;
                case 62:
                    SetRightAnimParams("Bear_HOD", string.Empty, string.Empty);
                    break;
                case 63:
                    SetRightAnimParams("CHEESE_HOD", "CHEESE_YES", "SIR_1");
                    break;
                case 64:
                    SetRightAnimParams("NEST_HOD", "NEST_YES", "NEST_NO");
                    break;
                case 65:
                    SetRightAnimParams("UFO_HOD", "UFO_YES", "UFO_NO");
                    break;
                case 66:
                    SetRightAnimParams(string.Empty, "VAN_YES", "VAN_NO");
                    break;
                case 67:
                    SetRightAnimParams("Zebra_HOD", string.Empty, string.Empty);
                    break;
                case 68:
                    SetRightAnimParams("Yabloko_HOD", "Yabloko_2", "Yabloko_NO");
                    break;
                case 69:
                    SetRightAnimParams("COW_HOD", string.Empty, string.Empty);
                    break;
                case 70:
                    SetRightAnimParams("ZONT_CONTROL", string.Empty, string.Empty);
                    break;
                case 71:
                    SetRightAnimParams("Football_Move", "Football_Pozitiv", "Football_Negative");
                    break;
                case 72:
                    SetRightAnimParams("LILY_na_VOLNAH_CIKL", string.Empty, string.Empty);
                    break;
                case 73:
                    SetRightAnimParams(moveAnim, "LADYBUG_PERS_Golova", "LADYBUG_PERS_No");
                    break;
                case 74:
                    SetRightAnimParams(string.Empty, "LOBSTER_TAIL", "Lobster_Negative");
                    break;
                case 75:
                    SetRightAnimParams("Grib_Move", "GRIB_Morgaet", "Grib_Negativ");
                    break;
                case 76:
                    SetRightAnimParams("Pictures_Move", "Pictures_Pozitive", "Pictures_Negative");
                    break;
                case 77:
                    SetRightAnimParams("Strawberry_Move", "PERS_YES", "Strawberry_Negativ");
                    break;
                case 78:
                    // With all three names empty, no reaction plays on CharacterAnimation, and
                    // this object's feedback comes only from its part animations in the play
                    // methods.
                    SetRightAnimParams(string.Empty, string.Empty, string.Empty);
                    break;
                case 79:
                    SetRightAnimParams("TARELKA", "HAMBURGER_IN", string.Empty);
                    break;
            }
        }
    }

    /// <summary>
    /// Overwrites all three fields in one call. A case keeps an Inspector value only by passing
    /// that field back in, as cases 7 and 73 do with moveAnim.
    /// </summary>
    void SetRightAnimParams(string moveAnimation, string positiveReaction, string negativeReaction)
    {
        moveAnim = moveAnimation;
        positiveReactAnim = positiveReaction;
        negativeReactAnim = negativeReaction;
    }

    /// <summary>
    /// Plays the negative reaction on the main animator with moveAnim as the second argument, then
    /// plays the incorrect part clips without looping.
    /// </summary>
    public void WrongAnimationPlay()
    {
        // Compared only against string.Empty, which matches the empty names that GetAnimName sets.
        if(negativeReactAnim != string.Empty)
        {
            CharacterAnimation.Play(negativeReactAnim, moveAnim);
        }

        // For FAN only the first incorrect part plays, with incorrectAnims[0] and loopAnims[0] as
        // arguments. This needs at least one incorrect part found and an entry in both arrays, or
        // the indexing throws.
        if (name.Replace("(Clone)", string.Empty) == "FAN")
        {
            IncorrectAnim[0].LoopMode = false;
            IncorrectAnim[0].animName = incorrectAnims[0];
            IncorrectAnim[0].Play(incorrectAnims[0], loopAnims[0]);
        }
        else
        {
            // LoopMode is cleared before Play because the same PlayAnim can also sit in LoopAnim,
            // where Start set it to loop.
            for (int i = 0; i < IncorrectAnim.Count; i++)
            {
                IncorrectAnim[i].LoopMode = false;
                IncorrectAnim[i].animName = incorrectAnims[i];
                IncorrectAnim[i].Play();
            }
        }
    }

    /// <summary>
    /// Positive counterpart of WrongAnimationPlay, without a per-name special case; each part gets
    /// correctAnims at its index.
    /// </summary>
    public void CorrectAnimationPlay()
    {
        if (positiveReactAnim != string.Empty)
        {
            CharacterAnimation.Play(positiveReactAnim, moveAnim);
        }

        for (int i = 0; i < CorrectAnim.Count; i++)
        {
            CorrectAnim[i].LoopMode = false;
            CorrectAnim[i].animName = correctAnims[i];
            CorrectAnim[i].Play();
        }
    }

    /// <summary>
    /// Unlike CorrectAnimationPlay, it calls Play even when positiveReactAnim is empty and leaves
    /// the correct part animations untouched. The action goes to PlayAnim.Play as its third
    /// argument.
    /// </summary>
    public void CorrectAnimationPlayWithAction(UnityAction action)
    {
        CharacterAnimation.Play(positiveReactAnim, moveAnim, action);
    }
}
