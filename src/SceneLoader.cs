using UnityEngine;
using UnityEngine.SceneManagement;

// Сцена загрузки: переходит на сцену, заданную в TransitionManager
public class SceneLoader : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene(GlobalSingletonBehaviour<TransitionManager>.I.TargetScene);
    }
}
