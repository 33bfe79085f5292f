/*
 * Turns both the Food and Drink children on at spawn and again at despawn, so each reuse starts
 * with both shown.
 */
using UnityEngine;

public class OrderThumbObject : MonoBehaviour
{

    public GameObject Food;
    public GameObject Drink;

    void OnSpawned()
    {
        Food.SetActive(true);
        Drink.SetActive(true);
    }

    void OnDespawned()
    {
        Food.SetActive(true);
        Drink.SetActive(true);
    }

}
