using UnityEngine;

// Официант: идёт к цели в плоскости x/z
public class AgentController : MonoBehaviour
{
    [SerializeField]
    private float speed = 1500f;

    public Transform Target;

    private void Update()
    {
        if (Target == null)
        {
            return;
        }
        Vector3 target = new Vector3(Target.position.x, transform.position.y, Target.position.z);
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }
}
