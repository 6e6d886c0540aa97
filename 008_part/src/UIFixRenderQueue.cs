/*
 * Writes renderQueue into this renderer's shared material each frame, even in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFixRenderQueue : MonoBehaviour
{   
    public int renderQueue = 3010;
    public bool runOnlyOnce = false;
   
	void Start () {
        Update();
	}   

    void Update()
    {
        if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterial != null)
        {
            // Setting sharedMaterial changes the asset used by every renderer sharing it.
            GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueue;
        }

        if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
    }
	
}
