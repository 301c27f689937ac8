// Stand-in for the outside licence wrapper DllWrapper.Register: the result codes of the licence service.
namespace DllWrapper.Register
{
    public enum RegisterResult
    {
        OK,
        Unregistered,
    }
}
