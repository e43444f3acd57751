// Stand-in for the app store's in-app billing service: no store is reachable here, so every purchase
// request is written to the log and answered unpaid.
using System;
using UnityEngine;

public interface IInAppBillingService
{
    void Purchase(string productId, Action<bool> onAnswer);
}

public static class InAppBilling
{
    private class UnpaidBillingService : IInAppBillingService
    {
        public void Purchase(string productId, Action<bool> onAnswer)
        {
            Debug.Log("Billing: purchase of " + productId + " requested, answered unpaid");
            onAnswer(false);
        }
    }

    public static IInAppBillingService Service = new UnpaidBillingService();

    public static void Purchase(string productId, Action<bool> onAnswer) { Service.Purchase(productId, onAnswer); }
}
