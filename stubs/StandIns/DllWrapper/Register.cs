// Stand-in for the outside licence wrapper DllWrapper.Register: the result codes of the licence service.
namespace DllWrapper.Register
{
    public enum RegisterResult
    {
        OK,
        Unregistered,
        FAILED_STATE_CODE_ONE,
        FAILED_STATE_CODE_TWO,
        FAILED_STATE_CODE_THREE,
        FAILED_STATE_CODE_FOUR,
        FAILED_STATE_CODE_FIVE,
        FAILED_NET_INVALID,
    }
}
