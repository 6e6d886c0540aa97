/*
 * Each GUI pass sets the material texture to the current scene's skybox; SceneID 1 selects
 * skyBoxs[0].
 */
using UnityEngine;

public class SkyBoxSet : MonoBehaviour
{
    public Material mat;
    public Texture2D[] skyBoxs = new Texture2D[4];
    public GroundManager groundsManager;

    void OnGUI()
    {
        mat.mainTexture = skyBoxs[groundsManager.SceneID - 1];
    }
}
