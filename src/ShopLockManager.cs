/*
 * Registers the static instance on Awake and shows or hides the bundle object when asked.
 */
using UnityEngine;

public class ShopLockManager : MonoBehaviour
{
    public static ShopLockManager instance;

    public GameObject BundleObj;

    void Awake()
    {
        instance = this;
    }

    public void BundleSwitch(bool show)
    {
        BundleObj.SetActive(show);
    }
}
