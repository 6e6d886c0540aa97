/*
 * Relays four parameterless calls to the assigned CarrotBoss, so animation events on this
 * GameObject can reach the boss by method name.
 */
using UnityEngine;

public class CarrotBossCameraEvent : MonoBehaviour
{
    public CarrotBoss Boss;

    void PlayDeadEffect()
    {
        this.Boss.PlayDeadEffect();
    }

    void HideModel()
    {
        this.Boss.HideModel();
    }

    void PlayRecycleEffect()
    {
        this.Boss.PlayRecycleEffect();
    }

    void ShowTreasure()
    {
        this.Boss.ShowTreasure();
    }
}
