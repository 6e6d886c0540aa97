/*
 * Plays a reward glow: Play starts the background animation and turns flashing on, and Update then
 * restarts each flash light's animation at a new random spot whenever it has finished. Stop halts
 * all three animations and ends the respawning.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBigWheelRewardEffect : MonoBehaviour
{
    public GameObject bg_guang;
    public Image flashlight1;
    public Image  flashlight2;

    private bool isFlash = false;

   /// <summary>
   /// Local position range for flashlight1, with x in -120..-40 and y in -100..100.
   /// </summary>
   float minx = -120;
    float maxx = -40;
    float miny = -100;
    float maxy = 100;
     
    public void Stop()
    {
        bg_guang.GetComponent<Animation>().Stop();
        flashlight1.GetComponent<Animation>().Stop();
        flashlight2.GetComponent<Animation>().Stop();
        isFlash = false;
    }
    public void Play()
    {
        bg_guang.GetComponent<Animation>().Play();
        isFlash = true;
    }
    void Update()
    {
        if(isFlash)
        { 
        
        if(!flashlight1.GetComponent<Animation>().isPlaying)
        {
            float midx;  
            float midy;
            midx = Random.Range(minx, maxx);
            midy = Random.Range(miny, maxy);
            flashlight1.transform.localPosition = new Vector3(midx, midy, 1);
            flashlight1.GetComponent<Animation>().Play();
        }
        if(!flashlight2.GetComponent<Animation>().isPlaying)
        {
            float midx;  
            float midy;
            // Negating the x draw mirrors the range, so flashlight2 lands at x 40..120, on the
            // opposite side.
            midx = -Random.Range(minx, maxx);
            midy = Random.Range(miny, maxy);
            flashlight2.transform.localPosition = new Vector3(midx, midy, 1);
            flashlight2.GetComponent<Animation>().Play();
        }
    }
      
    }

}
