/*
 * Keeps one private document instance: while this object is active and the document is not, the
 * document is reactivated at this object's position. Each physics step then moves it down at
 * SpeedDokument units per second.
 */
using UnityEngine;

public class ThrowDocument : MonoBehaviour {

    public GameObject prefabDokument;
    GameObject InstDokument;
    public float SpeedDokument;
	
	void Start () {
        InstDokument = (GameObject)Instantiate(prefabDokument, new Vector3(0, 2.64f, 0), Quaternion.identity);
        InstDokument.SetActive(false);
	}
	

	void Update () {
        if (gameObject.activeSelf & !InstDokument.activeSelf)
        {
            InstDokument.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
            InstDokument.SetActive(true);            
        }
	}

    private void FixedUpdate()
    {
        if (InstDokument.activeSelf)
        {
            InstDokument.transform.Translate(0,-SpeedDokument * Time.deltaTime ,0);
        }       
    }
}
