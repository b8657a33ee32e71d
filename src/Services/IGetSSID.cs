/*
 * Declares a single method that returns the SSID as a string, implemented elsewhere.
 */
namespace NetSpeed2.Services
{
    public interface IGetSSID
    {
        string GetSSID();
    }
}
