/*
 * Fades this object's material alpha between 0 and 1 over a given time. It uses the transparent
 * specular shader for every see-through phase and the opaque one once fully shown. isHidden starts
 * true, so FadeOut does nothing until FadeIn or ShowInstantly has run.
 */
using UnityEngine;
using System.Collections;

public class FadeAtomicBit : MonoBehaviour
{
	private Color opaqueColor, fadedColor;
	private bool isHidden = true;
	
	private Material myMat;
	
	private void Awake()
	{
		// renderer.material gives this object its own material instance, which OnDestroy destroys.
		myMat = renderer.material;
		
		opaqueColor = fadedColor = myMat.GetColor("_Color");
		opaqueColor.a = 1f;
		fadedColor.a = 0f;
	}
	
	private void OnDestroy()
	{
		Destroy(myMat);	
	}
	
	public IEnumerator FadeAndDelete(float fadeTime)
	{
		// If already hidden, FadeOut ends at once and the object is destroyed immediately.
		yield return StartCoroutine(FadeOut(fadeTime));
		
		Destroy(gameObject);
	}

	public IEnumerator FadeOut(float fadeTime)
	{
		if(isHidden)
			yield break;
	
		float deltaTime = 0f;
		
		// The transparent shader goes on before fading so the alpha changes are visible.
		myMat.shader = Shader.Find("Transparent/Specular");
		
		while(deltaTime < fadeTime)
		{
			Color c = (Color.Lerp(opaqueColor, fadedColor, deltaTime/fadeTime));
			myMat.SetColor("_Color", c);	
			
			yield return null;
			deltaTime += Time.deltaTime;
		}
		
		isHidden = true;
		myMat.color = fadedColor;
	}
	
	public IEnumerator FadeIn(float fadeTime)
	{
		if(!isHidden)
			yield break;
			
		float deltaTime = 0f;
		
		while(deltaTime < fadeTime)
		{
			Color c = (Color.Lerp(fadedColor, opaqueColor, deltaTime/fadeTime));
			myMat.SetColor("_Color", c);	
			
			yield return null;
			deltaTime += Time.deltaTime;
		}
		
		// The opaque shader returns only after full alpha is reached.
		myMat.shader = Shader.Find("Specular");
		isHidden = false;
		myMat.color = opaqueColor;
	}
	
	public void ShowInstantly()
	{
		myMat.SetColor("_Color", opaqueColor);
		myMat.shader = Shader.Find("Specular");
		isHidden = false;
	}

	public void HideInstantly()
	{
		isHidden = true;
		myMat.shader = Shader.Find("Transparent/Specular");
		myMat.color = fadedColor;
	}
}
