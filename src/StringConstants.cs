/*
 * Holds compile-time string constants: name fragments, identifiers, slash-separated asset paths,
 * object names and animator event names. Being const, each value is inlined where it is used, so
 * code that matches by text depends on these exact spellings.
 */
using UnityEngine;

public class StringConstants
{
    /// <summary>
    /// Unity appends this text to the names of objects created by Instantiate.
    /// </summary>
    public const string clonePrefix = "(Clone)";

    /// <summary>
    /// Both values end in an underscore and are joined with further text.
    /// </summary>
    public const string crossPart = "Cross_";
    public const string freePart = "Free_";

    /// <summary>
    /// Casing varies among these values: isOldRateThisApp keeps a lowercase "is" while
    /// isCrossEnabled starts with "Is", and case-sensitive string matching treats such spellings as
    /// different.
    /// </summary>
    public const string isCrossEnabled = "IsCrossEnabled";
    public const string isRateAppEnabled = "IsRateAppEnabled";

    public const string zeroRateAppMenu = "ZeroRateAppMenu";
    public const string chanceToView = "ChanceToView";
    /// <summary>
    /// Several values differ from their field names: currentChanceForRateThisApp is "Chancer",
    /// isModeChosen is "ModeChoosed" and isBoughtProduct is "BoughtProduct". Search by value, not
    /// by field name.
    /// </summary>
    public const string currentChanceForRateThisApp = "Chancer";
    public const string firstChanceToView = "FirstChanceToView";
    public const string chooseWindow = "ChooseWindow";
    public const string ZeroWindow = "ZeroWindow";
    public const string modeRandomValue = "ModeRandomValue";
    public const string chooseModeMenu = "ChooseModeMenu";
    public const string isModeChosen = "ModeChoosed";
    public const string isOneCharMode = "OneCharMode";
    public const string randomWindow = "RandomWindow";
    public const string menuWasInstantiated = "MenuWasInstantiated";
    public const string reviewButton = "ReviewButton";
    public const string isOldRateThisApp = "isOldRateThisApp";

    /// <summary>
    /// Each needed/current pair uses its field name as its value.
    /// </summary>
    public const string neededChanceForPromoBanner = "neededChanceForPromoBanner";
    public const string currentChanceForPromoBanner = "currentChanceForPromoBanner";

    public const string neededChanceForInAppBanner = "neededChanceForInAppBanner";
    public const string currentChanceForInAppBanner = "currentChanceForInAppBanner";


    /// <summary>
    /// Most of these paths end in a slash and lockObjPath ends in an underscore, so they are
    /// complete only after a name or suffix is appended; the others are full paths.
    /// </summary>
    public const string letters3DPath = "PREFABS/Containers/Letters_Skin/";
    public const string whiteLettersPath = "PREFABS/Containers/Letters_White/";
    public const string letterCharactersPath = "PREFABS/Containers/Letters_Characters/";
    public const string boxesScenarPath = "PREFABS/Containers/Boxes/LoaderTexScenarForBox";
    public const string silhouettePrefabsPath = "PREFABS/Containers/HideAndSeek_Presets/";
    public const string cardsCharactersPath = "PREFABS/Containers/Characters_Cards/";
    public const string rateThisAppPath = "PREFABS/Containers/Menu/RateThisAppMenu";
    public const string settingsMenuPath = "PREFABS/Containers/Menu/SettingsMenu";
    public const string exitViewPath = "PREFABS/Containers/Menu/ExitMenu";
    public const string charactersPath = "PREFABS/MiniGames/BoxesGame/CharactersPuzzle/";
    public const string nameplatePath = "PREFABS/StartScreen/Nameplate";
    public const string bubbleParentPath = "PREFABS/MiniGames/BubblesGame/BubbleParent";
    public const string handHelperHintParticlePath = "PREFABS/MiniGames/SwimCatchGame/NeededLetterHint";
    public const string lockObjPath = "PREFABS/StartScreen/Locks/LockContent_";
    public const string promoIconPath = "PREFABS/StartScreen/Promo/Promo_Icon";

    /// <summary>
    /// The first of these lies under Textures and the other two under PREFABS. All three end in an
    /// underscore and need a suffix.
    /// </summary>
    public const string navigationPassivePath = "Textures/Passive_";
    public const string navigationUnAvaiblePath = "PREFABS/Containers/FastTravelPanel/UnAvailable_";
    public const string navigationActivePath = "PREFABS/Containers/FastTravelPanel/Active_";
    /// <summary>
    /// Its segments match the body_Control and telo_Control values below, so renaming either
    /// constant alone leaves this path out of step.
    /// </summary>
    public const string teloControlPath = "LETTER/BODY_CONTROL/BODY/TELO_CONTROL/TELO";
    public const string interfaceName = "Interface";
    public const string iconPart = "_Promo";
    public const string settingsName = "Settings";

    /// <summary>
    /// Both values end in an underscore and serve as name stems.
    /// </summary>
    public const string pupil = "PUPIL_";
    public const string orbit = "ORBIT_";
    public const string alphaMap = "_AlphaMap";
    public const string inAppMenu = "InAppMenu";
    public const string exitButtonName = "HomeButton";
    public const string isBoughtProduct = "BoughtProduct";

    public const string currentLang = "CurrentLang";

    public const string isOneGameParam = "IsOneGame";
    public const string isLastGameParam = "IsLastGame";

