// Stand-in for the licence's USB serial check, a device that cannot be had here. It is a licence
// check: it always refuses, and nothing may make it pass.
public static class UsbSettings
{
    public static bool CheckAccessSerialNumbers(string drive, string serial)
    {
        return false;
    }
}
