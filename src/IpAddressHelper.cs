using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Resources;

namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper
{
    /// <summary>
    /// Ip address helpers that are often used
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Ip address")]
    public static class IpAddressHelper
    {
        /// <summary>
        /// Regex used to parse an remote address
        /// </summary>
        private static readonly Regex RemoteLookupRegex = new Regex(@"^([a-zA-Z0-9\.\-\:])*$");

        /// <summary>
        /// Remote address separators
        /// </summary>
        private static readonly char[] RemoteLookupSeparators = new[] { '.', ':', '-' };

        /// <summary>
        /// Returns the error message corresponding to an IP address field
        /// </summary>
        /// <param name="ipaddress">The IP address field to verify</param>
        /// <param name="allowEmpty">Is string.empty value return an error</param>
        /// <returns>Returns the error message corresponding to an IP address field</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Ip address")]
        [SuppressMessage("Microsoft.Globalization", "CA1309", Justification = "Ip address are not localized")]
        public static string GetErrorOnIpAddress(string ipaddress, bool allowEmpty = false)
        {
            // return string.empty => SUCCESS, the IP is correct

            if (ipaddress == null || (!allowEmpty && string.IsNullOrWhiteSpace(ipaddress)))
            {
                // Null always throws here. Blank input throws only when allowEmpty is false;
                // otherwise it is passed on to the format check, which rejects it.
                throw new ArgumentNullException("ipaddress");
            }

            // removing the unwanted 0 at the beginning of the IP field
            ipaddress = RemoveUnwantedZeroOnIpAddressString(ipaddress);

            // IPA12 => incorrect format
            var resultCorrectFormat = ValidateIpField(ipaddress);
            if (!string.IsNullOrEmpty(resultCorrectFormat))
            {
                // The format is checked first, so the result of IPAddress.Parse is only used for
                // addresses that are four fields of 0-255.
                return resultCorrectFormat; // incorrect format
            }

            // is parameter incorrect => exception FormatException
            IPAddress addressIp;
            try
            {
                addressIp = IPAddress.Parse(ipaddress);
            }
            catch (FormatException)
            {
                // IPAddress.Parse throws FormatException on text it cannot read.
                return LocalizationResources.InvalidIpAddressReserved; // ipaddress erroned, reserved
            }
            catch (ArgumentNullException)
            {
                return LocalizationResources.InvalidIpAddressReserved; // ipaddress erroned, reserved
            }

            // address reserved for Loopback => return error
            if (IPAddress.IsLoopback(addressIp))
            {
                // This covers any 127.x.x.x address, as decided by IPAddress.IsLoopback.
                return LocalizationResources.InvalidIpAddressLoopback;
            }

            // address reserved for multicasting => return error
            if (IsClassD(addressIp))
            {
                return LocalizationResources.InvalidIpAddressMulticasting;
            }

            // add reserved for experimental use => return error
            if (IsClassE(addressIp))
            {
                return LocalizationResources.InvalidIpAddressExperimental;
            }

            // no detected error
            return string.Empty; // success
        }

        /// <summary>
        /// Returns the error message corresponding to a SubNet Mask
        /// </summary>
        /// <param name="ipAddress">The IP address</param>
        /// <param name="subnetMask">The IP subnetMask</param>
        /// <returns> Returns the error message corresponding to a SubNet Mask</returns>
        public static string GetErrorOnSubnetMask(string ipAddress, string subnetMask)
        {
            // address 0.0.0.0 && subnet Mask 0.0.0.0 => pass
            // address that is not 0.0.0.0 && subnet mask 0.0.0.0 => error
            if (!ipAddress.Equals("0.0.0.0") && subnetMask.Equals("0.0.0.0"))
            {
                return LocalizationResources.InvalidZeroSubnetMask; // subnet mask should not be 0.0.0.0
            }

            // removing the unwanted 0 at the beginning of the IP field
            subnetMask = RemoveUnwantedZeroOnIpAddressString(subnetMask);

            // IPA12
            var resultCorrectFormat = ValidateIpField(subnetMask);
            if (!string.IsNullOrEmpty(resultCorrectFormat))
            {
                return resultCorrectFormat; // incorrect format
            }

            // subnet mask address is incorrect
            var resultCorrectSubnetMask = IsValidSubnetMask(subnetMask);
            if (!string.IsNullOrEmpty(resultCorrectSubnetMask))
            {
                return resultCorrectSubnetMask; // incorrect format
            }

            return string.Empty; // correct subnet mask
        }

        /// <summary>
        /// Returns the error message corresponding to an IP address field
        /// </summary>
        /// <param name="ipAddress">The IP address</param>
        /// <param name="subnetMask">The IP subnetMask</param>
        /// <returns>Returns the error message corresponding to an IP address field</returns>
        public static string GetErrorOnIpAddressAndSubnetMask(string ipAddress, string subnetMask)
        {
            if (!ipAddress.Equals("0.0.0.0") && !subnetMask.Equals("0.0.0.0"))
            {
                // removing the unwanted 0 at the beginning of the IP field
                ipAddress = RemoveUnwantedZeroOnIpAddressString(ipAddress);
                subnetMask = RemoveUnwantedZeroOnIpAddressString(subnetMask);

                string networkAddress = GetNetworkAddress(ipAddress, subnetMask);

                // the network address cannot be the same as the device address
                if (networkAddress.Equals(ipAddress))
                {
                    return LocalizationResources.InvalidIpAddressNetwork;
                }

                // the broadcast address cannot be the same as the device address
                string broadcastAddress = GetBrodcastAddress(networkAddress, subnetMask);
                if (broadcastAddress.Equals(ipAddress))
                {
                    return LocalizationResources.InvalidIpAddressBroadcast;
                }

                // address should be compatible with the subnet mask
                if (!IsIpAddressCompatibleWithSubnetMask(ipAddress, subnetMask))
                {
                    return LocalizationResources.InvalidIpAdressAndSubnetMask;
                }
            }

            return string.Empty; // success
        }

        /// <summary>
        /// Returns the error message corresponding to a Gateway address
        /// </summary>
        /// <param name="ipAdress">The ip Address </param>
        /// <param name="gateway">The Gateway address</param>
        /// <param name="subnetMask">The subnetMask</param>
        /// <returns>Returns the error message corresponding to a Gateway address</returns>
        public static string GetErrorOnGatewayAddress(string ipAdress, string gateway, string subnetMask)
        {
            // The address and the gateway must share a network under the mask, unless either one
            // is 0.0.0.0. A null argument throws NullReferenceException.
            if (!ipAdress.Equals("0.0.0.0") && !GetNetworkAddress(ipAdress, subnetMask).Equals(GetNetworkAddress(gateway, subnetMask)) && !gateway.Equals("0.0.0.0"))
            {
                return LocalizationResources.InvalidGatwayNetwork; // gateway and network address must have the same network
            }

            return string.Empty; // correct gateway
        }

        /// <summary>
        /// Method to check if the remote lookup contains non allowed character
        /// </summary>
        /// <param name="remoteLookup">the remote lookup address</param>
        /// <returns>error string</returns>
        public static string RemoteLookupError(string remoteLookup)
        {
            // Only letters, digits, '.', ':' and '-' are allowed. An empty string matches and
            // passes. A null argument throws.
            if (!RemoteLookupRegex.IsMatch(remoteLookup))
            {
                return LocalizationResources.InvalidAddressFormat;
            }

            // if the remote lookup ends with . or : or - so the last element is empty
            var finalitem = remoteLookup.Split(RemoteLookupSeparators);
            // Consecutive separators, or one at the start, also produce an empty element and are
            // rejected.
            if (!finalitem.All((s) => !string.IsNullOrEmpty(s)))
            {
                return LocalizationResources.InvalidAddressFormat;
            }

            return string.Empty;
        }

        /// <summary>
        /// Convert an IP string to an unsigned integer (Example: "192.168.0.2" -> 3232235522)
        /// </summary>
        /// <param name="ipAddress">The string containing the IP address</param>
        /// <returns>The converted unsigned integer</returns>
        public static uint ToUint32(string ipAddress)
        {
            // wpf databinding is not able to bind to a unit32 => by default a int32 is requested
            // to binding we have to convert to string

            // Get the address and convert it to an byte array
            ipAddress = RemoveUnwantedZeroOnIpAddressString(ipAddress);
            // This throws FormatException when the text is not an address.
            byte[] addressbytes = IPAddress.Parse(ipAddress).GetAddressBytes();

            // If the OS is litte endianness swap the bytes
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(addressbytes);
            }

            return BitConverter.ToUInt32(addressbytes, 0);
        }

        /// <summary>
        /// Comparison algorithm to be used by sorting functions
        /// </summary>
        /// <param name="ip1">the first IP to compare</param>
        /// <param name="ip2">The second IP for the comparison</param>
        /// <returns>1 if ip1 > ip2, -1 if ip1 &lt; ip2, 0 if ip1 == ip2</returns>
        public static int Compare(string ip1, string ip2)
        {
            // Not Ip 1 and not Ip2
            // keep the same order
            if (!string.IsNullOrEmpty(ValidateIpField(ip1)))
            {
                if (!string.IsNullOrEmpty(ValidateIpField(ip2)))
                {
                    // When both values are invalid, they are compared as strings with
                    // culture-sensitive ordering. Invalid entries sort after valid ones.
                    return ip1.CompareTo(ip2);
                }

                // Ip1 is the bigger value
                return 1;
            }

            // Not Ip 2, Ip1 is inferior
            if (!string.IsNullOrEmpty(ValidateIpField(ip2)))
            {
                // Ip2 is the bigger value
                return -1;
            }

            // Valid Ip, compare them
            return ToUint32(ip1).CompareTo(ToUint32(ip2));
        }

        /// <summary>
        /// Remove the unwanted 0 for the string of a ip address.
        /// </summary>
        /// <param name="ipaddress">the ip address to trim</param>
        /// <returns>the trimmed ip address</returns>
        public static string RemoveUnwantedZeroOnIpAddressString(string ipaddress)
        {
            // Only fields that parse as integers are stripped, so "010" becomes "10". Non-numeric
            // fields are left unchanged.
            var presplitipAddress = ipaddress.Split('.');
            for (int i = 0; i < presplitipAddress.Length; i++)
            {
                int convertedInt;
                if (int.TryParse(presplitipAddress[i], out convertedInt))
                {
                    // At least one character is kept, so "000" becomes "0".
                    while (presplitipAddress[i].StartsWith("0") && (presplitipAddress[i].Length > 1))
                    {
                        presplitipAddress[i] = presplitipAddress[i].Substring(1);
                    }
                }
            }

            return string.Join(".", presplitipAddress);
        }

        /// <summary>
        /// Returns whether an IP address field is valid and if not it returns a message
        /// </summary>
        /// <param name="ipAddress">IP address field</param>
        /// <returns>Returns whether an IP address field is valid and if not it returns a message</returns>
        private static string ValidateIpField(string ipAddress)
        {
            // we assume right syntax
            string errorString = string.Empty;

            // Null passes with an empty result; callers must deal with null themselves.
            if (ipAddress != null)
            {
                // split the address in fields
                var addfields = ipAddress.Split('.');

                // exactly 4 fields when spliting?
                if (addfields.Length != 4)
                {
                    return LocalizationResources.InvalidAddressFormat;
                }

                var addfieldsInt = new int[4];

                // all fields numeric and not empty
                for (int i = 0; i < 4; i++)
                {
                    // empty box?
                    if (string.IsNullOrEmpty(addfields[i]))
                    {
                        return LocalizationResources.BoxEmpty;
                    }

                    // numeric and positive?
                    if (!int.TryParse(addfields[i], out addfieldsInt[i])
                        || (addfieldsInt[i] < 0))
                    {
                        return LocalizationResources.BoxNonNumeric;
                    }

                    // 0-255?
                    if (addfieldsInt[i] > 255)
                    {
                        return LocalizationResources.Box255;
                    }
                }

                //// special case IP = "0.0.0.0"
                if (addfieldsInt[0] == 0)
                {
                    if (addfieldsInt[1] != 0 || addfieldsInt[2] != 0 || addfieldsInt[3] != 0)
                    {
                        return LocalizationResources.Box0;
                    }
                }
            }

            return errorString;
        }

        /// <summary>
        /// Check if it's is a valid SubNetMask - return type string to external compatible with the error IPA framework of control
        /// </summary>
        /// <param name="subnetmask">SubnetMask to check</param>
        /// <returns>is not empty if subnet is incorrect</returns>
        private static string IsValidSubnetMask(string subnetmask)
        {
            // convert to string in binary
            var binaryStreamSub = IpToBinaryString(subnetmask);

            // A valid mask is a run of 1s followed only by 0s. The first 0 must come after the
            // last 1. An all-ones mask has no 0 (IndexOf returns -1) and is rejected, and so is an
            // all-zeros mask. The Length comparison can never be true, because LastIndexOf is
            // always below Length.
            if ((binaryStreamSub.IndexOf('0') <= binaryStreamSub.LastIndexOf('1'))
                   || (binaryStreamSub.LastIndexOf('1') == binaryStreamSub.Length)
                   || binaryStreamSub.Length != 32)
            {
                return LocalizationResources.InvalidSubnetMask;
            }

            return string.Empty;
        }

        /// <summary>
        /// Method to check if the subnet is compatible with the address ip (exemple : ipaddress= 192.168.60.10, subnet = 255.255.255.0)
        /// </summary>
        /// <param name="ipAddress">The ip address to check</param>
        /// <param name="subnetMask">The subnet mask of the ip address</param>
        /// <returns>if the subnet is compatible with the address ip</returns>
        private static bool IsIpAddressCompatibleWithSubnetMask(string ipAddress, string subnetMask)
        {
            IPAddress addressIp;
            IPAddress subIp;
            if (IPAddress.TryParse(ipAddress, out addressIp) && IPAddress.TryParse(subnetMask, out subIp))
            {
                int network1 = 0;
                for (int octetCounter = 0; octetCounter < addressIp.GetAddressBytes().Length; octetCounter++)
                {
                    // The octets of address AND mask are summed. Any non-zero octet makes the sum
                    // non-zero, so this tests only "is the network part non-zero".
                    network1 = network1 + (addressIp.GetAddressBytes()[octetCounter] & subIp.GetAddressBytes()[octetCounter]);
                }

                int network2 = 0;
                for (int octetCounter = 0; octetCounter < addressIp.GetAddressBytes().Length; octetCounter++)
                {
                    // ~ promotes the byte to int; the result is still at most the address octet. A
                    // non-zero sum means the host part is non-zero.
                    network2 = network2 + (addressIp.GetAddressBytes()[octetCounter] & (~subIp.GetAddressBytes()[octetCounter]));
                }

                // Both the network part and the host part must be non-zero.
                return (network1 != 0 && network2 != 0);
            }

            return false;
        }

        /// <summary>
        /// Method to calculate the network address with the ip address and the subnet mask
        /// </summary>
        /// <param name="ipAddress">The ip address</param>
        /// <param name="subnetMask">The subnet mask</param>
        /// <returns>The network address</returns>
        private static string GetNetworkAddress(string ipAddress, string subnetMask)
        {
            // removing the unwanted 0 at the beginning of the IP field
            ipAddress = RemoveUnwantedZeroOnIpAddressString(ipAddress);
            subnetMask = RemoveUnwantedZeroOnIpAddressString(subnetMask);

            IPAddress addressIp;
            IPAddress subIp;
            if (IPAddress.TryParse(ipAddress, out addressIp) && IPAddress.TryParse(subnetMask, out subIp))
            {
                string resultat = string.Empty;
                for (int octetCounter = 0; octetCounter < addressIp.GetAddressBytes().Length; octetCounter++)
                {
                    // The octets are ANDed one at a time and joined with dots, giving
                    // dotted-decimal text with no leading zeros.
                    resultat = resultat + (addressIp.GetAddressBytes()[octetCounter] & subIp.GetAddressBytes()[octetCounter]);

                    if (octetCounter != addressIp.GetAddressBytes().Length - 1)
                    {
                        resultat = resultat + '.';
                    }
                }

                return resultat;
            }

            // An empty string means one of the two inputs did not parse.
            return string.Empty;
        }

        /// <summary>
        /// Method to calculate the brodcast address with a network address and a subnet mask
        /// </summary>
        /// <param name="networkAddress">The network address (ex 192.168.60.0)</param>
        /// <param name="subnetMask">The subnet mask</param>
        /// <returns>The brodcast address</returns>
        private static string GetBrodcastAddress(string networkAddress, string subnetMask)
        {
            IPAddress addressIp;
            IPAddress subIp;
            IPAddress max = IPAddress.Parse("255.255.255.255");

            // removing the unwanted 0 at the beginning of the IP field
            networkAddress = RemoveUnwantedZeroOnIpAddressString(networkAddress);
            subnetMask = RemoveUnwantedZeroOnIpAddressString(subnetMask);

            // first address
            if (IPAddress.TryParse(networkAddress, out addressIp) && IPAddress.TryParse(subnetMask, out subIp))
            {
                string resultat = string.Empty;
                for (int octetCounter = 0; octetCounter < addressIp.GetAddressBytes().Length; octetCounter++)
                {
                    // XOR with 255 inverts the mask octet, and OR sets all host bits. Example: 60
                    // | (255 ^ 255) = 60, and 0 | (0 ^ 255) = 255.
                    resultat = resultat + (addressIp.GetAddressBytes()[octetCounter] | (subIp.GetAddressBytes()[octetCounter] ^ max.GetAddressBytes()[octetCounter]));

                    if (octetCounter != addressIp.GetAddressBytes().Length - 1)
                    {
                        resultat = resultat + '.';
                    }
                }

                return resultat;
            }

            return string.Empty;
        }

        /// <summary>
        /// Check if the address ip is of class D
        /// </summary>
        /// <param name="addressIp">The ip address to check</param>
        /// <returns>is of class D</returns>
        private static bool IsClassD(IPAddress addressIp)
        {
            // The top four bits 1110 mean the first octet is 224-239.
            int octetValue = addressIp.GetAddressBytes()[0] >> 4;
            return octetValue == 14;
        }

        /// <summary>
        /// Check if the address ip is of class E
        /// </summary>
        /// <param name="addressIp">The ip address to check</param>
        /// <returns>is of class E</returns>
        private static bool IsClassE(IPAddress addressIp)
        {
            // The top four bits 1111 mean the first octet is 240-255, which includes
            // 255.255.255.255.
            int octetValue = addressIp.GetAddressBytes()[0] >> 4;
            return octetValue == 15;
        }

        /// <summary>
        /// Transform an IP in a binary string
        /// </summary>
        /// <param name="addressIp">Ip to transform</param>
        /// <returns>Binary string Example 192.168.60.2 =>"11000000101010000011110000000010"</returns>
        private static string IpToBinaryString(string addressIp)
        {
            // removing the unwanted 0 at the beginning of the IP field
            addressIp = RemoveUnwantedZeroOnIpAddressString(addressIp);

            // binary string of the subnet
            var ipAddress = IPAddress.Parse(addressIp);
            var bytes = ipAddress.GetAddressBytes();

            // Each byte becomes exactly 8 binary digits, so a valid IPv4 address always gives 32
            // characters.
            return bytes.Aggregate(string.Empty, (current, b) => current + Convert.ToString(b, 2).PadLeft(8, '0'));
        }
    }
}
