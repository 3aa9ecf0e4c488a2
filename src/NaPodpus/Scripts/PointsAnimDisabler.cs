/*
 * Hides a points label 1.5 seconds after StartShow: the flag makes the next Update, while active,
 * start the delay coroutine, and the coroutine then deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class PointsAnimDisabler : MonoBehaviour {
    bool show;
    float disableTime=1.05f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (show)
        {
            StartCoroutine(DisableAfterShow());
            show = false;
        }
	}

    IEnumerator DisableAfterShow()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
        show = false;
    }

    public void StartShow()
    {
        show = true;
        disableTime += Time.time;
    }
}
