using UnityEngine;

// Экземпляр стойки с трубами ингредиентов
public class StandObject : MonoBehaviour
{
    [SerializeField]
    private GameObject[] pipes;

    public GameObject GetPipe(int index)
    {
        return pipes[index];
    }
}
