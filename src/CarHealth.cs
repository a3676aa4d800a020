using UnityEngine;

public class CarHealth : MonoBehaviour
{
    // While set, the car takes no damage.
    public bool invulnerable = false;
}
