/*
 * MonoBehaviour whose Start, Update and static Show all have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoleModeShow : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public static void Show()
    {
        
    }
}
