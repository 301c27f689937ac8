// Stand-in for the outside PluginInterface contract between a host program and its plug-ins: the services the
// host hands to a plug-in (links, its window and navigation, the licence). The host implements them.
using System.Windows;
using PluginInterface.Enum;

namespace PluginInterface.Enum
{
    public enum ProductLinkType
    {
        ProductDoc,
    }
}

namespace PluginInterface.CBS
{
    public interface ICbs
    {
        /// <summary>Opens the product's link of this type; source names where it was asked for.</summary>
        void JumpLink(ProductLinkType type, string source);
    }
}

namespace PluginInterface.Native
{
    public interface INative
    {
        /// <summary>The host window that shows the plug-in.</summary>
        Window GetCurrentWindow();

        /// <summary>Hands control back to the host page of this name ("Home").</summary>
        void NativeTo(string page);
    }
}

namespace PluginInterface.Register
{
    public interface IRegister
    {
        bool IsRegisted { get; }

        void ShowRegisterDialog();
    }
}
