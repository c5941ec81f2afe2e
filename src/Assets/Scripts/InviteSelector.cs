using UnityEngine;

public class InviteSelector : MonoBehaviour
{
    public InviteSelector()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
