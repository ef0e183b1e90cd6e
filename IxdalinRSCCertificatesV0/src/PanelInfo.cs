/*
 * Data classes carried inside a SecurityCertificate and written with it by XmlSerializer: panel
 * names and passcodes, one panel user, and proxy connection settings. PanelInfo's name lists are
 * written as wrapper elements with one Name child per entry. PanelUser cleans up its passcode and
 * name as they are set, so values read from XML come back already trimmed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Ixdalin.RSC.CertificatesV0
{
    public class PanelInfo
    {
        /// <summary>
        /// The lists start empty rather than null, so callers can add names without a null check.
        /// </summary>
        public PanelInfo()
        {
            AreaNames = new List<string>();
            DoorNames = new List<string>();
            OutputNames = new List<string>();
        }

        [XmlArray("AreaNames")]
        [XmlArrayItem("Name")]
        public List<string> AreaNames { get; set; }

        [XmlArray("DoorNames")]
        [XmlArrayItem("Name")]
        public List<string> DoorNames { get; set; }

        [XmlArray("OutputNames")]
        [XmlArrayItem("Name")]
        public List<string> OutputNames { get; set; }

        public string RpsPasscode { get; set; }
        public string AutomationPasscode { get; set; }
        public string ApplicationPasscode { get; set; }

        /// <summary>
        /// Never written to or read from XML, so a loaded PanelInfo holds false here until code
        /// sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsConfiguredToSupportProtocol { get; set; }
    }

    public class PanelUser
    {
        private string _passcode;
        private string _userName;

        public PanelUser()
        {
        }

        public PanelUser(int userIndex, string passcode, string userName)
        {
            UserIndex = userIndex;
            Passcode = passcode;
            UserName = userName;
        }

        public int UserIndex { get; set; }
        public string Passcode {
            get
            {
                return _passcode;
            }
            set
            {
                // Only trailing 'F' characters are stripped, so "1234FF" is stored as "1234" and
                // "F12" is unchanged. A null value throws, because TrimEnd is called on it.
                _passcode = value.TrimEnd(new[] { 'F' });
            }
        }
        public string UserName {
            get
            {
                return _userName;
            }
            set
            {
                // Trailing spaces are removed, so a padded "ADMIN   " is stored as "ADMIN". Null
                // throws here as well.
                _userName = value.TrimEnd(new[] { ' ' });
            }
        }

        public override string ToString()
        {
            return String.Format("UserIndex: {0}, UserName: {1}", UserIndex, UserName);
        }
    }

    public class ProxyConnectionData
    {
        public ProxyConnectionData()
        {
            // The string fields start empty rather than null. PanelCellularId, Port and UseVpn
            // keep their defaults of 0 and false.
            PanelGuid = string.Empty;
            Meid = string.Empty;
            PhoneNumber = string.Empty;
            IpAddress = string.Empty;
        }

        public virtual int PanelCellularId { get; set; }
        public virtual string PanelGuid { get; set; }
        public virtual string Meid { get; set; }
        public virtual string PhoneNumber { get; set; }
        public virtual string IpAddress { get; set; }
        public virtual int Port { get; set; }
        public virtual bool UseVpn { get; set; }
    }
}
