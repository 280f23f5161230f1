using UnityEngine;

// Стойка (хлеб, соусы): её экземпляр лежит среди детей
public class StandController : MonoBehaviour
{
    public GameObject GetInstance()
    {
        return GetComponentInChildren<StandObject>().gameObject;
    }
}
