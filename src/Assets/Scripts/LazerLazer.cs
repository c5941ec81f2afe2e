using UnityEngine;

public class LazerLazer : MonoBehaviour
{
    public LazerLazer()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