    /// <summary>
    /// These two values differ only by an underscore, so pick the one whose text matches.
    /// </summary>
    public const string letter_Control = "Letter_Control";
    public const string letterControl = "LetterControl";
    public const string tablichkaControl = "TABLICHKA_CONTROL";
    /// <summary>
    /// podstavka and podveska end in an underscore and control begins with one, so each joins with
    /// other text.
    /// </summary>
    public const string podstavka = "PODSTAVKA_";
    public const string podveska = "PODVESKA_";
    public const string control = "_CONTROL";
    public const string body_Control = "BODY_CONTROL";
    public const string telo_Control = "TELO_CONTROL";
    public const string letter_Contour = "LETTER_CONTOUR";
    /// <summary>
    /// Each of these names equals its value except QUEEN_BEE, whose value "QUEENBEE" has no
    /// underscore. All values are uppercase, so mixed-case names will not match them under ordinary
    /// string comparison.
    /// </summary>
    public const string AKULA = "AKULA";
    public const string BABOCHKA = "BABOCHKA";
    public const string VERTOLYOT = "VERTOLYOT";
    public const string GRUZOVIK = "GRUZOVIK";
    public const string DINOZAVR = "DINOZAVR";
    public const string ENOT = "ENOT";
    public const string EZZ = "EZZ";
    public const string ZHUK = "ZHUK";
    public const string ZAYAC = "ZAYAC";
    public const string INDYK = "INDYK";
    public const string IGUANA = "IGUANA";
    public const string YOG = "YOG";
    public const string KOSHKA = "KOSHKA";
    public const string LYAGUSHKA = "LYAGUSHKA";
    public const string MASHINKA = "MASHINKA";
    public const string NOSOROG = "NOSOROG";
    public const string OVECHKA = "OVECHKA";
    public const string PAROVOZ = "PAROVOZ";
    public const string RAKETA = "RAKETA";
    public const string SVINKA = "SVINKA";
    public const string TUCHKA = "TUCHKA";
    public const string ULITKA = "ULITKA";
    public const string FILIN = "FILIN";
    public const string HOMYAK = "HOMYAK";
    public const string CVETOK = "CVETOK";
    public const string CHEREPAHA = "CHEREPAHA";
    public const string SHMEL = "SHMEL";
    public const string SHCHENOK = "SHCHENOK";
    public const string PODJOMNIY_KRAN = "PODJOMNIY_KRAN";
    public const string MYSHKA = "MYSHKA";
    public const string LOSS = "LOSS";
    public const string EXCAVATOR = "EXCAVATOR";
    public const string YULA = "YULA";
    public const string YAHTA = "YAHTA";
    public const string AIRPLANE = "AIRPLANE";
    public const string CATERPILLAR = "CATERPILLAR";
    public const string COW = "COW";
    public const string GIRAFFE = "GIRAFFE";
    public const string HEN = "HEN";
    public const string INDEEC = "INDEEC";
    public const string JELLYFISH= "JELLYFISH";
    public const string KITTEN = "KITTEN";
    public const string LADYBUG = "LADYBUG";
    public const string NEST = "NEST";
    public const string QUEEN_BEE = "QUEENBEE";
    public const string UFO = "UFO";
    public const string VAN = "VAN";
    public const string WHALE = "WHALE";
    public const string XRAYFISH = "XRAYFISH";
    public const string ZEBRA = "ZEBRA";
    public const string APPLE = "APPLE";
    public const string BIRD = "BIRD";
    public const string BULL = "BULL";
    public const string CLOWN = "CLOWN";
    public const string ELEPHANT = "ELEPHANT";
    public const string FAN = "FAN";
    public const string JAGUAR = "JAGUAR";
    public const string OSTRICH = "OSTRICH";
    public const string PARROT = "PARROT";
    public const string SUN = "SUN";
    public const string XYLOPHONE = "XYLOPHONE";
    public const string BEAR = "BEAR";
    public const string CHEESE = "CHEESE";
    public const string DOLPHIN = "DOLPHIN";
    public const string DONKEY = "DONKEY";
    public const string DRAGONFLY = "DRAGONFLY";
    public const string DUCK = "DUCK";
    public const string FOOTBALL = "FOOTBALL";
    public const string FOX = "FOX";
    public const string HAMBURGER = "HAMBURGER";
    public const string IRON = "IRON";
    public const string KOALA = "KOALA";
    public const string LION = "LION";
    public const string LOBSTER = "LOBSTER";
    public const string MOON = "MOON";
    public const string GRIB = "GRIB";
    public const string NINEPINS = "NINEPINS";
    public const string PICTURE = "PICTURE";
    public const string STRAWBERRY = "STRAWBERRY";
    public const string UMBRELLA = "UMBRELLA";
    public const string UNICORN = "UNICORN";
    public const string WATER_LILY = "WATER_LILY";
    public const string WINDSURF = "WINDSURF";
    public const string CHICKEN = "CHICKEN";
    public const string WAGON =  "WAGON";



    #region animatorObjects
    /// <summary>
    /// The fade events come in Up/Down pairs; levelTypeEvent is the only value that ends in
    /// "Event".
    /// </summary>
    public const string blackFadeUpEvent = "BlackFadeUp";
    public const string blackFadeDownEvent = "BlackFadeDown";
    public const string tileFadeUpEvent = "TileFadeUp";
    public const string tileFadeDownEvent = "TileFadeDown";
    public const string levelTypeEvent = "LevelTypeEvent";
    #endregion
}
