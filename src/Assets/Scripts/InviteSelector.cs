/*
 * Component with empty Start and Update methods; it has no behavior.
 */
using UnityEngine;

public class InviteSelector : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
