/*
 * Sends Google Play purchase receipts to PlayFab for validation. ProcessPurchase unwraps the Unity
 * IAP receipt and, only on Android, extracts the Google Play json and signature, saves them with
 * the product id in PlayerPrefs, then calls ValidateGooglePlayPurchase. Both PlayFab handlers
 * clear the saved values, so they remain only while no validation reply has arrived. That lets
 * ResendPurchase retry an unconfirmed receipt later without callbacks.
 */
using System;
using System.Diagnostics;
using PlayFab;
using PlayFab.Internal;
using PlayFab.ClientModels;
using UnityEngine;
using MIVEFEN.LitJson;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public static class PlayFabPurchase
    {
		[Conditional("DEBUG_LOGS")]
		private static void Log(string text)
		{
		}

		/// <summary>
		/// The receipt must be JSON with a Payload string; a missing key makes the Dictionary
		/// indexer throw. On other platforms nothing is validated and neither callback runs.
		/// </summary>
		public static void ProcessPurchase(PurchaseEventArgs args, Action<ValidateGooglePlayPurchaseResult> OnSuccess, Error OnFail)
		{
            #region "Google Play Purchase"
            var receipt = JsonMapper.ToObject<Dictionary<string, string>>(args.purchasedProduct.receipt);
            var payload = receipt["Payload"];

            // For Google Pay store, "Payload" in IAPDemo.cs contains productInformation,
            // which can be logged and parsed here.
            if (Application.platform == RuntimePlatform.Android)
            {
                var productInformation = JsonMapper.ToObject<Dictionary<string, string>>(payload);
                string json = productInformation["json"];
                string sig = productInformation["signature"];

                // Saved before the request so ResendPurchase can retry if no reply arrives, for
                // example after the app closes.
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", json);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", sig);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", args.purchasedProduct.definition.id);

                ValidateGooglePlayPurchase(json, sig, OnSuccess, OnFail);
            }
            #endregion
        }

        /// <summary>
        /// Same steps as the other overload, for a receipt string and product id supplied directly.
        /// </summary>
        public static void ProcessPurchase(string receipt, string productId, Action<ValidateGooglePlayPurchaseResult> OnSuccess, Error OnFail)
        {
            #region "Google Play Purchase"
            var d_receipt = JsonMapper.ToObject<Dictionary<string, string>>(receipt);
            var payload = d_receipt["Payload"];

            // For Google Pay store, "Payload" in IAPDemo.cs contains productInformation,
            // which can be logged and parsed here.
            if (Application.platform == RuntimePlatform.Android)
            {
                var productInformation = JsonMapper.ToObject<Dictionary<string, string>>(payload);
                string json = productInformation["json"];
                string sig = productInformation["signature"];

                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", json);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", sig);
                PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", productId);
                ValidateGooglePlayPurchase(json, sig, OnSuccess, OnFail);
            }
            #endregion
        }

        /// <summary>
        /// Retries only when a saved receipt exists. Nothing is reported back because both
        /// callbacks are null, and the saved product id is not sent.
        /// </summary>
        public static void ResendPurchase()
        {
            var gpJson = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            if (!string.IsNullOrEmpty(gpJson))
            {
                var gpSig = PlayerPrefs.GetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
                ValidateGooglePlayPurchase(gpJson, gpSig, null, null);
            }
        }

        /// <summary>
        /// When CheckAccess fails, no request is made and the saved receipt stays in PlayerPrefs
        /// for a later ResendPurchase.
        /// </summary>
        private static void ValidateGooglePlayPurchase(string receiptJson, string signature, Action<ValidateGooglePlayPurchaseResult> OnSuccess, Error OnFail)
        {
            var error = PlayFabHelper.CheckAccess();
            if (error == ErrorType.None)
            {
                var request = new ValidateGooglePlayPurchaseRequest() { ReceiptJson = receiptJson, Signature = signature };
                PlayFabClientAPI.ValidateGooglePlayPurchase(request,
                                                            ValidateGooglePlayPurchaseSuccess,
                                                            ValidateGooglePlayPurchaseFail, new object[] { OnSuccess, OnFail });
            }
            else
            {
                if (OnFail != null)
                    OnFail(error, string.Empty);
            }
        }

        private static void ValidateGooglePlayPurchaseSuccess(ValidateGooglePlayPurchaseResult result)
        {
            // Cleared before the callback runs, whatever the CustomData shape.
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", string.Empty);

            object[] data = result.CustomData as object[];
            if (data != null && data.Length == 2)
            {
                var callback = data[0] as Action<ValidateGooglePlayPurchaseResult>;
                if (callback != null)
                    callback(result);
            }
        }

        private static void ValidateGooglePlayPurchaseFail(PlayFabError error)
        {
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpJson", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "gpSig", string.Empty);
            PlayerPrefs.SetString(PlayFabHelper.prefixPlayerPref + "id", string.Empty);

            object[] data = error.CustomData as object[];
            if (data != null && data.Length == 2)
            {
                var callback = data[1] as Error;
                if (callback != null)
                {
                    // ReceiptAlreadyUsed is reported as its own ErrorType with no message; other
                    // errors carry PlayFab's message.
                    if (error.Error == PlayFabErrorCode.ReceiptAlreadyUsed)
                    {
                        callback(ErrorType.ReceiptAlreadyUsed, string.Empty);
                    }
                    else
                    {
                        callback(ErrorType.PlayFab, error.ErrorMessage);
                    }
                }
            }
        }
    }
}
