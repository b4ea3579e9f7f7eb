/*
 * Pulses the sprite's alpha and tint by |sin(Time.time * speed)| and also writes the tint into the
 * shared material, which every renderer using that material sees. OnDisable resets that material
 * to white.
 */
using UnityEngine;

public class RideHighlightEffect : MonoBehaviour {

	public SpriteRenderer sprite;

	public Color[] colors;

	public float speed = 1;

    public float minAlpha = 0.5f;

    void OnDisable() {
        sprite.sharedMaterial.color = Color.white;
    }

    void OnEnable() {
        Color c = sprite.sharedMaterial.color;
        c.a = 0;
        sprite.sharedMaterial.color = c;
    }

	void Update() {

		float i = Mathf.Sin(Time.time * speed);
		float i2 = Mathf.Abs(i);

        Color c = sprite.color;
        c.a = Mathf.Lerp(c.a, i2 * 0.5f + minAlpha, Time.deltaTime);
        float currentAlpha = c.a;
        sprite.color = c;

		// With 4 colors, a pulse of 0.6 picks index 2; only a pulse of exactly 1 reaches
		// colors.Length, which wraps to 0.
		int index = (int)(i2 * colors.Length); 
		int color = (index == (colors.Length)) ? 0 : index;
		Color target = colors[color];

		Color current = sprite.sharedMaterial.color;
		Color lerpC = Color.Lerp(current, target, Time.deltaTime / 2);
        lerpC.a = currentAlpha;
        sprite.color = lerpC;
		sprite.sharedMaterial.color = lerpC;
	}
}
