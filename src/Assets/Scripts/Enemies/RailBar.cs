/*
 * Keeps this object upright by zeroing its world rotation after each frame's Update calls have
 * run.
 */
using UnityEngine;

public class RailBar : MonoBehaviour {
    private void LateUpdate() {
        transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0);
    }
}
