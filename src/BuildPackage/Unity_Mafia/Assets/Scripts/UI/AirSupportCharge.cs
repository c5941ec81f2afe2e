/*
 * Fills a charge meter by clipping the sprite to full width and a val fraction of its height.
 */
using UnityEngine;

[System.Serializable]
public class AirSupportCharge : MonoBehaviour {

    public tk2dClippedSprite charge;

    public void SetValue(float val){
        charge.ClipRect = new Rect(0f, 0f, 1f, val);
    }
}
