/*
 * Holds one level's data: its two images and parallel lists of difference circles for the left
 * image and their copies for the right. At start it places each copy 8.7 units right of its circle
 * at z -2, hides both, and adds one false hasBeenAchieved entry per circle. CheckPressed and
 * InGame.Hint read that state.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level : MonoBehaviour
{
    public Sprite image01;
    public Sprite image02;

    public List<GameObject> circles;
    public List<GameObject> circlesCopy;
    public List<GameObject> imagesCanvas = new List<GameObject>();

    public List<Vector2> circlesPositions;
    public List<bool> hasBeenAchieved;

    // Use this for initialization
    void Start()
    {

        for (int i = 0; i < circles.Count; i++)
        {
            hasBeenAchieved.Add(false);
            // circlesCopy is indexed with the same i, so it needs at least as many entries as
            // circles.
            circlesCopy[i].transform.position = new Vector3(circles[i].transform.position.x + 8.7f, circles[i].transform.position.y, -2);
            circles[i].GetComponent<SpriteRenderer>().enabled = false;
            circlesCopy[i].GetComponent<SpriteRenderer>().enabled = false;
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddImages()
    {
        imagesCanvas.Clear();

        foreach (GameObject image in GameObject.FindGameObjectsWithTag("Canvas"))
        {
            imagesCanvas.Add(image);
        }

        imagesCanvas[0].GetComponent<SpriteRenderer>().sprite = image01;
        imagesCanvas[1].GetComponent<SpriteRenderer>().sprite = image02;
    }

    public void AddCirclesPosition()
    {
        for (int i = 0; i < circles.Count; i++)
        {
            circlesPositions[i] = circles[i].transform.position;
        }
    }

}
