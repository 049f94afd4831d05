using System.Xml;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonCore.Xml
{
    /// <summary>
    /// XmlDocument that resolves no external entity or DTD.
    /// </summary>
    public class XmlDocumentSecure : XmlDocument
    {
        public XmlDocumentSecure()
        {
            XmlResolver = null;
        }
    }
}
