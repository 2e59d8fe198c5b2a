/*
 * Holds renderers for the sky and two background layers, and swaps a renderer's material for one
 * loaded by name from World/MapMaterials.
 */
using UnityEngine;

public class GameBackGround : MonoBehaviour {
	public Renderer SkyComponent;
	public Renderer FrontBgComponent;
	public Renderer AfterBgComponent;
	public void ChangeBackGround(GameMapDesc desc)
	{
		if(desc == null)
			return;
	}
	
	public void ChangeRendererMaterial(Renderer render, string materialname)
	{
		Material newMaterial = Resources.Load("World/MapMaterials/"+materialname) as Material;
		// A name that loads no Material leaves the renderer unchanged.
		if(newMaterial != null)
		{
			render.material = Instantiate(newMaterial);
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
