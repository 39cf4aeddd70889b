using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToDemeScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads on the first frame; the scene must be in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene("DemoScene");
    }
}
