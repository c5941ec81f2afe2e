/*
 * Plays a timed, multi-part explosion driven by the time accumulated since the last reset. Frame1
 * shows until 0.15 s and frame2 until 0.35 s. Frame3 then appears with boom, and at 0.5 s boom
 * gives way to frame4. From 0.75 s, every 0.25 s the current frame starts fading while the next
 * appears, and at 2 s the object deactivates. While frame3 is active, the ray rotates and the
 * smoke grows and fades.
 */
using UnityEngine;
using System.Collections;
public class Explosion : MonoBehaviour {


    public tk2dSprite frame1;
    public tk2dSprite frame2;
    public GameObject frame3;
    public tk2dSprite frame4;
    public tk2dSprite frame5;
    public tk2dSprite frame6;
    public tk2dSprite frame7;
    public tk2dSprite frame8;
    public tk2dSprite frame9;

    public tk2dSprite ray;
    public tk2dSprite smoke;
    public GameObject boom;
    private float time;
    /// <summary>
    /// Tracks stages 4 to 9 for the timed steps. Stages 1 to 3 are detected through activeSelf
    /// instead.
    /// </summary>
    private int currentFrame = 1;
    private float ang = 0f;

    public void Reset() {
        OnEnable();
    }
    private void OnEnable() {
        // A finished run leaves time near 2, so the next enable resets everything. A fresh
        // component has time 0 and skips the reset, keeping the scene's initial states.
        if (time > 0.2) {
            frame1.gameObject.SetActive(true);
            frame2.gameObject.SetActive(false);
            frame3.SetActive(false);
            frame4.gameObject.SetActive(false);
            frame5.gameObject.SetActive(false);
            frame6.gameObject.SetActive(false);
            frame7.gameObject.SetActive(false);
            frame8.gameObject.SetActive(false);
            frame9.gameObject.SetActive(false);
            smoke.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            
            time = 0f;
            ang = 0f;

            Color temp = smoke.color;
            temp.a = 1f;
            smoke.color = temp;
            ray.color = temp;
            boom.SetActive(true);

            ResetAlpha(frame4);
            ResetAlpha(frame5);
            ResetAlpha(frame6);
            ResetAlpha(frame7);
            ResetAlpha(frame8);
            ResetAlpha(frame9);
        }
    }

    private void ResetAlpha(tk2dSprite sp) {
        Color temp = sp.color;
        temp.a = 1f;
        sp.color = temp;
    }

    // Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (frame1.gameObject.activeSelf && time > 0.15) {
            currentFrame = 2;
            frame1.gameObject.SetActive(false);
            frame2.gameObject.SetActive(true);
            
        } else if (frame2.gameObject.activeSelf && time > 0.35) {
            currentFrame = 3;
            frame2.gameObject.SetActive(false);
            frame3.SetActive(true);
            
        }

        if (frame3.gameObject.activeSelf) {
            if (time > 0.5 && boom.activeSelf) { 
                currentFrame = 4;
                boom.SetActive(false);
                frame4.gameObject.SetActive(true);
            }
            //smoke stuff
            ang += Time.deltaTime;
            // ang grows by one per second of play and is used as degrees, so the ray turns 1
            // degree per second.
            ray.transform.localRotation = Quaternion.Euler(new Vector3(ray.transform.localRotation.x, ray.transform.localRotation.y, ang));
            // Scale grows 0.5 per second from 0.7. Past 1.3, alpha is (1.5 - scale) * 5: 1 at 1.3,
            // 0.5 at 1.4, and 0 at 1.5.
            if (smoke.transform.localScale.x < 1.5) {
                
                smoke.transform.localScale = new Vector3(smoke.transform.localScale.x + Time.deltaTime / 2.0f, smoke.transform.localScale.y + Time.deltaTime / 2.0f, 1f);

                if (smoke.transform.localScale.x > 1.3) {
                    float val = (1.5f - smoke.transform.localScale.x) * 5f;
                    Color temp = smoke.color;
                    temp.a = val;
                    smoke.color = temp;
                    ray.color = temp;
                }
            }
        }


        // Each step fires once, because currentFrame advances before the next threshold is
        // checked.
        if (currentFrame == 4 && time > 0.75) {
            currentFrame = 5;
            StartCoroutine(FadeOutSprite(frame4));
            frame5.gameObject.SetActive(true);
        } else if(currentFrame == 5 && time > 1f){
            currentFrame = 6;
            StartCoroutine(FadeOutSprite(frame5));
            frame6.gameObject.SetActive(true);
        }else if(currentFrame == 6 && time > 1.25){
            currentFrame = 7;
            StartCoroutine(FadeOutSprite(frame6));
            frame7.gameObject.SetActive(true);
        }else if(currentFrame == 7 && time > 1.5){
            currentFrame = 8;
            StartCoroutine(FadeOutSprite(frame7));
            frame8.gameObject.SetActive(true);
        }else if(currentFrame == 8 && time > 1.75){
            currentFrame = 9;
            StartCoroutine(FadeOutSprite(frame8));
            frame9.gameObject.SetActive(true);
        } else if (currentFrame == 9 && time > 2f) {
            currentFrame = 1;
            StartCoroutine(FadeOutSprite(frame9));
            gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Alpha drops 4 per second, so a fade takes about 0.25 s. That matches the step spacing. While
    /// paused, alpha holds but the loop still waits each frame, and once alpha reaches zero the
    /// sprite is deactivated.
    /// </summary>
    IEnumerator FadeOutSprite(tk2dSprite sp) {

        float alpha = 1f;
        while (alpha > 0f) {
            if (!Game.IsPaused())
            {
                alpha -= Time.deltaTime * 4f;
                Color temp = sp.color;
                temp.a = alpha;
                sp.color = temp;   
            }
            yield return new WaitForEndOfFrame();

        }
        sp.gameObject.SetActive(false);
    }
}
