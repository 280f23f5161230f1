using UnityEngine;

namespace Cyvatix.Core
{
    // То же, что GlobalSingletonBehaviour, под именем библиотеки
    public class SingletonGlobal<T> : GlobalSingletonBehaviour<T> where T : MonoBehaviour
    {
    }
}
