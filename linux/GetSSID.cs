using System.Linq;
using System.Net.NetworkInformation;
using NetSpeed2.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(NetSpeed2.Linux.GetSSID))]
namespace NetSpeed2.Linux
{
    /// <summary>
    /// The name of the network the machine is on: here the name of the up, non-loopback interface
    /// that has a gateway, or an empty string when there is none.
    /// </summary>
    public class GetSSID : IGetSSID
    {
        string IGetSSID.GetSSID() => NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && n.GetIPProperties().GatewayAddresses.Count > 0)?.Name ?? string.Empty;
    }
}
