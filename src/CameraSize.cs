/*
 * Sets the main camera's orthographic size once, from the screen aspect ratio, and wider screens
 * get a smaller size; e.g. 16:10 (1.6) gives 5.5 and 4:3 (about 1.33) falls through to 6.8.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour
{
	private void Start()
	{
        if (Camera.main.aspect >= 1.7f)
            Camera.main.orthographicSize = 5f;
        else if (Camera.main.aspect >= 16f / 10f)
            Camera.main.orthographicSize = 5.5f;
        else if (Camera.main.aspect >= 3f/2f)
            Camera.main.orthographicSize = 6f;
        else
        {
            Camera.main.orthographicSize = 6.8f;
        }
    }


	private void Update()
	{
		
	}
}
