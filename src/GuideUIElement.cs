/*
 * A MonoBehaviour component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class GuideUIElement : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
