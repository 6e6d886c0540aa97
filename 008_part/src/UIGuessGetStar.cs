/*
 * Shakes whichever main panel exists, guess or big wheel. The big wheel also plays its second
 * audio clip.
 */
using UnityEngine;

public class UIGuessGetStar : MonoBehaviour {

    void CallShakeScreen()
    {
        if (UIGuessMainPanel.instance != null)
        {
            UIGuessMainPanel.SharedGuessTheSizeMain().ShakeScreen();
        }

        // The two checks are independent, so both panels shake if both exist.
        if (UIBigWheelMainPanel.instance != null)
        {
            UIBigWheelMainPanel.SharedBigWheelMain().ShakeScreen();

            if (MusicManager.instance != null)
                MusicManager.instance.PlayBigWheelAudio(MusicManager.instance.BigWheelAudios[1]);
        }
    }
}
