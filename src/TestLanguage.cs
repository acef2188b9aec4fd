/*
 * Loads a Korean or English key-to-text table chosen by a dropdown and writes it into every scene
 * Text whose object name is a key. Awake gathers the Text objects first, since SetLanguage
 * iterates them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestLanguage : MonoBehaviour
{
    static Dictionary<string, string> langDic = new Dictionary<string, string>();
    [SerializeField] public Dropdown dropdwon;
    public enum Language { Korea, English };
    public static TestLanguage instance;
    public Dictionary<string,string> GetLanguageDic { get { return langDic; } }
    Text[] texts;

    void Awake()
    {
        if (instance == null)
            instance = this;
        FindAllText();

        // SetLanguage reads the dropdown, so it starts at the saved language.
        dropdwon.value = OptionData.data.language == Language.English.ToString() ? 1 : 0;
        SetLanguage(OptionData.data.language);
    }
   public void SetLanguage(string language)
    {
        // The dropdown decides, not the argument: 0 selects Korea and 1 English, each also saved
        // to OptionData; any other value keeps the passed language and leaves the saved option
        // unchanged.
        switch (dropdwon.value)
        {
            case 0:
                language = Language.Korea.ToString();
                OptionData.data.language = Language.Korea.ToString();
                break;
            case 1:
                language = Language.English.ToString();
                OptionData.data.language = Language.English.ToString();
                break;
        }
        LangueageLoadFile.LoadTextFromFile(language, ref langDic);


        foreach (Text text in texts)
        {
            if (langDic.ContainsKey(text.name))
            {
                text.text = langDic[text.name];
            }
        }
    }

    public void FindAllText()
    {
        texts = FindObjectsOfType<Text>();
    }
}
