/*
 * Holds the pet id bound to a display component for subclasses, plus a logo object that subclasses
 * fill in.
 */
using UnityEngine;

public class BasicDefaultPetModel : MonoBehaviour {

    protected int petId;

    [HideInInspector]
    public GameObject rlLogo;

    public virtual void BindPet(int petId)
    {
        this.petId = petId;
        if (petId < 31)
        {
            petId += 31;
        }
    }
}
