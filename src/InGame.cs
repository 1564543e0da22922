/*
 * Sets up the game scene: it spawns the chosen level's prefab, shows its two images, and decides
 * whether this visit shows the rate panel or a banner plus an alternating full-screen ad. The rate
 * panel moves through numbered phases that ratePanelLogic plays with fade transitions, and
 * boolRateFase blocks taps in CheckPressed while it is up. It also offers going home, to the next
 * level, retrying, and a hint that marks the first difference not yet found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InGame : MonoBehaviour
{

    private Globals globals;
    private Level level;

    public GameObject image01;
    public GameObject image02;

    public GameObject panel;

    public GameObject lostGO;

    public GameObject ratePanel;
    public GameObject fase1Rate;
    public GameObject fase2Rate;
    public GameObject fase3Rate;

    public GameObject panelTransition;

    private int RateFase;
    public bool boolRateFase;

    private GameObject circleNotPassed;

    public GameObject hintParticle;

    public int rateCounter;

    private int hasRated;

    private bool ratePanelActive;

    private int adCounter;

    private int alternate;


    // Use this for initialization
    void Start()
    {
        globals = FindObjectOfType<Globals>();
        // The level prefab is only spawned further down, so this can come back empty; Update
        // retries the lookup every frame while it is missing.
        level = FindObjectOfType<Level>();

        if (globals)
        {
            GameObject levelPref;
            // levelNumber is one-based, hence the - 1.
            levelPref = Instantiate(globals.levelsPrefab[(globals.levelNumber - 1)]);

            image01.GetComponent<SpriteRenderer>().sprite = levelPref.GetComponent<Level>().image01;
            image02.GetComponent<SpriteRenderer>().sprite = levelPref.GetComponent<Level>().image02;
        }

        lostGO.SetActive(false);

        panel.SetActive(true);
        panel.GetComponent<Animation>().Play();

        ratePanel.SetActive(false);

        // "rate" counts game-scene visits and starts from 9 when unsaved. The first visit saves
        // 10, so the panel first appears on the sixth visit (15), then on every 15th visit after
        // the reset, until hasRated is set.
        rateCounter = PlayerPrefs.GetInt("rate", 9);
        hasRated = PlayerPrefs.GetInt("hasRated", 0);

        rateCounter = rateCounter + 1;
        PlayerPrefs.SetInt("rate", rateCounter);

        // When the rate panel shows, both the banner and the full-screen ad below are skipped for
        // this visit.
        if (rateCounter >= 15 && hasRated == 0)
        {
            rateCounter = 0;
            PlayerPrefs.SetInt("rate", 0);
            RatePanelActivate();

            ratePanelActive = true;
        } else
        {
            if (globals)
            {
                globals.GetComponent<AdsManager>().StartBanner();
            }

            ratePanelActive = false;
        }

        adCounter = PlayerPrefs.GetInt("ad", 0);
        alternate = PlayerPrefs.GetInt("alternateAd", 0);

        adCounter = adCounter + 1;
        PlayerPrefs.SetInt("ad", adCounter);

        // adCounter is at least 1 right after the increment, so every visit without the rate panel
        // shows a full-screen ad. The ad alternates between the two Android activity calls through
        // the saved alternateAd flag.
        if (adCounter >= 1 && ratePanelActive == false)
        {
            if (alternate == 0)
            {   
                AndroidJavaObject jc = new AndroidJavaObject("com/unity3d/player/UnityPlayerActivity");
                jc.CallStatic("showInterstitialStatic");
                PlayerPrefs.SetInt("alternateAd", 1);
            } else
            {   
                AndroidJavaObject jc = new AndroidJavaObject("com/unity3d/player/UnityPlayerActivity");
                jc.CallStatic("ShowVideoRewardAdMobStatic");
                PlayerPrefs.SetInt("alternateAd", 0);
            }

            adCounter = 0;
            PlayerPrefs.SetInt("ad", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (level == false)
        {
            level = FindObjectOfType<Level>();
        }
    }

    public void GoToHome()
    {
        globals.GetComponent<AdsManager>().HideBanner();
        SceneManager.LoadScene(0);
    }

    public void nextLevel()
    {
        if (globals)
        {
            globals.levelNumber++;
            SceneManager.LoadScene(1);
        }
    }

    public void Retry()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Phase 1 shows the first rate screen; the buttons below set phase 2 (enjoying), 3 (rate) or 4
    /// (close) and run ratePanelLogic again.
    /// </summary>
    public void RatePanelActivate()
    {
        boolRateFase = true; //To disable clicking on the image when ratePanel is active
        RateFase = 1;
        panelTransition.SetActive(true);
        ratePanel.SetActive(true);
        fase1Rate.SetActive(true);
        fase2Rate.SetActive(false);
        fase3Rate.SetActive(false);
        StartCoroutine("ratePanelLogic");
    }

    /// <summary>
    /// Phases 2 and 3 fade panelTransition in, switch the active phase screen after 1 s, and play
    /// the transition's default animation to reveal it. Phase 4 hides all screens and deactivates
    /// the rate panel after its own animation has played for 1 s.
    /// </summary>
    IEnumerator ratePanelLogic()
    {
        if (RateFase == 1)
        {
            yield return new WaitForSeconds(1.0f);
            panelTransition.GetComponent<Animation>().Play();
        } else if (RateFase == 2)
        {
            panelTransition.GetComponent<Animation>().Play("Panel_fade_in");

            yield return new WaitForSeconds(1f);
            fase1Rate.SetActive(false);
            fase2Rate.SetActive(true);
            fase3Rate.SetActive(false);

            panelTransition.GetComponent<Animation>().Play();
        } else if (RateFase == 3)
        {
            panelTransition.GetComponent<Animation>().Play("Panel_fade_in");

            yield return new WaitForSeconds(1f);
            fase1Rate.SetActive(false);
            fase2Rate.SetActive(false);
            fase3Rate.SetActive(true);

            panelTransition.GetComponent<Animation>().Play();
        } else if (RateFase == 4)
        {
            ratePanel.GetComponent<Animation>().Play();
            fase1Rate.SetActive(false);
            fase2Rate.SetActive(false);
            fase3Rate.SetActive(false);

            yield return new WaitForSeconds(1f);
            ratePanel.SetActive(false);

        }
    }

    public void RateYesEnjoying()
    {
        RateFase = 2;
        StartCoroutine("ratePanelLogic");
    }

    public void RateNo()
    {
        // Clears the tap block set in RatePanelActivate before closing the panel.
        boolRateFase = false;
        RateFase = 4;
        StartCoroutine("ratePanelLogic");
    }

    public void RateTheGame()
    {
        RateFase = 3;
        StartCoroutine("ratePanelLogic");
        // Opening the store also saves hasRated, which stops the panel from appearing on later
        // visits.
        globals.RateTheGame();
    }

    public void Hint()
    {
        // Picks the first circle, in list order, that is not yet found.
        circleNotPassed = null;

        for (int i = 0; i < level.hasBeenAchieved.Count; i++)
        {
            if (level.hasBeenAchieved[i] == false)
            {
                circleNotPassed = level.circles[i];
                break;
            }
        }

        if (circleNotPassed)
        {
            // A finished hint particle is destroyed, and a new one is spawned only when none is
            // still playing, so repeated hints don't stack on the same circle.
            if (circleNotPassed.GetComponentInChildren<ParticleSystem>() && circleNotPassed.GetComponentInChildren<ParticleSystem>().IsAlive()== false )
            {
                Destroy(circleNotPassed.GetComponentInChildren<ParticleSystem>().gameObject);
            }

            if (circleNotPassed.GetComponentInChildren<ParticleSystem>() == null || circleNotPassed.GetComponentInChildren<ParticleSystem>().IsAlive() == false)
            {
                Instantiate(hintParticle, circleNotPassed.transform);
            }
            
        }
    }
}
