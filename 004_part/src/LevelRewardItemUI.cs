/*
 * A single reward icon view. Show positions and activates it, sets its sprite and writes the count
 * as "X" followed by the number.
 */
using UnityEngine;

public class LevelRewardItemUI: MonoBehaviour
{
    public UnityEngine.UI.Image spLogo;
    public UnityEngine.UI.Text labNums;
	public bool autoFitPicture = true;
    /// <summary>
    /// Hides Component.transform with a reference cached in Awake, so Show relies on Awake having
    /// run first.
    /// </summary>
    new Transform transform;
    void Awake()
    {
        transform = base.transform;
    }
    public void Show(string spriteName, int nums, Vector3 pos)
    {
        transform.localPosition = pos; 
        gameObject.SetActive(true);
		ImageUtil.SetSprite(spLogo, spriteName);
		if(autoFitPicture)
			spLogo.SetNativeSize();

        labNums.text = "X" + nums;
    }

}
