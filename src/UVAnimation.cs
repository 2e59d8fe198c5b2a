/*
 * Scrolls texture coordinates each physics step: an NGUI UITexture's uvRect when one is present,
 * and the Renderer material's main texture offset when a Renderer exists.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour {
	//x,y  speed
	public Vector2 UV_Factor;
	
	protected Renderer UV;
	
	// Use this for initialization
	void Start () {
		UV = this.gameObject.GetComponent<Renderer> ();
	}
	void FixedUpdate () {
		UITextureUVAni ();
		MaterialUVAni ();
	}
	public void UITextureUVAni(){
		UITexture mTex = GetComponent<UITexture>();
		if(mTex == null)
			return;
		
		Rect rect = mTex.uvRect;
		// Scaled by Time.deltaTime, so UV_Factor here is in UV units per second.
		rect.x += UV_Factor.x * Time.deltaTime;
		rect.y += UV_Factor.y * Time.deltaTime;
		mTex.uvRect = rect;
	}
	
	public void MaterialUVAni(){
		if(UV == null)
			return;
		
		float x = UV.material.GetTextureOffset("_MainTex").x;
		float y = UV.material.GetTextureOffset("_MainTex").y;
		// The offset adds UV_Factor unscaled, so here it is per physics step; reading material
		// gives this renderer its own material instance.
		UV.material.SetTextureOffset("_MainTex", new Vector2((x + UV_Factor.x), (y + UV_Factor.y)));
	}
}
