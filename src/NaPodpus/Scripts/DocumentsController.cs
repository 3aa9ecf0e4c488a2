/*
 * Holds the point value and side of one pooled document and reports its fate to the
 * GamePlayControler found on the GameController object. Entering the DocumentsBorder trigger shows
 * its points as lost, and colliding with Prezydent shows them as gained.
 */
using UnityEngine;

public class DocumentsController : MonoBehaviour {

    public GameObject PointTextPrefab;
    GameObject pointsText;
    public int Points;
    public bool IsGoodPolitics;

    GamePlayControler gamePlayScript;
    void Awake()
    {
        GameObject gameControler = GameObject.Find("GameController");
        gamePlayScript = gameControler.GetComponent<GamePlayControler>();      
    }
    
	// Use this for initialization
	void Start () {
        
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "DocumentsBorder")
        {
            gamePlayScript.ShowPointsMinus(transform.position, Points,IsGoodPolitics);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Collider2D other = collision.collider;
        if (other.name == "Prezydent")
        {
            gamePlayScript.ShowPointsPlus(transform.position, Points, IsGoodPolitics);
        }
    }
}
