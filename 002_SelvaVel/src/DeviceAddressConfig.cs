using System.Net;
using System.Xml;

/// <summary>
/// The addresses of the field devices, from ./Config/DeviceAddressConfig.xml:
/// &lt;device name="EP_MAGZINE1" ip="…" port="…"/&gt; for each end point of GateManager.
/// </summary>
public static class DeviceAddressConfig
{
    public static IPEndPoint GetEndPoint(string name)
    {
        string filePath = "./Config/DeviceAddressConfig.xml";
        if (!System.IO.File.Exists(filePath))
        {
            throw new System.Exception("file not found : " + filePath);
        }
        XmlDocument doc = new XmlDocument();
        doc.Load(filePath);
        foreach (XmlElement device in doc.DocumentElement.GetElementsByTagName("device"))
        {
            if (device.GetAttribute("name") == name)
            {
                return new IPEndPoint(IPAddress.Parse(device.GetAttribute("ip")), int.Parse(device.GetAttribute("port")));
            }
        }
        throw new System.Exception(name + " is not in " + filePath);
    }
}
