/*
 * Drives the main menu: it pools four documents, activates one free document every two seconds,
 * alternating between the right and left screen edges, and each frame moves every active document
 * toward PrezioSprite. Buttons load scene 1 or 2, or quit, and Escape also quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuControllerScript : MonoBehaviour
{
	const float timeRespownDocument = 2.0f;

	GameControllerScript gameControler;

	float camHalfHeight;
	float camHalfWidth;
    public GameObject PrezioSprite;
    public GameObject prefabDocument;
    GameObject[] poolDocuments;
    float timeThrowDocuments;
    GameObject ExitMenu;

	
	/// <summary>
	/// Shared across spawns, so the side alternates no matter which pool slot is free.
	/// </summary>
	bool parity = false;
	float documentSpeed = 1.0f;
	// Use this for initialization

	void Awake () {      
		gameControler = GameControllerScript.Instance;
		gameControler.StateGame = StatesGameEnum.MainMenu;
		camHalfHeight = Camera.main.orthographicSize;
		camHalfWidth = Camera.main.aspect * camHalfHeight;
	}

	void Start () {
        poolDocuments = new GameObject[4];
        float positionX;
        bool lastPositionX = false;         
        
        // Initial positions alternate right, left, right, left, and each instance is renamed to
        // its index.
        for (int i = 0; i < 4; i++)
        {
            positionX = camHalfWidth;
            if (lastPositionX)
            {
                positionX = -camHalfWidth;
                lastPositionX = false;
            }
            else
            {
                lastPositionX = true ;
            }       
            poolDocuments[i] = (GameObject)Instantiate(prefabDocument, new Vector3(positionX, 0, 0), Quaternion.identity);
            poolDocuments[i].SetActive(false);
            poolDocuments[i].name = i.ToString();
        }
           
        timeThrowDocuments = timeRespownDocument;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        
        timeThrowDocuments -= Time.deltaTime;
        // If all four documents are active, the timer still resets and that cycle spawns nothing.
        if (timeThrowDocuments < 0)
        {       
            foreach (GameObject dokument in poolDocuments)
            {
                float positionX = camHalfWidth;
                if (!dokument.activeSelf)
                {
                    if (parity)
                    {
                        positionX = -camHalfWidth;
                        parity = false;
                    }
                    else
                    {
                        parity = true;
                    }
                    dokument.transform.position = new Vector3(positionX, 0, 0);
                    dokument.SetActive(true);
                    break;
                }
            }        
            timeThrowDocuments = timeRespownDocument;
        }
	    
        
        foreach (GameObject dokument in poolDocuments)
        {
            if (dokument.activeSelf)
            {
                // Each second covers a fixed fraction of the remaining offset, so documents slow
                // as they near the sprite; at documentSpeed 1 and 60 fps, each frame moves about
                // 1/60 of the remaining distance. This method never deactivates them.
                var step = (PrezioSprite.transform.position - dokument.transform.position) * Time.deltaTime * documentSpeed;
                dokument.transform.Translate(step.x, step.y, 0);
            }
        }        
	}

	public void Click_GamePlay(){
        SceneManager.LoadSceneAsync(1);
	}

    public void Click_InfoMenu()
    {
        SceneManager.LoadSceneAsync(2);
    }

	public void Click_Exit(){
        Application.Quit();
	}
		
}
