/*
 * Button handler that asynchronously loads the scene at build index 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfoController : MonoBehaviour
{ 
    public void GoToMainMenu()
    {
        SceneManager.LoadSceneAsync(0);
    }
}
