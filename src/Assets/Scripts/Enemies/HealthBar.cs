/*
 * Shows a fill level by resizing the clip rectangle of a clipped sprite.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {
    public tk2dClippedSprite sprite;
    
    public void SetPercentage(float value) {
        // The rectangle's x, y and height are kept; only its width becomes value.
        Rect rect = sprite.ClipRect;
        rect.width = value;
        sprite.ClipRect = rect;
    }
}
