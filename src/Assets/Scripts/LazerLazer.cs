/*
 * Component with empty Start and Update methods; it has no behavior.
 */
using UnityEngine;

public class LazerLazer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
