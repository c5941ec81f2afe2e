/*
 * On enable, plays the animation at full alpha. Once the "boom" clip stops, the sprite fades at 2
 * alpha per second, about 0.5 s. At zero alpha it calls Reset, which replays the animation and
 * restores alpha, then deactivates the object.
 */
using UnityEngine;

public class Explosion2 : MonoBehaviour {

    public tk2dSpriteAnimator anim;
    public tk2dSprite animSprite;

    private float alpha = 0f;

    public void Reset() {
        OnEnable();
    }
    private void OnEnable() {
        anim.Play();
        alpha = 1f;
        ResetAlpha(animSprite);
    }

    private void ResetAlpha(tk2dSprite sp) {
        Color temp = sp.color;
        temp.a = 1f;
        sp.color = temp;

    }
	// Update is called once per frame
	void Update () {

        if (!anim.IsPlaying("boom")) { 
            alpha-=Time.deltaTime * 2;
            Color temp = animSprite.color;
            temp.a = alpha;
            animSprite.color = temp;
            if (alpha <= 0f) {
                Reset();
                gameObject.SetActive(false);
            }
        }

	}
}
