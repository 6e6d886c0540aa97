/*
 * Draws one layer of the laser. Each frame it widens the line by enlargeSpeed per second and
 * lowers the tint alpha linearly from beginTintAlpha. For example, an alpha of 0.5 with a fade of
 * 1 reaches zero after 0.5 s.
 */
using UnityEngine;

public class LaserBullet2Effect : MonoBehaviour
{
    public float beginLaserSize = 0.1f;
    public float fadeSpeed = 1.0f;
    public float enlargeSpeed = 0f;
    public float beginTintAlpha = 0.5f;
    public LineRenderer laser;
    public Color myColor;

    private float time;
    private float alpha;
    private float laserSize;

    public void Initalize()
    {
        // Alpha is worked out from time on every frame, so resetting time is enough to restart the
        // fade.
        time = 0f;
        laserSize = beginLaserSize;
    }

    public void UpdatePosition(Vector3 firstPos,Vector3 secondPos) {
        laser.SetPosition(0, firstPos);
        laser.SetPosition(1, secondPos);
    }

    void Update()
    {
        time += Time.deltaTime;
        alpha = beginTintAlpha - fadeSpeed * time;
        laserSize = enlargeSpeed * Time.deltaTime + laserSize;
        laser.SetWidth(laserSize, laserSize);
        laser.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(myColor.r, myColor.g, myColor.b, alpha));
       
    }
}
