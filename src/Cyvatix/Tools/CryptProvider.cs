using UnityEngine;

namespace Cyvatix.Tools
{
    // Компонент сцены, отдающий шифр профилей
    public abstract class CryptProvider : MonoBehaviour
    {
        public abstract ICrypt GetCrypt();
    }
}
