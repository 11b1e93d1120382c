/*
 * Loads a scene chosen by its SceneEnum value, passing the enum's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public void LoadScene(SceneEnum sceneName)
    {
        SceneManager.LoadScene(sceneName.ToString());
    }
}
