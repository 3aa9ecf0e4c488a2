/*
 * In Awake, moves LeftBand and RightBand outward by the camera's visible half-width plus 0.5, and
 * moves KeyHelper right by that half-width minus 1.5.
 */
using UnityEngine;

public class InitializeMovePlayerBorderScript : MonoBehaviour {

    private float camHalfHeight;
    private float camHalfWidth;

    void Awake()
    {
        camHalfHeight = Camera.main.orthographicSize;
        // Half-width equals aspect × orthographicSize; for example, size 5 at 16:9 gives about
        // 8.89.
        camHalfWidth = Camera.main.aspect * camHalfHeight;

        GameObject LeftBand = GameObject.Find("LeftBand");
        LeftBand.transform.Translate(new Vector3(-camHalfWidth - 0.5f, 0.0f));

        GameObject RightBand = GameObject.Find("RightBand");
        RightBand.transform.Translate(new Vector3(camHalfWidth + 0.5f, 0.0f));

        GameObject KeyHelper = GameObject.Find("KeyHelper");
        KeyHelper.transform.Translate(new Vector3(camHalfWidth - 1.5f, 0.0f));
    }
}
