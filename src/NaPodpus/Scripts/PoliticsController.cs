/*
 * Makes an active politician drop documents. When its random fire time passes, it takes the first
 * inactive pooled document from GamePlayControler and places it at the politician. It copies the
 * politician's Points and side into it, activates it and pushes it down with an impulse. Entering
 * either politics border deactivates the politician.
 */
using UnityEngine;
using System;

public class PoliticsController : MonoBehaviour {
    
    GamePlayControler gpController;
    float documentSpeed;
    int countTrigger;
    public int Points;
    public bool IsGoodPolitics;
    float nextFire = 1.0f;
    float fireMinTime = 1.0f;
    float fireMaxTime = 3.0f;

    void Awake()
    {
        GameObject gameControler = GameObject.Find("GameController");
        gpController = gameControler.GetComponent<GamePlayControler>();
        documentSpeed = gpController.DocumentSpeed;
    }
    
	void Start () {
        // The first drop comes 1–3 seconds after Start; Start runs once per object, so a respawned
        // politician keeps its existing schedule.
        nextFire = Time.time + UnityEngine.Random.Range(fireMinTime, fireMaxTime);
	}
	
	// Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        { 
            foreach (GameObject document in gpController.poolDocuments)
            {                
                // nextFire renews only when a free document exists, so with a full pool the next
                // drop happens as soon as one frees up; break limits each frame to one drop.
                if (!document.activeSelf & Time.time > nextFire)
                {
                    nextFire = Time.time + UnityEngine.Random.Range(fireMinTime, fireMaxTime);
                    document.transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                    var ScriptDocComponent = document.GetComponentInChildren<DocumentsController>(true);

                    ScriptDocComponent.Points = Points;
                    ScriptDocComponent.IsGoodPolitics = IsGoodPolitics;
                    document.SetActive(true); 
                    Rigidbody2D rb = document.GetComponent<Rigidbody2D>();
                    rb.AddForce(new Vector2(0, -documentSpeed),ForceMode2D.Impulse);
                    // countTrigger runs 0 to 5, so with DocumentSpeed 3, drops 1–6 use 3 and drop
                    // 7 uses 3.2.
                    if (countTrigger == 5)
                    {
                        documentSpeed += 0.2f;
                        countTrigger = 0;
                    }
                    else
                    {
                        countTrigger++;
                    }
                    
                    break;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "LeftPoliticsBorder" || other.name == "RightPoliticsBorder")
        {
            gameObject.SetActive(false);
        }
    }
}
