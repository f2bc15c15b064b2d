/*
 * Restores earlier purchases through the Codeless IAP listener, picking the restore call for the
 * running platform and store. GameUI's blocker is shown first. OnTransactionsRestored later hides
 * it and shows a success or failure popup once a store reports back. Windows, Apple, Samsung and
 * CloudMoolah each use their own extension from the listener's ExtensionProvider. CloudMoolah's
 * state is reduced to a boolean before the shared handler runs. Any other platform logs a
 * warning and reports a failed restore.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class RestoreIAP : MonoBehaviour
{

    public void Restore()
    {
        GameUI.Instance.ToggleBlocker(true);
        // We are in windows store
        if (Application.platform == RuntimePlatform.WSAPlayerX86 ||
             Application.platform == RuntimePlatform.WSAPlayerX64 ||
             Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IMicrosoftExtensions>().RestoreTransactions();
        }
        // We are in iOS or tvOS store
        else if(Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.tvOS)
        {
            // Callback is return right after this line meaning it doesn't know whether user cancels the restoration or not.
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
        }
        // We are in Samsung store
        else if (Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps)
        {
            // Samsung is recognised from the appStore set on StandardPurchasingModule, not from
            // the platform alone, and it shares the Apple completion handler.
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<ISamsungAppsExtensions>().RestoreTransactions(OnTransactionsRestored);
        }
        // We are in CloudMoolah store
        else if (Application.platform == RuntimePlatform.Android && StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IMoolahExtension>().RestoreTransactionID((restoreTransactionIDState) => {
                // Any state other than RestoreFailed or NotKnown counts as success.
                OnTransactionsRestored(restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed &&
                    restoreTransactionIDState != RestoreTransactionIDState.NotKnown);
            });
        }
        else
        {
            Debug.LogWarning(Application.platform.ToString() +
                " is not a supported platform for the Codeless IAP restore button");
            OnTransactionsRestored(false);
        }
    }

    public void OnTransactionsRestored(bool success)
    {
        // Hides the blocker before either popup appears.
        GameUI.Instance.ToggleBlocker(false);
        if (success)
        {
            GameUI.Instance.popUpPanel.BringInPopup("TRANSACTIONS HAVE BEEN RESTORED.", "HURRAY!", false, 0);
        }
        else
        {
            GameUI.Instance.popUpPanel.BringInPopup("UNFORTUNATLY TRANSACTIONS CANNOT BE RESTORED AT THIS TIME.", "SORRY", false, 0);
        }
    }
}
