/*
 * Keeps one persistent object across scenes that plays menu music and translates menu labels. Each
 * frame, Update finds the labels and dropdown of the active menu scene and takes the language
 * index from the Options dropdown. Language_Changes then writes French (0) or English (1) text
 * into them. Because the object survives scene loads, lc carries the choice from the options
 * screen into the main and multiplayer menus, and entering the Hub scene stops the music.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
    public List<string> language10 = new List<string> { "Français", "Anglais" };
    private Dropdown dp;
    private Text language_text;
    private Text options_text;
    private Text Sound_effect_text;
    private Text Music_text;
    private Text return_button_text;
    private TextMeshProUGUI Solo_Button;
    private TextMeshProUGUI Multiplayer_Button;
    private TextMeshProUGUI Options_button;
    private TextMeshProUGUI quit_button;
    private Scene scene;
    /// <summary>
    /// Chosen language index, 0 for French or 1 for English. It is read from the dropdown only in
    /// Menu-Option, but applied every frame in every scene.
    /// </summary>
    public int lc;
    static public Language instance
    {
        get; private set;
    }

    private int stock;

    private Text nickname;
    private Text roomname;
    private Text return_button_text_2;

    public AudioSource audio;
    public bool Isplaying = false;
    
    /// <summary>
    /// The first instance becomes the singleton and later copies are destroyed. Music is checked
    /// through instance, so a track already playing is not restarted.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the audio check below still runs
            // for a duplicate. It acts on the kept instance's source.
            Destroy(gameObject);
        }
        if(instance.audio.isPlaying == false)
        {
            instance.audio.Play();
            Isplaying = true;
        }
        

    }

    void Start()
    {
        LanguageList();
    }

    void LanguageList()
    {
        // Base list in French. In Menu-Option, Language_Changes replaces it in the same frame with
        // names in the chosen language.
        List<string> c = new List<string>() { "Fran\u00e7ais", "Anglais" };
        if (dp != null)
        {
            dp.ClearOptions();
            dp.AddOptions(c);
        }
        
    }

    /// <summary>
    /// An index other than 0 or 1 changes nothing. Each block only touches the references for the
    /// active scene, which Update found just before this call.
    /// </summary>
    public void Language_Changes(int index)
    {
        //0- Francais
        //1- Anglais
        if (index == 0)
        {
            if (scene.name == "Menu-Option")
            {
                language10[0] = "Français";
                language10[1] = "Anglais";
                language_text.text = "Langues";
                Sound_effect_text.text = "Effet Sonore";
                options_text.text = "Options";
                Music_text.text = "Musique";
                return_button_text.text = "Retour menu";
                dp.ClearOptions();
                dp.AddOptions(language10);
                // Restores the selection after the options are rebuilt, without firing the
                // dropdown's change event.
                dp.SetValueWithoutNotify(index);
            }
            if(scene.name == "Menu")
            {
                Solo_Button.text = "Solo";
                Multiplayer_Button.text = "Multijoueurs";
                Options_button.text= "Options";
                quit_button.text = "Quitter";
            }
            if(scene.name == "Menu-Multiplayer")
            {
                nickname.text = "Nom du joueur";
                roomname.text = "Nom de la salle"; 
                return_button_text_2.text = "Retour au Menu";
            }
        }
        else if (index == 1)
        {
            if (scene.name == "Menu-Option")
            {
                language10[0] = "French";
                language10[1] = "English";
                language_text.text = "Languages";
                Sound_effect_text.text = "Sound Effect";
                options_text.text = "Options";
                Music_text.text = "Music";
                return_button_text.text = "Return to menu";
                dp.ClearOptions();
                dp.AddOptions(language10);
                dp.SetValueWithoutNotify(index);
            }
            if (scene.name == "Menu")
            {
                Solo_Button.text = "Solo";
                Multiplayer_Button.text = "Multiplayer";
                Options_button.text = "Options";
                quit_button.text = "Quit";
            }
            if (scene.name == "Menu-Multiplayer")
            {
                nickname.text = "Player Name";
                roomname.text = "Room Name";
                return_button_text_2.text = "Return to Menu";
            }
        }
    }
    void Update()
    {
        // Looks up objects by name every frame, so renaming any of these scene objects makes the
        // lookup fail.
        scene = SceneManager.GetActiveScene();
        Debug.Log(scene.name);
        if (scene.name == ("Menu-Option"))
        {

            dp = GameObject.Find("Language").GetComponent<Dropdown>();
            // Read before LanguageList clears the options, so the player's choice is kept and then
            // reapplied by Language_Changes.
            lc= dp.value;
            LanguageList();
            language_text = GameObject.Find("Language texxt").GetComponent<Text>();
            Sound_effect_text = GameObject.Find("SoundEffect").GetComponent<Text>();
            options_text = GameObject.Find("Option").GetComponent<Text>();
            Music_text = GameObject.Find("Music").GetComponent<Text>();
            return_button_text = GameObject.Find("Button").GetComponentInChildren<Text>();
            
        }
        else if (scene.name == ("Menu"))
        {
            Solo_Button = GameObject.Find("Button_solo").GetComponentInChildren<TextMeshProUGUI>();
            Multiplayer_Button = GameObject.Find("Button_multi").GetComponentInChildren<TextMeshProUGUI>();
            Options_button = GameObject.Find("Button_option").GetComponentInChildren<TextMeshProUGUI>();
            quit_button = GameObject.Find("Button_quit").GetComponentInChildren<TextMeshProUGUI>();
        }
        else if (scene.name == ("Menu-Multiplayer"))
        {
            nickname = GameObject.Find("Nickname").GetComponent<Text>();
            roomname = GameObject.Find("RoomName").GetComponent<Text>();
            return_button_text_2 = GameObject.Find("Retour Menu").GetComponentInChildren<Text>();
        }
        // Music stops once the Hub scene is active.
        if (scene.name == "Hub")
        {
            audio.Stop();
        }

        Language_Changes(lc);
    }
}
