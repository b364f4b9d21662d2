using UnityEngine;

/// <summary>
/// Spins around local X continuously; Z stays at -90 so the cylinder keeps its lying orientation.
/// </summary>
public class CylinderController : MonoBehaviour
{

    public float AngleSpeed = 360;
    private float angle;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime so AngleSpeed is in degrees per second, independent of frame rate;
        // angle grows unbounded.
        angle += AngleSpeed * Time.deltaTime;
        transform.localEulerAngles = new Vector3(angle, 0, -90);
    }
}
