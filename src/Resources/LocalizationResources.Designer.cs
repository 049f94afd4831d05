namespace JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Resources {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizationResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizationResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.Automation.SoMachineBasic.Common.CommonHelper.Resources.L" +
                            "ocalizationResources", typeof(LocalizationResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 0..
        /// </summary>
        internal static string Box0 {
            get {
                return ResourceManager.GetString("Box0", resourceCulture);
            }
        }

        /// <summary>
        ///   Recherche une chaîne localisée semblable à 255..
        /// </summary>
        internal static string Box255 {
            get {
                return ResourceManager.GetString("Box255", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value cannot be empty..
        /// </summary>
        internal static string BoxEmpty {
            get {
                return ResourceManager.GetString("BoxEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value must be a number..
        /// </summary>
        internal static string BoxNonNumeric {
            get {
                return ResourceManager.GetString("BoxNonNumeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The entered data is wrong. The expected format is A.A.A.Awhere A is a number between 0..
        /// </summary>
        internal static string InvalidAddressFormat {
            get {
                return ResourceManager.GetString("InvalidAddressFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} should not have the same Value..
        /// </summary>
        internal static string InvalidAlreadyUsedGatway {
            get {
                return ResourceManager.GetString("InvalidAlreadyUsedGatway", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Gateway Address should not have the same Network address, i.e. the bits
        ///determined by the Subnet mask should not be all zero or all one..
        /// </summary>
        internal static string InvalidGatwayNetwork {
            get {
                return ResourceManager.GetString("InvalidGatwayNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The host ID should not be all zero or all 255..
        /// </summary>
        internal static string InvalidIpAddressAllNetwork {
            get {
                return ResourceManager.GetString("InvalidIpAddressAllNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value you entered is invalid. 
        ///Any IPv4 address with the first 8 bits set to 255 is reserved for the broadcast address..
        /// </summary>
        internal static string InvalidIpAddressBroadcast {
            get {
                return ResourceManager.GetString("InvalidIpAddressBroadcast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value you entered is invalid. 
        ///Any IPv4 address with the first 8 bits set to 240 is reserved for future use..
        /// </summary>
        internal static string InvalidIpAddressExperimental {
            get {
                return ResourceManager.GetString("InvalidIpAddressExperimental", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value you entered is invalid. 
        ///Any IPv4 address with the first 8 bits set to 127 is reserved for loopback addressing..
        /// </summary>
        internal static string InvalidIpAddressLoopback {
            get {
                return ResourceManager.GetString("InvalidIpAddressLoopback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The value you entered is invalid. 
        ///Any IPv4 address with the first 8 bits set to 244 is reserved for multicast addresses..
        /// </summary>
        internal static string InvalidIpAddressMulticasting {
            get {
                return ResourceManager.GetString("InvalidIpAddressMulticasting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You cannot use the network id as an IP address.
        ///The value you entered is invalid..
        /// </summary>
        internal static string InvalidIpAddressNetwork {
            get {
                return ResourceManager.GetString("InvalidIpAddressNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You have entered an address that is reserved for future unrestricted
        ///use..
        /// </summary>
        internal static string InvalidIpAddressReserved {
            get {
                return ResourceManager.GetString("InvalidIpAddressReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The IP Address and the Subnet Mask should not have 0 & 255 in the same place and both the places should not have 255. If both the places have 255 then it is a Broadcast address. Example : IP Address : 255.225.112.40 and Subnet Mask : 255.255.255.0 (Not valid)..
        /// </summary>
        internal static string InvalidIpAdressAndSubnetMask {
            get {
                return ResourceManager.GetString("InvalidIpAdressAndSubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The subnet mask you entered is invalid..
        /// </summary>
        internal static string InvalidSubnetMask {
            get {
                return ResourceManager.GetString("InvalidSubnetMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A subnet should not be 0.0.0.0..
        /// </summary>
        internal static string InvalidZeroSubnetMask {
            get {
                return ResourceManager.GetString("InvalidZeroSubnetMask", resourceCulture);
            }
        }
    }
}
