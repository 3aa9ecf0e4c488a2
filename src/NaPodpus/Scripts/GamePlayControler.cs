/*
 * Runs a gameplay round. It pools politicians, documents and floating point labels, and spawns
 * politicians that walk in from the right edge. Each frame it turns the gap between the player's
 * and the border's ZebranePodpisy into a score shown on two sliders. Reaching plus or minus
 * MaxPoints opens a panel and pauses time; NextLevel and PreviousLevel then move between three
 * levels, resume time and zero both counters. A loss on the first level destroys the pools, shows
 * a game-over panel for four seconds and loads scene 0.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayControler : MonoBehaviour {

	GameControllerScript gameControler;
	
	float camHalfHeight;
	float camHalfWidth;

    public GameObject prefabPolitycySprite;
    /// <summary>
    /// Five politician instances that SpownWaves reuses; DestroyObjectGame destroys them and sets
    /// this array to null.
    /// </summary>
    GameObject[] poolPolitics;

    public GameObject prefabDocument;       
    /// <summary>
    /// Public because each PoliticsController scans it for an inactive document to drop.
    /// </summary>
    [HideInInspector]
    public GameObject[] poolDocuments;

    public GameObject DocumentsBorder;
    public GameObject DocumentsPointsPrefab;
    /// <summary>
    /// Twenty labels parented to the Canvas; a label counts as free while inactive, and
    /// PointsAnimDisabler deactivates it after showing.
    /// </summary>
    [HideInInspector]
    public GameObject[] DocumentsPointsPool;
    public float speedPolitics;
    int points;
    public Text PointsValue;
    public GameObject Prezydent;
    PlayerControlerScript prezydentScript;
    DocumentsBorderScript documentsBorderScript;
    KindOfPoliticians kindOfPoliticiansScript;
    public GameObject JarekPositiveSprite;
    public GameObject JarekNegativeSprite;
    /// <summary>
    /// Read once by each PoliticsController in Awake as its starting downward impulse.
    /// </summary>
    public float DocumentSpeed;
    Slider sliderPlus;
    Slider sliderMinus;
    GameObject dimingPausePanel;
    /// <summary>
    /// The score magnitude that ends a level, and also the max of both sliders; with 100, a score
    /// of -100 triggers the loss branch.
    /// </summary>
    public int MaxPoints;
    int tempAprobataPoints;
    bool aprobataPrezesa;
    
    GameLevel currentGameLevel;
    public GameObject GameOverPanel;
    public GameObject NextLevelPanel;
    public GameObject PreviousLevelPanel;
    public GameObject WinPanel;

    public Text LeftRP;
    public Text RightRP;

    bool spownGo;
    public AudioClip podpisClip;
    public AudioClip errorClip;
    
    AudioSource audioSourceDocuments;

	/// <summary>
	/// References are bound in Awake so they exist before Start, and the player's bonus events are
	/// subscribed here.
	/// </summary>
	void Awake () {        
		gameControler = GameControllerScript.Instance;
        gameControler.StateGame = StatesGameEnum.MainMenu;
		camHalfHeight = Camera.main.orthographicSize;
		camHalfWidth = Camera.main.aspect * camHalfHeight;

        prezydentScript = Prezydent.GetComponent<PlayerControlerScript>();
        prezydentScript.OnBonusPoints += PrezydentScript_OnBonusPoints;
        prezydentScript.OnNegativeBonusPoints += PrezydentScript_OnNegativeBonusPoints;
        documentsBorderScript = DocumentsBorder.GetComponent<DocumentsBorderScript>();
        
        GameObject PanelBar = GameObject.Find("PanelBarNew");
        // Relies on GetComponentsInChildren returning the minus slider first and the plus slider
        // second, in hierarchy order.
        Slider[] sliders = PanelBar.GetComponentsInChildren<Slider>();
        sliderMinus = sliders[0];
        sliderPlus = sliders[1];
        sliderPlus.value = 0;
        sliderMinus.value = 0;

        GameObject Canvas = GameObject.Find("Canvas");
        dimingPausePanel = Canvas.transform.FindChild("DimingPausePanel").gameObject;
        dimingPausePanel.SetActive(false);

        kindOfPoliticiansScript = GetComponent<KindOfPoliticians>();
        
        // Every load of this scene starts at IIIRP.
        currentGameLevel = GameLevel.IIIRP;

        audioSourceDocuments = GetComponent<AudioSource>();
	}
	
	void Start () {
        aprobataPrezesa = false;
        points = 0;

        sliderMinus.maxValue = MaxPoints;
        sliderMinus.minValue = 0;
        sliderPlus.minValue = 0;
        sliderPlus.maxValue = MaxPoints;

        // Documents must be pooled before any politician activates, because a politician's Update
        // iterates poolDocuments.
        CreateDocuments();
        CreatePolitics();
        CreatePointsElements();     

        spownGo = true;
        // Started by name so Update can stop it with StopCoroutine("SpownWaves").
        StartCoroutine("SpownWaves");        
	}
	
    void CreatePolitics()
    {
        poolPolitics = new GameObject[5];

        for (int i = 0; i < 5; i++)
        {
            float positionX = camHalfWidth;
            poolPolitics[i] = (GameObject)Instantiate(prefabPolitycySprite, new Vector3(positionX, 2.64f, 0), Quaternion.identity);
            poolPolitics[i].SetActive(false);
        }
    }

    void CreateDocuments()
    {
        poolDocuments = new GameObject[10];

        for (int i = 0; i < 10; i++)
        {
            poolDocuments[i] = (GameObject)Instantiate(prefabDocument, new Vector3(0, 2.64f, 0), Quaternion.identity);
            poolDocuments[i].SetActive(false);
        }
    }

    private void CreatePointsElements()
    {
        GameObject Canvas = GameObject.Find("Canvas");
        DocumentsPointsPool = new GameObject[20];

        for (int i = 0; i < 20; i++)
        {
            DocumentsPointsPool[i] = (GameObject)Instantiate(DocumentsPointsPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            DocumentsPointsPool[i].SetActive(false);
            // Reparenting keeps the world transform and can change the scale, so localScale is
            // reset to one afterwards.
            DocumentsPointsPool[i].transform.SetParent(Canvas.transform);
            DocumentsPointsPool[i].transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Takes the first inactive label and writes -points on it. It uses yellow and podpisClip for a
    /// good politician's document, or red and errorClip otherwise, and places the label one unit
    /// above position. If all 20 labels are busy, nothing is shown or played. For example, a
    /// 10-point document reaching the border shows -10.
    /// </summary>
    public void ShowPointsMinus(Vector3 position, int points, bool isGoodPolitics)
    {
        foreach (GameObject pointsElem in DocumentsPointsPool)
        {
            if (!pointsElem.activeSelf)
            {
                PointsAnimDisabler pad = pointsElem.GetComponent<PointsAnimDisabler>();
                Text pointText = pointsElem.GetComponent<Text>();
                pointText.text = String.Format("{0}", -points);
                if (isGoodPolitics)
                {
                    audioSourceDocuments.clip = podpisClip;
                    pointText.color = Color.yellow;
                }
                else
                {
                    audioSourceDocuments.clip = errorClip;
                    pointText.color = Color.red;
                }
                audioSourceDocuments.Play();
                // Sets only a flag; PointsAnimDisabler starts its hide timer in its next Update
                // once the label is active.
                pad.StartShow();
                pointsElem.transform.position = new Vector3(position.x, position.y + 1, 0);
                pointsElem.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Mirrors ShowPointsMinus for documents the player catches: it shows the points unnegated and
    /// swaps the colours and clips, so a good politician's document gives red and errorClip.
    /// </summary>
    public void ShowPointsPlus(Vector3 position, int points, bool isGoodPolitics)
    {
        foreach (GameObject pointsElem in DocumentsPointsPool)
        {
            if (!pointsElem.activeSelf)
            {
                PointsAnimDisabler pad = pointsElem.GetComponent<PointsAnimDisabler>();
                Text pointText = pointsElem.GetComponent<Text>();
                pointText.text = String.Format("{0}", points);
                if (isGoodPolitics)
                {
                    audioSourceDocuments.clip = errorClip;
                    pointText.color = Color.red;
                }
                else
                {
                    audioSourceDocuments.clip = podpisClip;
                    pointText.color = Color.yellow;
                }
                audioSourceDocuments.Play();
                pad.StartShow();
                pointsElem.transform.position = new Vector3(position.x, position.y + 1, 0);
                pointsElem.SetActive(true);
                break;
            }
        }
    }
	
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (dimingPausePanel.activeSelf)
            {
                GoPlayFromPause();
            }
            else
            {
                GoPauseFromPlay();
            }
        }
        // The score is the player's total minus the border's total; with 30 caught and 50 escaped
        // it is -20, so sliderMinus shows 20 and sliderPlus shows 0.
        points = prezydentScript.ZebranePodpisy - documentsBorderScript.ZebranePodpisy;
        PointsValue.text = points.ToString();
        if (points > 0)
        {
            sliderPlus.value = points;
            sliderMinus.value = 0;
            
        }
        else if(points < 0){
            sliderMinus.value = -points;
            sliderPlus.value=0;
        }
        else if(points==0){
            sliderPlus.value = points;
            sliderMinus.value = points;
        }

        // Update still runs at timeScale 0, so while a panel is open this branch repeats every
        // frame until NextLevel or PreviousLevel zeroes the counters.
        if (points <= -MaxPoints)
        {
            switch (currentGameLevel)
            {
                case GameLevel.GameOver:
                    break;
                case GameLevel.IIIRP:
                    // Switching to GameOver first makes later frames, still at or below
                    // -MaxPoints, fall into the empty GameOver case, so the nulled pools are not
                    // touched again.
                    currentGameLevel = GameLevel.GameOver;
                    StopCoroutine("SpownWaves");
                    DestroyObjectGame();
                    spownGo = false;
                    StartCoroutine(GameOver());
                    break;
                case GameLevel.IVRP:
                    // On higher levels a loss offers a step down: time stops and every pooled
                    // object is hidden.
                    PreviousLevelPanel.SetActive(true);
                    Time.timeScale = 0;
                    HideGameObject();
                    break;
                case GameLevel.VRP:
                    PreviousLevelPanel.SetActive(true);
                    Time.timeScale = 0;
                    HideGameObject();
                    break;
                default:
                    break;
            }
        }

        if (points >= MaxPoints)
        {
            switch (currentGameLevel)
            {
                case GameLevel.GameOver:
                    break;
                case GameLevel.IIIRP:
                    NextLevelPanel.SetActive(true);
                    Time.timeScale =0;
                    HideGameObject();
                    break;
                case GameLevel.IVRP:
                    NextLevelPanel.SetActive(true);
                    Time.timeScale = 0;
                    HideGameObject();
                    break;
                case GameLevel.VRP:
                    // VRP is the last level, and NextLevel has no branch for it.
                    WinPanel.SetActive(true);
                    Time.timeScale = 0;
                    HideGameObject();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Deactivates objects without destroying them so the next level reuses them; SpownWaves stays
    /// running and reactivates politicians once time resumes.
    /// </summary>
    private void HideGameObject()
    {
        foreach (GameObject politics in poolPolitics)
        {
            politics.SetActive(false);
        }

        foreach (GameObject pointsElem in DocumentsPointsPool)
        {
            pointsElem.SetActive(false);
        }

        foreach (GameObject dokument in poolDocuments)
        {
            dokument.SetActive(false);
        }
    }

    /// <summary>
    /// Moves IIIRP to IVRP or IVRP to VRP and relabels both sides. Zeroing both counters is
    /// required: otherwise the next Update would still see the threshold score and reopen the
    /// panel.
    /// </summary>
    public void NextLevel()
    {
        if (currentGameLevel == GameLevel.IIIRP)
        {
            currentGameLevel = GameLevel.IVRP;
            LeftRP.text = "4RP";
            RightRP.text = "5RP";
        }
        else if (currentGameLevel == GameLevel.IVRP)
        {
            currentGameLevel = GameLevel.VRP;
            LeftRP.text = "5RP";
            RightRP.text = "6RP";
        }

        Time.timeScale = 1;
        NextLevelPanel.SetActive(false);
        prezydentScript.ZebranePodpisy = 0;
        documentsBorderScript.ZebranePodpisy = 0;
    }

    /// <summary>
    /// Mirror of NextLevel in the other direction; at IIIRP the level stays the same, but time
    /// resumes and the counters reset.
    /// </summary>
    public void PreviousLevel()
    {        
        if (currentGameLevel == GameLevel.IVRP)
        {
            currentGameLevel = GameLevel.IIIRP;
            LeftRP.text = "3RP";
            RightRP.text = "4RP";
        }
        else if (currentGameLevel == GameLevel.VRP)
        {
            currentGameLevel = GameLevel.IVRP;
            LeftRP.text = "4RP";
            RightRP.text = "5RP";
        }
        Time.timeScale = 1;    
        PreviousLevelPanel.SetActive(false);
        prezydentScript.ZebranePodpisy = 0;
        documentsBorderScript.ZebranePodpisy = 0;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, which works here because the IIIRP loss branch does not set
    /// timeScale to 0.
    /// </summary>
    IEnumerator GameOver()
    {
        GameOverPanel.SetActive(true);
        yield return new WaitForSeconds(4.0f);
        ExitFromGamePlay();
    }

    /// <summary>
    /// After one second, it cycles endlessly over the five politicians. Each one gets a random
    /// politician's sprites, points and side, starts at the right edge moving left at
    /// speedPolitics, and is followed by a two-second wait. A politician still on screen is moved
    /// back to the edge when its turn comes again, every ten seconds.
    /// </summary>
    IEnumerator SpownWaves()
    {
        yield return new WaitForSeconds(1.0f);
        while (true)
        {
            for (int i = 0; i < 5; i++)
			{
                foreach (var item in poolPolitics)
			    {
                    if (spownGo)
                    {
                        float positionX = camHalfWidth;
                        PoliticsData politicsData = kindOfPoliticiansScript.GetRandomBadGoodPolitics();
                        // Each politician prefab needs a child Body that has a child Head, and
                        // both need a SpriteRenderer.
                        Transform body = item.transform.FindChild("Body");
                        Transform head = body.transform.FindChild("Head");
                        SpriteRenderer headSprite = head.GetComponent<SpriteRenderer>();
                        SpriteRenderer bodySprite = body.GetComponent<SpriteRenderer>();
                        headSprite.sprite = politicsData.FaceImage;
                        bodySprite.sprite = politicsData.BodyImage;
                        PoliticsController pc = item.GetComponent<PoliticsController>();
                        pc.Points = politicsData.Value;
                        pc.IsGoodPolitics = politicsData.IsGoodPolitics;
                        item.transform.position = new Vector3(positionX, 2.24f, 0);
                        item.SetActive(true);
                        Rigidbody2D rb = item.GetComponent<Rigidbody2D>();
                        rb.velocity = new Vector3(-speedPolitics,0,0);
                        // Scaled time, so pausing also halts spawning.
                        yield return new WaitForSeconds(2.0f);
                    }
			    }
			}    
        
        }
    }

    /// <summary>
    /// Escape in Update toggles between these two; timeScale 0 freezes physics and scaled waits,
    /// while Update keeps reading input.
    /// </summary>
    public void GoPlayFromPause()
    {
        dimingPausePanel.SetActive(false);
        Time.timeScale = 1f;
    }
    public void GoPauseFromPlay()
    {
        dimingPausePanel.SetActive(true);
        Time.timeScale = 0.0f;
    }

    public void ExitFromGamePlay()
    {
        // timeScale persists across scene loads, so it is restored before leaving.
        Time.timeScale = 1.0f;
        currentGameLevel = GameLevel.GameOver;
        SceneManager.LoadSceneAsync(0);
    }

    /// <summary>
    /// Handlers for PlayerControlerScript's bonus events; each shows the matching sprite for two
    /// seconds.
    /// </summary>
    private void PrezydentScript_OnBonusPoints()
    {
        StartCoroutine(ShowAprobataPrezesa(true));
    }

    private void PrezydentScript_OnNegativeBonusPoints()
    {
        StartCoroutine(ShowAprobataPrezesa(false));
    }

    /// <summary>
    /// Overlapping calls run separate coroutines, so the first to finish hides the sprite even if a
    /// later call started during its two seconds.
    /// </summary>
    IEnumerator ShowAprobataPrezesa(bool pozitive)
    {
        if (pozitive)
        {
            JarekPositiveSprite.SetActive(true);
            yield return new WaitForSeconds(2.0f);
            JarekPositiveSprite.SetActive(false);
        }
        else
        {
            JarekNegativeSprite.SetActive(true);
            yield return new WaitForSeconds(2.0f);
            JarekNegativeSprite.SetActive(false);
        }
    }

    /// <summary>
    /// Called only on the final loss; the labels pool is kept, while politicians and documents are
    /// destroyed and their arrays set to null.
    /// </summary>
    private void DestroyObjectGame()
    {
        foreach (var item in poolPolitics)
        {
            item.SetActive(false);
            Destroy(item);
        }
        poolPolitics = null;
        foreach (var item in poolDocuments)
        {
            item.SetActive(false);
            Destroy(item);
        }
        poolDocuments = null;
    }
}
/// <summary>
/// Code compares levels only explicitly by name and never by numeric value; GameOver is the
/// terminal state.
/// </summary>
enum GameLevel
{
    GameOver,
    IIIRP,
    IVRP,
    VRP
}
