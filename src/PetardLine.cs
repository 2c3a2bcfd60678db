/*
 * Shows its explosion object on Boom and hides it again on Reset.
 */
using UnityEngine;

public class PetardLine : MonoBehaviour
{
    public GameObject explosion;

    public void Boom()
    {
        explosion.SetActive(true);
    }

    public void Reset()
    {
        explosion.SetActive(false);
    }
}
