using UnityEngine;

public class AddConstantForce : MonoBehaviour
{

    Vector3 dir;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        // Woken every physics step so the body never goes to sleep.
        rigidbody.WakeUp();
    }
}
