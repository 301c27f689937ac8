using TSCommon;

namespace PasswordAnalysis.Helpers
{
    /// <summary>
    /// Both methods open the purchase link through LogManager; only the link type differs.
    /// </summary>
    public static class BuyProductHelper
    {
        public static void BuyInNxz()
        {
            LogManager.Instance().JumpLink(ProductLinkType.NXZ, string.Empty);
        }

        public static void BuyInOther()
        {
            LogManager.Instance().JumpLink(ProductLinkType.Other, string.Empty);
        }
    }
}
