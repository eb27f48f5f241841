/*
 * Address helpers: the first IPv4 address resolved for this host's name, blocking on the async DNS
 * call, or null if none; and the loopback address.
 */
using System.Net;
using System.Net.Sockets;


    public class Utility
    {
        public static IPAddress GetLocalIP()
        {
            string hostName = Dns.GetHostName();
            var task = Dns.GetHostAddressesAsync(hostName);
            task.Wait();
            IPAddress[] iparr = task.Result;
            foreach (IPAddress address in iparr)
            {
                // The first IPv4 address in resolver order is returned, whichever interface it
                // belongs to.
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    return address;
                }
            }
            return null;
        }

    public static IPAddress GetCycleBackIP()
    {
        return IPAddress.Parse("127.0.0.1");
    }


}
