using TSCommon;

namespace PasswordAnalysis.Helpers
{
    /// <summary>
    /// Both methods open the purchase link through ProductLinkMgr; only the link type differs.
    /// </summary>
    public static class BuyProductHelper
    {
        public static void BuyInNxz()
        {
            ProductLinkMgr.Instance().JumpLink(ProductLinkType.NXZ, string.Empty);
        }

        public static void BuyInOther()
        {
            ProductLinkMgr.Instance().JumpLink(ProductLinkType.Other, string.Empty);
        }
    }
}
