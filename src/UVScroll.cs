using UnityEngine;

/// <summary>
/// Offsets are recomputed from Time.time each frame, so the texture scrolls at a steady rate per
/// second without building up its own total.
/// </summary>
public class UVScroll : MonoBehaviour {
	private float offsetX;
	private float offsetY;
	public float scrollSpeedX = 0.1f;
	public float scrollSpeedY = 0.1f;
	
	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
		// Scroll main texture based on time
	   offsetX = Time.time * scrollSpeedX;
	   offsetY = Time.time * scrollSpeedY;
	   	   
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX,offsetY));
	}
}
