/*
 * Plays a splash overlay. CamEffect picks a random droplet texture and shows the plane built by
 * CameraEffectPlane, then Update fades the material's tint alpha up and back down and hides the
 * plane once the alpha reaches zero.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour {

	//撒水效果
    public Texture2D[] WaterDroplets;
	private int ID;
	public Material DropletMat;
	public Color TempColor;

	private bool Enabled;
    private bool Timer;
	private float time;

	public GameObject Sun;

	//撒水透明上升和下降的速度
	private float AppearSpeed = 4f;
	private float DisappearSpeed = 0.4f;

	//这是目前撒水效果所能达到的最大透明度
	float maxAlpha = 0.5f;
	public CameraEffectPlane camPlane;
	void Awake()
	{
		if((bool)DropletMat)
			DropletMat.SetColor("_TintColor",TempColor);
	}

	void Start () {
		if (QualityManager.isLow && Sun)
        {
            Sun.SetActive(false);
        }
	}

	// Update is called once per frame
	void Update () {

        // time is the alpha: it climbs at 4 per second to 0.5 (about 0.13 s), then Timer flips and
        // it falls at 0.4 per second (about 1.25 s).
        if (Enabled)
        {

            if (time >= maxAlpha)
            {
                Timer = false;
            }

            if (Timer)
                time += Time.deltaTime * AppearSpeed;
            else
                time -= Time.deltaTime * DisappearSpeed;

            if (time <= 0)
            {
                Timer = true;
                Enabled = false;
                if (camPlane.WaterDroplet != null)
                    camPlane.WaterDroplet.SetActive(false);
            }

            TempColor.a = time;
            if ((bool)DropletMat)
                DropletMat.SetColor("_TintColor", TempColor);
        }
        else
            Timer = true;

        time = Mathf.Clamp01(time);
    }

	public void CamEffect()
	{

        // WaterDroplets needs at least one texture, or the index is out of range.
        ID = Random.Range(0, WaterDroplets.Length);
        DropletMat.SetTexture("_MainTex", WaterDroplets[ID]);
        if (camPlane.WaterDroplet != null)
            camPlane.WaterDroplet.SetActive(true);
        this.Timer = true;
        Enabled = true;
        time =  0;
    }
}
