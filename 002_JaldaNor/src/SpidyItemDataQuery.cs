using System;
using System.Net;
using Newtonsoft.Json;

namespace JaldaNor
{
    /// <summary>
    /// Fetches one item by id from the gw2spidy API in the background; on success its
    /// SpidyResult&lt;SpidyItemData&gt; becomes Result and the query is finished.
    /// </summary>
    public class SpidyItemDataQuery : APIQuery
    {
        WebClient webClient;

        public SpidyItemDataQuery(int id)
        {
            webClient = new WebClient();
            webClient.Proxy = null;
            webClient.DownloadStringCompleted += webClient_DownloadStringCompleted;
            webClient.DownloadStringAsync(new Uri(Properties.Settings.Default.GW2SpidyBaseUri + GW2SpidyAPI.Version + "/" + GW2SpidyAPI.Format + "/item/" + id));
        }

        void webClient_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            webClient.Dispose();

            if (!e.Cancelled && e.Error == null)
                Finish(JsonConvert.DeserializeObject<SpidyResult<SpidyItemData>>(e.Result));
        }
    }
}
