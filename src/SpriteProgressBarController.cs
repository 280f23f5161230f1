using UnityEngine;

// Полоса прогресса из спрайтов (часы уровня)
public class SpriteProgressBarController : MonoBehaviour
{
}
