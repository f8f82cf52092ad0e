/*
 * Scrolls the main texture along u, v or both, with repeat wrapping so the offsets tile; when both
 * flags are false the offset is not set.
 */
using UnityEngine;

public class textureScroller : MonoBehaviour
{
	public bool u = false;
   public float scrollSpeed = -0.05f;
   public bool v = true;
   
   
    void Update ()
    {
        renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
       // The modulo keeps the offset between -1 and 1; at the default speed, after 10 seconds it
       // is -0.5.
       float offset = (Time.time * scrollSpeed) % 1;
		
		if(u == true && v == true) {
       		renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset,offset));	
		} else if(u==true && v==false) {
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(offset,0));
		} else if(v==true && u==false) {
			renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,offset));
		}
    }
}
