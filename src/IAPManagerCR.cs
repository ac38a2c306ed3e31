/*
 * Runs a consumable Android purchase. Purchase starts a timeout and sets up billing on first use.
 * Once billing is reported as supported, it fetches the product list, buys the pending item and
 * credits coins or crystals on success. Billing results arrive through events subscribed in
 * OnEnable, and the pending product ID is kept in a field so that chain can finish the purchase.
 * Update shows a network error if no response clears the waiting flag in time.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManagerCR : MonoBehaviour
{
    /// <summary>
    /// Set by either billing event, so later Purchase calls skip init and use the cached
    /// billingSupported result.
    /// </summary>
    private bool inited;
    private bool billingSupported;
    /// <summary>
    /// True once a non-empty product list has arrived; while it is false, a Purchase after init
    /// goes no further and the wait ends through the timeout.
    /// </summary>
    private bool canBuy;
    private List<IAPProduct> products;
    private string productID;
    private float waitTime;
    private bool waiting;
    private string billingNotSupportedMsg = string.Empty;

    /// <summary>
    /// Time.deltaTime scales with Time.timeScale, so the countdown stops while the game is paused.
    /// For example, with a 10 s wait at 60 fps it runs out after about 600 frames, and the error is
    /// shown once because waiting is cleared.
    /// </summary>
    void Update ()
    {
        if (waiting)
        {
            if (waitTime > 0)
                waitTime -= Time.deltaTime;
            else
            {
                waiting = false;
                NewMenu.Instance.ShowNetworkError(Settings.timedOutMessage);
            }
        }
    }

    public void Purchase(string productID)
    {
        if (PluginsInfo.pluginsEnabled == false)
        {
            return;
        }

        if (PluginsInfo.googleiapEnabled == false)
        {
            return;
        }

        // The wait starts before the billing check, so the unsupported branch below must clear it
        // itself.
        StartWaitingForResponce();
        this.productID = productID;
        if (!inited)
        {
            IAP.init(PluginsInfo.GoogleIABkey);
        }
        else
        {
            if (billingSupported == false)
            {
                waiting = false;
                NewMenu.Instance.ShowNetworkError(Settings.billingNotSupported + ": " + billingNotSupportedMsg);
                return;
            }
            if (canBuy)
            {
                Buy(productID);
            }
        }
    }

    void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
    }

    void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;

        waiting = false;
    }

    void Buy(string productID)
    {
        // Check if this item exists in store.
        bool exist = false;
        for (int i = 0; i < products.Count; i++)
        {
            if (products[i].productId == productID)
            {
                exist = true;
                break;
            }
        }

        if (exist)
        {
            // The wait ends either way. On success, the index of productID in
            // PluginsInfo.productIDs selects the amount in productValues, credited as coins if the
            // ID contains "coins" and as crystals otherwise.
            IAP.purchaseConsumableProduct(productID, (bool didSucceed) =>
            {
                waiting = false;
                if (didSucceed)
                {
                    for (int i = 0; i < PluginsInfo.productIDs.Length; i++)
                    {
                        if (PluginsInfo.productIDs[i] == productID)
                        {
                            if (productID.Contains("coins"))
                                Settings.ChangeCoins(PluginsInfo.productValues[i]);
                            else
                                Settings.ChangeCrystals(PluginsInfo.productValues[i]);
                        }
                    }
                }
                return;
            });
        }
        else
        {
            Debug.Log("product not exist!");
        }
    }

    void RequestProductData(string productID)
    {
        // On a non-empty list the products are cached and the pending product is bought at once; a
        // null or empty list leaves canBuy false.
        IAP.requestProductData(PluginsInfo.productIDs, PluginsInfo.productIDs, (List<IAPProduct> productList) => 
        {
           if (productList != null && productList.Count > 0)
           {
               this.products = productList;
               canBuy = true;
               Buy(productID);
           }
           else
           {
               canBuy = false;
           }
           return;
        });
    }

    void billingSupportedEvent()
    {
        inited = true;
        this.billingSupported = true;
        RequestProductData(productID);
    }

    void billingNotSupportedEvent(string message)
    {
        waiting = false;
        inited = true;
        billingSupported = false;
        billingNotSupportedMsg = message;
        NewMenu.Instance.ShowNetworkError(Settings.billingNotSupported);
    }

    void StartWaitingForResponce()
    {
        waiting = true;
        waitTime = Settings.timeToWaitRespond;
    }
}
