/*
 * Handles taps during a level: a ray at the tapped point hits either a difference circle, which is
 * then marked found on both images, or the image background, which costs a life. It uses the
 * level's parallel circles, circlesCopy and hasBeenAchieved lists, lights one star per find and
 * hides one heart per miss. Five finds start the win sequence, which saves the level as passed and
 * loads the next level or the home scene. Losing all three lives shows the lost panel. InGame's
 * boolRateFase blocks taps while the rate panel is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class CheckPressed : MonoBehaviour
{
    /// <summary>
    /// Lives left; each miss decrements it and then uses it as the index of the heart to hide (2,
    /// 1, 0), so hearts needs at least three entries.
    /// </summary>
    private int lifes = 3;

    private Level level;
    private InGame ingame;
    private Globals globals;

    private int circleIndex;

    /// <summary>
    /// Differences found so far; reaching 5 wins, and counter - 1 indexes the star to light, so
    /// stars needs at least five entries.
    /// </summary>
    private int counter;

    public GameObject errorGO;

    public List<GameObject> stars;
    public List<GameObject> hearts;

    public GameObject wonAnim;

    /// <summary>
    /// Pitch for the next find's sound, rising 0.03 per find: 1.0, 1.03, 1.06, 1.09, 1.12.
    /// </summary>
    private float pitch = 1f;

    private void Start()
    {

        level = FindObjectOfType<Level>();

        ingame = FindObjectOfType<InGame>();

        globals = FindObjectOfType<Globals>();

        // Dims every star to 30% alpha, keeping its colour, until its difference is found.
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].GetComponent<SpriteRenderer>().color = new Color(stars[i].GetComponent<SpriteRenderer>().color.r, stars[i].GetComponent<SpriteRenderer>().color.g, stars[i].GetComponent<SpriteRenderer>().color.b, 0.3f);
        }

    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero-length ray from the tap's world position works as a point query for the 2D
            // collider under the finger.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            // Taps are ignored while a UI element is selected or the rate panel is up, and once the
            // level is lost or won.
            if (hit.collider != null && EventSystem.current.currentSelectedGameObject == null && !ingame.boolRateFase && lifes > 0 && counter < 5)
            {
                if (hit.transform.tag == "Circle")
                {
                    if (level)
                    {
                        GameObject circle = hit.collider.transform.gameObject;
                        // Left-image circles have negative x, and Level.Start places each copy 8.7
                        // units to its right. The tapped object's side therefore picks the list to
                        // search, and both lists share indices.
                        if (circle.transform.position.x < 0) //Is the circle in the left image? If so, we get the index
                        {
                           circleIndex = level.circles.IndexOf(circle);
                        }
                        else //If not, we get the index of the copy
                        {
                            circleIndex = level.circlesCopy.IndexOf(circle);
                        }

                        // Already-found differences are ignored, so tapping the same circle again
                        // never counts twice.
                        if (level.hasBeenAchieved[circleIndex] == false)
                        {
                            level.circlesCopy[circleIndex].GetComponent<SpriteRenderer>().enabled = true;
                            level.circles[circleIndex].GetComponent<SpriteRenderer>().enabled = true;

                            level.circlesCopy[circleIndex].GetComponent<Animation>().Play();
                            level.circles[circleIndex].GetComponent<Animation>().Play();

                            level.circles[circleIndex].GetComponent<AudioSource>().pitch = pitch;
                            level.circles[circleIndex].GetComponent<AudioSource>().Play();

                            pitch += 0.03f; //Raise the pitch of the next sound

                            level.hasBeenAchieved[circleIndex] = true;

                            counter++;

                            // Won only starts a coroutine, which runs up to its first wait, so the
                            // fifth star below still lights in this frame.
                            if (counter == 5)
                            {
                                Won();
                            }

                            stars[counter-1].GetComponent<SpriteRenderer>().color = new Color(stars[counter - 1].GetComponent<SpriteRenderer>().color.r, stars[counter - 1].GetComponent<SpriteRenderer>().color.g, stars[counter - 1].GetComponent<SpriteRenderer>().color.b, 1f);
                            stars[counter - 1].GetComponentInChildren<ParticleSystem>().Play();
                        }
                    }

                }
                else if (hit.transform.tag == "Canvas")
                {
                    if (lifes > 0)
                    {
                        // The error mark is spawned at the tap point at z -2, the same depth Level
                        // gives the circle copies.
                        Instantiate(errorGO, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, -2), Quaternion.identity);
                        lifes--;
                        hearts[lifes].GetComponent<SpriteRenderer>().enabled = false;
                        hearts[lifes].GetComponentInChildren<ParticleSystem>().Play();
                    }
                    // Checked after the decrement, so the third miss calls Lost within the same
                    // tap; later taps are then filtered out by the lifes > 0 guard above.
                    if (lifes <= 0)
                    {
                        Lost();
                    }
                }
            }
        }
    }

    public void Won()
    {
        StartCoroutine("WonLogic");
    }

    IEnumerator WonLogic()
    {
        globals.GetComponent<AdsManager>().HideBanner();

        // Saves the level as passed under its number as the PlayerPrefs key; Home.getCurrentLevel
        // reads this key back.
        PlayerPrefs.SetInt(globals.levelNumber.ToString(), 1);

        GameObject wonAnimAnim = Instantiate(wonAnim);

        // The waits of 0.6 s, 1.6 s and 1 s space out the win animation, the panel fade-in and the
        // scene change.
        yield return new WaitForSeconds(0.6f);


        wonAnimAnim.GetComponent<Animation>().Play();
        wonAnimAnim.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1.6f);

        ingame.panel.GetComponent<Animation>().Play("Panel_fade_in");

        yield return new WaitForSeconds(1f);

        // Past the last prefab, levelNumber becomes levelsPrefab.Count + 1, and the home scene (0)
        // loads instead of the game scene (1).
        globals.levelNumber++;
        if (globals.levelNumber <= globals.levelsPrefab.Count)
        {
            SceneManager.LoadScene(1);
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    public void Lost()
    {
        Debug.Log("Lost");
        // Plays this object's own AudioSource as the lose sound, and the lost screen appears one
        // second after the panel starts fading in.
        GetComponent<AudioSource>().Play();
        ingame.panel.GetComponent<Animation>().Play("Panel_fade_in");
        StartCoroutine("lostPanel");
    }

    IEnumerator lostPanel()
    {
        yield return new WaitForSeconds(1);
        ingame.lostGO.SetActive(true);
    }
}
