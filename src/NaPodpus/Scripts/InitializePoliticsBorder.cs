/*
 * In Awake, moves LeftPoliticsBorder and RightPoliticsBorder outward by the camera's half-width
 * plus 0.5 plus horizontalOffset; PoliticsController deactivates any politician that enters either
 * one.
 */
using UnityEngine;

public class InitializePoliticsBorder : MonoBehaviour {

    float camHalfHeight;
    float camHalfWidth;
    public float horizontalOffset;
    void Awake()
    {
        camHalfHeight = Camera.main.orthographicSize;
        camHalfWidth = Camera.main.aspect * camHalfHeight;

        GameObject LeftPoliticsBorder = GameObject.Find("LeftPoliticsBorder");
        LeftPoliticsBorder.transform.Translate(new Vector3(-camHalfWidth - 0.5f - horizontalOffset, 0.0f));

        GameObject RightPoliticsBorder = GameObject.Find("RightPoliticsBorder");
        RightPoliticsBorder.transform.Translate(new Vector3(camHalfWidth + 0.5f + horizontalOffset, 0.0f));
    }
}
