/*
 * Closes the gift purchase panel by hiding GifPanel through the UI manager.
 */
using UnityEngine;

public class GifUI : MonoBehaviour {

	public GifUI()
	{
	}

    public void OnClose()
    {
        UIManager.instance.HidePanel("GifPanel",false);
    }

    public void OnBuyGif()
    {
        
    }
}
