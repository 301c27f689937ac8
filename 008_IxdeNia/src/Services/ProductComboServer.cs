/*
 * Loads the list of purchasable combos for the configured product. The constructor, reached
 * through GetInstance, sends pid and use_type to the goods address and deserializes the reply
 * straight into _getCombos as a JSON array. An empty reply is retried once. If both attempts are
 * empty, or anything throws, _getCombos stays the empty list set at the start.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;

namespace IxdeNia.Services
{
    public class ProductComboServer
    {
        public List<Models.Combo> _getCombos { get; set; } = new List<Models.Combo>();
        private readonly string address = "/api/v1/goods";
        private Dictionary<string, string> _paramenter = new Dictionary<string, string>();
        private ProductComboServer()
        {
            InitServer();
        }
        public static ProductComboServer GetInstance()
        {
            return new ProductComboServer();
        }
        private void InitServer()
        {
            // Starting from an empty list means callers get a list, not null, when the request
            // fails.
            _getCombos = new List<Models.Combo>();
            
            try
            {
                Helpers.Context.AidedBase.LogProt?.Info("ProductComboServer Init");
                int pid = Helpers.Context.AidedBase.ProductMinPid;
                // A zero pid is only logged, and the request still goes out with pid 0.
                if (pid == 0)
                {
                    Helpers.Context.AidedBase.LogProt?.Info(string.Format("ProductMinPid :{0}",pid));
                }
                var help = new Helpers.Context.HttpHelperBase();
                _paramenter.Add("pid", pid.ToString());
                _paramenter.Add("use_type", "3");
                // This uses GetHttpUrlStitch, not the GetHttpUrlStitchCommon used by the cart,
                // order and SMS requests.
                string request = Helpers.Context.AidedBase.GetHttpUrlStitch(address);
                string jsonPatamenter = Helpers.Context.AidedBase.GetHttpPatamenter(_paramenter);
                var returnvaule = help.GetProduct(request,jsonPatamenter);
                if (!String.IsNullOrEmpty(returnvaule))
                {
                    _getCombos = JsonConvert.DeserializeObject<List<Models.Combo>>(returnvaule);
                }
                else
                {
                    // The single retry repeats the same URL and parameters with no delay between
                    // attempts.
                    returnvaule = help.GetProduct(request, jsonPatamenter);
                    if (!String.IsNullOrEmpty(returnvaule))
                    {
                        _getCombos = JsonConvert.DeserializeObject<List<Models.Combo>>(returnvaule);
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Context.AidedBase.LogProt?.Error("ProductComboServer:", ex);
            }
        }
    }
}
