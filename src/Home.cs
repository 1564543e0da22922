/*
 * Drives the home scene: it builds one button per level image held by Globals, marks passed levels
 * from PlayerPrefs and preselects the level after the highest passed one. A first click on a
 * button selects it and shows its image, and a second click on the same button loads that level in
 * the game scene. It also toggles music, fades in the other-games and rate panels, and switches
 * language by loading a localized file and reloading this scene. Once every level is passed, the
 * rate panel opens a single time, guarded by the hasRated2 flag.
 */
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Home : MonoBehaviour
{
    private Globals globals;

    public GameObject imageOfCurrentLevel;
    public List<GameObject> levelsList = new List<GameObject>();

    /// <summary>
    /// One-based level number; list and image indices use currentLevel - 1.
    /// </summary>
    public int currentLevel = 1;

    private GameObject selectedLevelButton;

    public GameObject content;

    public GameObject levelPrefab;

    public GameObject panel;

    public Sprite musicOn;

    public Sprite musicOff;

    public GameObject musicButton;

    public GameObject gamePanel;

    public GameObject ratePanel;

    public GameObject panelDebug;

    private int passedCounter;

    private int hasRated2;

    // Use this for initialization
    void Start()
    {
        globals = FindObjectOfType<Globals>();

        for (int i = 0; i < globals.images01.Count; i++)
        {
            GameObject level = Instantiate(levelPrefab, content.transform);
            // Scale 1 is the unselected size; the selected button is drawn at 1.2.
            level.transform.localScale = new Vector3(1, 1, 1);
            levelsList.Add(level);

            // Every button shares one listener; ClikLevel tells them apart by the EventSystem's
            // selected object.
            level.GetComponent<Button>().onClick.AddListener(ClikLevel);
        }

        gamePanel.SetActive(false);

        ratePanel.SetActive(false);

        panel.SetActive(true);
        panel.GetComponent<Animation>().Play();

        passedCounter = 0;

        hasRated2 = PlayerPrefs.GetInt("hasRated2", 0);


        // Must run after the buttons exist and before ChangeImage, which reads the currentLevel
        // set here.
        getCurrentLevel();

        ChangeImage();

        panelDebug.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GoToPlay()
    {
        globals.levelNumber = currentLevel;
        SceneManager.LoadScene(1);
    }

    public void getCurrentLevel()
    {
        for (int i = 0; i < levelsList.Count; i++)
        {
            levelsList[i].GetComponentInChildren<Text>().text = (i + 1).ToString();

            // A level counts as passed when its number key holds 1, written by CheckPressed on a
            // win.
            int passed = PlayerPrefs.GetInt((i + 1).ToString(), 0);

            if (passed == 1)
            {
                GameObject passedImage = levelsList[i].GetComponentInChildren<TextMesh>().gameObject;
                passedImage.GetComponent<Image>().enabled = true;

                levelsList[i].GetComponentInChildren<Text>().enabled = false;

                // currentLevel becomes the level after the highest passed one, but stays on the
                // last level once that is passed; e.g. with 10 levels and levels 1, 2 and 5 passed
                // it is 6, and with none passed it stays 1.
                if (i < levelsList.Count - 1)
                {
                    currentLevel = i + 2;
                }
                passedCounter++;
            }
            else
            {
                GameObject passedImage = levelsList[i].GetComponentInChildren<TextMesh>().gameObject;
                passedImage.GetComponent<Image>().enabled = false;

                levelsList[i].GetComponentInChildren<Text>().enabled = true;
            }
        }

        selectedLevelButton = levelsList[currentLevel - 1];

        selectedLevelButton.transform.localScale = new Vector3(1.2f, 1.2f, 1);

        // passedCounter is zeroed in Start before this runs. hasRated2 is saved before the panel
        // opens, so a fully completed game shows it only once.
        if (passedCounter >= levelsList.Count)
        {
            Debug.Log("Game completed");

            if (hasRated2 == 0)
            {
                PlayerPrefs.SetInt("hasRated2", 1);
                OpenRatePanel();
            }
        }
        
    }

    public void ClikLevel()
    {
        foreach (GameObject level in levelsList)
        {
            level.transform.localScale = new Vector3(1, 1, 1);
        }

        // Clicking a different button selects it, and clicking the already selected button starts
        // that level.
        if (selectedLevelButton != EventSystem.current.currentSelectedGameObject)
        {
            selectedLevelButton = EventSystem.current.currentSelectedGameObject;
            selectedLevelButton.transform.localScale = new Vector3(1.2f, 1.2f, 1);

            currentLevel = levelsList.IndexOf(selectedLevelButton) + 1;

            ChangeImage();
        } else
        {
            GoToPlay();
        }
    }

    public void ChangeImage()
    {
        imageOfCurrentLevel.GetComponent<Image>().sprite = globals.images01[currentLevel - 1];
    }

    public void changeVolume()
    {
        int musicOnOff = PlayerPrefs.GetInt("music", 1);

        if (musicOnOff == 1)
        {
            // The icon shows the state after the toggle: a saved 1 (on) is about to become off, so
            // musicOff is shown.
            musicButton.GetComponent<Image>().sprite = musicOff;
        }
        else if (musicOnOff == 0)
        {
            musicButton.GetComponent<Image>().sprite = musicOn;
        }
        globals.VolumeOnOff();
    }

    public void OpenGamesPanel()
    {
        ratePanel.SetActive(false);

        panel.GetComponent<Animation>().Play("Panel_fade_in");

        StartCoroutine("ActivateOtherGames");
    }

    public void Return()
    {
        gamePanel.SetActive(false);
        panel.GetComponent<Animation>().Play();
    }

    IEnumerator ActivateOtherGames()
    {
        // Waits 1.5 s for the panel fade before showing the other-games panel; ActivateRatePanel
        // uses the same delay.
        yield return new WaitForSeconds(1.5f);
        gamePanel.SetActive(true);
    }

    public void OpenRatePanel()
    {
        panel.GetComponent<Animation>().Play("Panel_fade_in");
        StartCoroutine("ActivateRatePanel");
    }

    IEnumerator ActivateRatePanel()
    {
        yield return new WaitForSeconds(1.5f);
        ratePanel.SetActive(true);
        ratePanel.GetComponent<AudioSource>().Play();
    }

    public void RateTheGame()
    {
        globals.RateTheGame();
    }

    public void NoAdsGame()
    {
        Application.OpenURL("");
    }

    public void Game01()
    {
        Application.OpenURL("");
    }

    public void Game02()
    {
        Application.OpenURL("");
    }

    public void OpenPanelDebug()
    {
        panelDebug.SetActive(true);
    }

    public void ClosePanelDebug()
    {
        panelDebug.SetActive(false);
    }

    public void ChangeToEnglish()
    {
        // Each language method loads that language's file through the LocalizationManager on the
        // Globals object, then reloads scene 0, the home scene.
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("english.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToSpanish()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("spanish.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToGerman()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("german.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToFrench()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("french.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToItalian()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("italian.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToJapanese()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("japanese.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToRusian()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("rusian.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToChinese()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("chinese.json");
        SceneManager.LoadScene(0);
    }

    public void ChangeToVietnamese()
    {
        globals.GetComponent<LocalizationManager>().LoadLocalizedText("vietnamese.json");
        SceneManager.LoadScene(0);
    }

}
