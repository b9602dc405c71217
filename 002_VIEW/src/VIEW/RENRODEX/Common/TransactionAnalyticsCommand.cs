/*
 * Reports a purchase once per install, choosing the channel by platform. On iOS it calls a
 * transaction server with client, price and campaign data. On Android it sends only the order ID
 * to that server when the store is AppStore.XiaomiMiPay, and otherwise logs a transaction to all
 * analytics services. The dev environment skips reporting. The PlayerPrefs flag
 * SUBSCRIBE_ANALYTICS_SENT gates every report and is set only by a server response handler, so the
 * analytics path leaves it unset.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using System;
using UnityEngine.Purchasing;
namespace VIEW.RENRODEX.Common
{
    public class TransactionAnalyticsCommand : ShellCommand 
    {
        /// <summary>
        /// These are five positional args after the command name, in this order. ArgParse rejects
        /// any other count, or a price that does not convert to double.
        /// </summary>
        class MyArgs {
            [ShellArg(1)]
            public string transactionID;
            [ShellArg(2)]
            public string affiliation;
            [ShellArg(3)]
            public double price;
            [ShellArg(4)]
            public string currency;
            [ShellArg(5)]
            public string product;
        }
        private MyArgs myArgs;

        [Inject]
        public EnvModel envModel {get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService Analytics { get; set; }

        [Inject]
        public IDownloadService Download { get; set;}
        [Inject]
        public EnvModel Env{ get; set;}

        public override void ShellExec (string[] args)
        {
            myArgs = ArgParse<MyArgs>(args);
            // The args are parsed before this check, so malformed args still raise an argument
            // error in dev.
            if(this.Env.name=="dev"){
                return;
            }
            if(PlayerPrefs.GetInt("SUBSCRIBE_ANALYTICS_SENT", 0) == 0){
                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {   
                    // The price is formatted with the invariant culture, so the decimal separator
                    // is always a dot: 4.99, never 4,99.
                    ReportTransactionToServer(Env.user_id, myArgs.transactionID, myArgs.price.ToString(System.Globalization.CultureInfo.InvariantCulture), myArgs.currency);
                }
                else if(Application.platform == RuntimePlatform.Android)
                {
                    if(StandardPurchasingModule.Instance().appStore == AppStore.XiaomiMiPay)
                    {   
                        ReportTransactionToServerXiaomi(myArgs.transactionID);
                    }
                    else
                    {   
                        ReportTransactionToAnalytics(myArgs.product, myArgs.affiliation, myArgs.price);
                    }
                }
            }
        }

        static DownloadService.callback kw;
        public static void ReportTransactionToServerXiaomi(string transactionID)
        {
            // The transaction ID is appended as the orderId query parameter to the server URL
            // configured in Globals.
            string postURL = Globals.Instance.Get<string>("sheet.config.transaction_server_url.value") + "?orderId=" + transactionID;
            Debug.Log("Sending transaction: "+postURL);
            DownloadService.instance.Request(postURL, HandleXiaomiResponse, OperationImportance.NOT_NECESSARY);
        }

        private static void HandleXiaomiResponse(string response)
        {
            // Only a null response counts as failure here, so an empty body still marks the report
            // as sent.
            if (response == null)
            {
                Debug.Log("Server error!");
                return;
            }
            PlayerPrefs.SetInt("SUBSCRIBE_ANALYTICS_SENT", 1);
            PlayerPrefs.Save();
        }

        private void ReportTransactionToServer(string clientID, string originalTransactionID, string price, string currency)
        {
            // Query parameters are cid for the client ID, otid for the transaction, pri for the
            // price and cur for the currency. cmp and src carry the campaign and source read from
            // the Globals env.analytics keys.
            string postURL = Globals.Instance.Get<string>("sheet.config.transaction_server_url.value") + "?" 
            + "cid=" + clientID + "&"
            + "otid=" + originalTransactionID + "&"
            + "pri=" + price + "&"
            + "cur=" + currency + "&"
            + "cmp=" + Globals.Instance.Get<string>("env.analytics.utm_campaign") + "&"
            + "src=" + Globals.Instance.Get<string>("env.analytics.utm_source");

            Download.Request(postURL, HandleServerResponse, OperationImportance.NOT_NECESSARY);
        }

        private void HandleServerResponse(string response)
        {
            // An empty or null response leaves the flag unset, so a later execution reports again.
            if (String.IsNullOrEmpty(response))
            {
                Debug.LogWarning("Couldn't send transaction!");
                return;
            }

            PlayerPrefs.SetInt("SUBSCRIBE_ANALYTICS_SENT", 1);
            PlayerPrefs.Save();
        }
        /// <summary>
        /// An exception from the analytics call is wrapped with a note and logged instead of being
        /// propagated out of ShellExec.
        /// </summary>
        private void ReportTransactionToAnalytics(string transactionID, string affiliation, double price) 
        {
            try 
            {
                Analytics.LogTransaction(transactionID, affiliation, price, 0, 0, null);
            }
            catch (Exception e)
            {
                string message = "Caught: analytics missing";
                Exception fancyException = new Exception(message, e);
                Debug.LogException(fancyException);
            }
        }
    }
    
}
