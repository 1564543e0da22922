/*
 * Holds state that outlives scene loads: the level prefabs, their first images for the home
 * screen, and the chosen level number. It also keeps the music on/off setting under "music" in
 * PlayerPrefs and applies it through the global AudioListener volume.
 */
using System.Collections.Generic;
using UnityEngine;

public class Globals : MonoBehaviour
{
    public List<GameObject> levelsPrefab;

    public List<Sprite> images01;

    public int levelNumber;
    // Use this for initialization

    private int musicOnOff;

    void Start()
    {
        musicOnOff = PlayerPrefs.GetInt("music", 1);

        if (musicOnOff == 1)
        {
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.volume = 0;
        }

        // Fills images01 in prefab order, so images01[i] belongs to level i + 1.
        for (int i = 0; i < levelsPrefab.Count; i++)
        {
            images01.Add(levelsPrefab[i].GetComponent<Level>().image01);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Awake()
    {
        DontDestroyOnLoad(this);

        // When a scene brings a second Globals, the new one finds two and destroys itself in its
        // own Awake, so the one carried over stays.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }

    public void VolumeOnOff()
    {
        //If 1 = TRUE, meaning Music is ON.
        //If 0 = FALSE, Music is OFF
        if (musicOnOff == 1)
        {
            AudioListener.volume = 0;
            musicOnOff = 0;
            PlayerPrefs.SetInt("music", musicOnOff);
        }
        else if (musicOnOff == 0)
        {
            AudioListener.volume = 1;
            musicOnOff = 1;
            PlayerPrefs.SetInt("music", musicOnOff);
        }
    }

    public void RateTheGame()
    {
        Application.OpenURL("market://details?id=photohunt.find.differences");

        PlayerPrefs.SetInt("hasRated", 1);
    }
}
