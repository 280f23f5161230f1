using UnityEngine;

namespace Cyvatix.Core
{
    // Корневой класс игровых объектов
    public class RootObject : MonoBehaviour
    {
    }
}
