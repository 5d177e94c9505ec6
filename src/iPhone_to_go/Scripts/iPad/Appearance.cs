/*
 * Controls one renderer's look. Setting opacity writes the alpha and picks a transparent or opaque
 * specular shader. The two coroutines fade the object out and then deactivate it, or fade it back
 * in, over 0.3 seconds. Highlighting swaps the colour for a fixed highlight colour while keeping
 * the current alpha.
 */
using UnityEngine;
using System.Collections;

public class Appearance : MonoBehaviour {

	private Color highlightColor = new Color(1f, 0.8f, 0.2f);
	private float fadeDuration = 0.3f;

	private float _opacity = 1f;
	private bool highlighted;
	private Color baseColor;

	public float opacity {
		get { return _opacity; }
		set {
			_opacity = value;
			SetAlpha(value);
		}
	}

	void SetAlpha(float alpha) {
		Color c = renderer.material.color;
		c.a = alpha;
		renderer.material.color = c;
		// Any alpha below 1 selects the transparent shader, so a fade step at 0.99 already renders
		// transparent. Only exactly 1 goes back to the opaque shader.
		renderer.material.shader = Shader.Find(alpha < 1f ? "Transparent/Specular" : "Specular");
	}

	public IEnumerator FadeToHidden() {
		for (float t = 0; t < fadeDuration; t += Time.deltaTime) {
			// Alpha ramps from _opacity toward 0: at t = 0.15 with opacity 1 it is 0.5. _opacity
			// itself is untouched, so after deactivating, the stored value is written back for the
			// next showing.
			SetAlpha(_opacity * (1f - t / fadeDuration));
			yield return null;
		}
		gameObject.active = false;
		SetAlpha(_opacity);
	}

	public IEnumerator RestoreFromHidden() {
		for (float t = 0; t < fadeDuration; t += Time.deltaTime) {
			// This does not reactivate the GameObject, so the caller must activate it before
			// starting the fade in.
			SetAlpha(_opacity * t / fadeDuration);
			yield return null;
		}
		SetAlpha(_opacity);
	}

	public void HighlightForSelection() {
		// Without this guard a second call would overwrite baseColor with the highlight colour,
		// and restoring would then keep the highlight.
		if (highlighted) return;
		highlighted = true;
		baseColor = renderer.material.color;
		Color c = highlightColor;
		c.a = baseColor.a;
		renderer.material.color = c;
	}

	public void RestoreApperance() {
		if (!highlighted) return;
		highlighted = false;
		Color c = baseColor;
		// Takes the pre-highlight RGB but the current alpha, so a fade that ran during the
		// highlight is kept.
		c.a = renderer.material.color.a;
		renderer.material.color = c;
	}
}
