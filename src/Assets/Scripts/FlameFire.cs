using UnityEngine;

public class FlameFire : MonoBehaviour
{
    public FlameFire()
    {
    }
}
