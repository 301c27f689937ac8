using System;
using System.IO;
using System.Windows;
using IxdeNia.Helpers.Context;
using IxdeNia.Models;
using Newtonsoft.Json;

namespace IxdeNia.Helpers
{
    /// <summary>
    /// The window measures of the purchase dialogs, from the "EmbeddedPurchases" section of
    /// TSConfig.json in the program folder; without it a 40 px title bar and square corners.
    /// </summary>
    public static class TSResourceResetHelper
    {
        private static readonly EmbeddedPurchase Style = ReadStyle();

        public static double TitleHeight => Style?.WinTopHeight ?? 40;

        public static CornerRadius WinCornerRadius => new CornerRadius(Style?.WinCornerRadius ?? 0);

        private static EmbeddedPurchase ReadStyle()
        {
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TSConfig.json");
                return File.Exists(path) ? JsonConvert.DeserializeObject<StyleResource>(File.ReadAllText(path))?.EmbeddedPurchases : null;
            }
            catch (Exception ex)
            {
                AidedBase.LogProt?.Error("TSResourceResetHelper:", ex);
                return null;
            }
        }
    }
}
