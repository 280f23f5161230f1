/*
 * Sways a tutorial arrow back and forth along its own right axis around the position given to
 * Init. The offset is a sine of the time accumulated since the component began updating, with
 * amplitude y and angular frequency x.
 */
using UnityEngine;

public class PulsationArrow : MonoBehaviour
{
    private float timeLife;
    private Vector3 startPos;

    [SerializeField] 
    private float x = 6.5f;

    [SerializeField]
    private float y = 25f;

    private bool isMinigame;

    public void Init(Vector3 pos, bool mingame = false)
    {
        isMinigame = mingame;
        if (!mingame)
        {
            transform.GetComponent<RectTransform>().position = pos;
        }
        else
        {
            transform.GetComponent<RectTransform>().position = pos;
        }

        // startPos is the centre of the sway that Update offsets from every frame.
        startPos = pos;
    }
    
    // Update is called once per frame
    void Update()
    {
        // timeLife is never reset, so an arrow that is initialised again resumes mid-swing.
        timeLife += Time.deltaTime;
        if (isMinigame)
        {
            transform.GetComponent<RectTransform>().position =
                startPos + Sinusoide(x, y) * transform.GetComponent<RectTransform>().right;
        }
        else
        {
            transform.GetComponent<RectTransform>().position =
                startPos + Sinusoide(x, y) * transform.GetComponent<RectTransform>().right;
        }
       
        
    }
    
    /// <summary>
    /// With x 6.5 and y 25, the offset swings between -25 and 25 units, and a full cycle takes
    /// 2π/6.5, about 0.97 seconds.
    /// </summary>
    public float Sinusoide(float x, float y)
    {
        return y * Mathf.Sin(x * timeLife);
    }
}
