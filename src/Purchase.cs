/*
 * Starts an in-app purchase of productID through the IAPManagerCR on the Plugins object, but only
 * when the menu reports a network connection; an empty ID only prints a reminder.
 */
using UnityEngine;

public class Purchase : MonoBehaviour
{

    public string productID;

    void OnClick()
    {
        if (productID != string.Empty)
        {
            if (NewMenu.Instance.IsNetworkAvaliable())
            {
                IAPManagerCR IAPCR = GameObject.Find("Plugins").GetComponent<IAPManagerCR>();
                IAPCR.Purchase(productID);
            }
        }
        else
        {
            print("Please assign item name");
        }
    }
}
