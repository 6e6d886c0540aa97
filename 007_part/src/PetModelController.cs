/*
 * Sets up the pet model's animation once: Init finds the model, taking the first child if none is
 * assigned, and adds an AnimatorControl initialised with petController.
 */
using UnityEngine;

public class PetModelController : MonoBehaviour
{
    public GameObject modelObject;

    public RuntimeAnimatorController petController;

    public AnimatorControl aniControl = null;
    public void Init(int _petId)
    {
        // A non-null aniControl means setup has already run, so later calls do nothing.
        if (aniControl != null) return;
        if (modelObject == null)
        {
            if (transform.childCount > 0)
            {
                if (modelObject == null) modelObject = transform.GetChild(0).gameObject;
                if (modelObject == null) modelObject = transform.FindChild("Pet").gameObject;
            }
        }
        // A new AnimatorControl is added to the model object on first setup.
        aniControl = modelObject.AddComponent<AnimatorControl>();
        if (aniControl != null) aniControl.Init(petController);
    }
}
