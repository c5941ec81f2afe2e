/*
 * Slides a truck marker from min toward a target set by SetProgress; progress 0.5 targets 0 on the
 * default range of -3.13 to 3.13.
 */
using UnityEngine;

public class LevelProgressBar : MonoBehaviour
{
    public GameObject truck;

    public float min = -3.13f, max = 3.13f;

    private float targ = -3.13f;

    public void Reset()
    {
        targ = min;
        truck.transform.localPosition = new Vector3(targ, truck.transform.localPosition.y, truck.transform.localPosition.z);
    }

    public void SetProgress(float f)
    {
        targ = min + (max - min) * f;
    }

    private void Update()
    {
        // Moves only rightward, at 0.5 units per second, so lowering the progress needs Reset to
        // move the truck back.
        if (truck.transform.localPosition.x < targ)
        {
            truck.transform.localPosition = new Vector3(truck.transform.localPosition.x + Time.deltaTime / 2, truck.transform.localPosition.y, truck.transform.localPosition.z);
        }
    }
}
