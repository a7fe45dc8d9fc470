using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Stores.IAP;
using UnityEngine;

/// <summary>
/// Letters and characters of the current language, from Resources/Data/Alphabets. Letters are keyed
/// by a code of their shape (shared between alphabets) and counted from 1; characters by a global
/// index counted from 1.
/// </summary>
public class Alphabets
{
    private const string dataPath = "Data/Alphabets";

    private class CharacterData
    {
        public string name;
        public List<string> spelling;
        public List<string> syllables;
        public List<string> transcription;
    }

    private class LetterData
    {
        public string key;
        public string color;
        public List<CharacterData> characters;
    }

    private class LanguageData
    {
        public List<LetterData> letters;
    }

    private class ColorData
    {
        public float[] rgb;
        public string bad;
    }

    private class Data
    {
        public List<string> characters;
        public Dictionary<string, ColorData> colors;
        public Dictionary<string, LanguageData> languages;
    }

    private static Alphabets _instance;
    private readonly Data _data;

    /// <summary>
    /// Character names by index.
    /// </summary>
    public readonly Dictionary<int, string> Perses = new Dictionary<int, string>();

    /// <summary>
    /// Colour names by letter key.
    /// </summary>
    public readonly Dictionary<string, string> LetterColor = new Dictionary<string, string>();

    /// <summary>
    /// Box colour indices, joined by '_', that a letter of that colour must not stand on.
    /// </summary>
    public readonly Dictionary<string, string> BadColors = new Dictionary<string, string>();

    /// <summary>
    /// Colour values by colour name.
    /// </summary>
    public readonly Dictionary<string, Color> ColorValues = new Dictionary<string, Color>();

    public static Alphabets instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Alphabets();
            }
            return _instance;
        }
    }

    private Alphabets()
    {
        _data = JsonConvert.DeserializeObject<Data>(Resources.Load<TextAsset>(dataPath).text);
        for (int i = 0; i < _data.characters.Count; i++)
        {
            Perses.Add(i + 1, _data.characters[i]);
        }
        foreach (KeyValuePair<string, ColorData> c in _data.colors)
        {
            BadColors.Add(c.Key, c.Value.bad);
            ColorValues.Add(c.Key, new Color(c.Value.rgb[0], c.Value.rgb[1], c.Value.rgb[2]));
        }
        foreach (LanguageData lang in _data.languages.Values)
        {
            foreach (LetterData letter in lang.letters)
            {
                LetterColor[letter.key] = letter.color;
            }
        }
    }

    private LanguageData Language
    {
        get { return _data.languages[AppState.instance.currentLangStr]; }
    }

    private List<LetterData> Letters
    {
        get { return Language.letters; }
    }

    private IEnumerable<CharacterData> Characters
    {
        get { return Letters.SelectMany(l => l.characters); }
    }

    private CharacterData CharacterById(int index)
    {
        string name = Perses[index];
        return Characters.First(c => c.name == name);
    }

    public int AlphabetLength
    {
        get { return Letters.Count; }
    }

    /// <summary>
    /// Key of the letter at the 1-based index.
    /// </summary>
    public string GetLetterBuyKey(int index)
    {
        return Letters[index - 1].key;
    }

    /// <summary>
    /// 1-based index of the letter, or -1 when it is no letter of the current language.
    /// </summary>
    public int GetIndexByLetter(string letter)
    {
        int index = Letters.FindIndex(l => l.key == letter);
        return index < 0 ? -1 : index + 1;
    }

    /// <summary>
    /// Indices of the characters of the letter at the 1-based index.
    /// </summary>
    public List<int> GetCharacterListByLetterIndex(int index)
    {
        return Letters[index - 1].characters.Select(c => ConvertCharacterNameToIndex(c.name)).ToList();
    }

    public int ConvertCharacterNameToIndex(string name)
    {
        return Perses.First(p => p.Value == name).Key;
    }

    public string ConvertIndexToCharacterName(int index)
    {
        return Perses[index];
    }

    /// <summary>
    /// The current language's characters by index.
    /// </summary>
    public SortedDictionary<int, string> GetCharactersByCurrentLanguage()
    {
        SortedDictionary<int, string> result = new SortedDictionary<int, string>();
        foreach (CharacterData c in Characters)
        {
            result[ConvertCharacterNameToIndex(c.name)] = c.name;
        }
        return result;
    }

    /// <summary>
    /// The name the character's prefab has, whatever the case the given name is in.
    /// </summary>
    public string GetRightNameOfCharacter(string name)
    {
        string trimmed = name.Replace(StringConstants.clonePrefix, string.Empty).Trim();
        string right = Perses.Values.FirstOrDefault(p => string.Equals(p, trimmed, System.StringComparison.OrdinalIgnoreCase));
        return right ?? trimmed;
    }

    /// <summary>
    /// The character's word, a letter key a box; " " stands for a space and "-" for a hyphen.
    /// </summary>
    public List<string> GetSpellingPatternByLetterIndex(int characterIndex)
    {
        return CharacterById(characterIndex).spelling;
    }

    /// <summary>
    /// The character's word, a syllable a box, its letter keys joined by '/'.
    /// </summary>
    public List<string> GetSyllablesSpellingPatternByLetterIndex(int characterIndex)
    {
        return CharacterById(characterIndex).syllables;
    }

    /// <summary>
    /// The sound names of the character's syllables.
    /// </summary>
    public List<string> GetTranscriptionPatternByLetterIndex(int characterIndex)
    {
        return CharacterById(characterIndex).transcription;
    }

    public List<string> DivideWordToLetters(string word, char separator)
    {
        return word.Split(new[] { separator }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    public string GetLetterColor(string letter)
    {
        return LetterColor[letter];
    }

    /// <summary>
    /// Set when the child chose to learn letters one by one rather than by syllables.
    /// </summary>
    public bool IsOneCharMode
    {
        get { return PlayerPrefs.GetInt(StringConstants.isOneCharMode, 0) == 1; }
    }

    /// <summary>
    /// Set once the full content was bought.
    /// </summary>
    public bool IsFullContent
    {
        get { return IAPProducts.IsUnlocked(IAPProducts.fullContent); }
    }

    /// <summary>
    /// 1-based index of the last letter that is free without the full content: the count of free
    /// letters of the current language.
    /// </summary>
    public int LastFreeLetterIndex()
    {
        ContainerForFreeContent counts = ContainerForFreeContent.LoadFromFile() ?? new ContainerForFreeContent();
        System.Reflection.FieldInfo count = typeof(ContainerForFreeContent).GetField(AppState.instance.currentLangStr);
        CheckIgnoreWidget.countOfFreeContent = count == null ? 0 : (int)count.GetValue(counts);
        return CheckIgnoreWidget.countOfFreeContent;
    }

    /// <summary>
    /// 1-based index of the letter the child plays now, the one saved for the current language.
    /// </summary>
    public int CurrentPlayableLetterIndex
    {
        get
        {
            string letter = PlayerPrefs.GetString("CurrentLetter_" + AppState.instance.currentLangStr, string.Empty);
            return Mathf.Max(GetIndexByLetter(letter), 1);
        }
    }

    /// <summary>
    /// A tap on locked content: true when the content is bought; otherwise the get-full-version
    /// view is asked for and false is returned.
    /// </summary>
    public bool LockClick()
    {
        if (IsFullContent)
        {
            return true;
        }
        Messenger.Broadcast<GameObject, GameObject>("mg_gfvCreateUIView", GameObject.Find(StringConstants.interfaceName), null);
        return false;
    }
}
