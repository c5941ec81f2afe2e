/*
 * Pulses a sprite's alpha between limit and 1, changing it by speed/1.5 per second; with speed 1
 * and limit 0.5, each half-cycle takes about 0.75 seconds.
 */
using UnityEngine;

public class Glow : MonoBehaviour
{
    public tk2dSprite s;

    public int direction = -1;

    public float limit = 0.5f;

    public float speed = 1;

    private void Update()
    {
        Color c = s.color;

        if (direction == -1)
        {
            c.a -= Time.deltaTime / 1.5f * speed;

            if (c.a < limit)
            {
                direction = 1;
            }
        }  
        else
        {
            c.a += Time.deltaTime / 1.5f * speed;

            if (c.a > 1)
            {
                c.a = 1;
                direction = -1;
            }
        }

        s.color = c;
    }
}
