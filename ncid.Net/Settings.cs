namespace ncid.Net
{
    /// <summary>
    /// The program's settings. Each is user-scoped, so Save keeps it in the user's settings file.
    /// Server points at this machine: an empty one makes FindNcidServer try every gateway.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Each value is assigned before the save: Mono writes a value that still is its default as
        /// an empty one, and Server, for one, would then read back empty.
        /// </summary>
        public override void Save()
        {
            foreach (global::System.Configuration.SettingsProperty property in this.Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AreaCode
        {
            get
            {
                return ((string)(this["AreaCode"]));
            }
            set
            {
                this["AreaCode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MDY")]
        public string CIDFormat
        {
            get
            {
                return ((string)(this["CIDFormat"]));
            }
            set
            {
                this["CIDFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CountryCode
        {
            get
            {
                return ((string)(this["CountryCode"]));
            }
            set
            {
                this["CountryCode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point DataWindowLocation
        {
            get
            {
                return ((global::System.Drawing.Point)(this["DataWindowLocation"]));
            }
            set
            {
                this["DataWindowLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("705, 494")]
        public global::System.Drawing.Size DataWindowSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["DataWindowSize"]));
            }
            set
            {
                this["DataWindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int ExitTimeOut
        {
            get
            {
                return ((int)(this["ExitTimeOut"]));
            }
            set
            {
                this["ExitTimeOut"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HideOnFullScreen
        {
            get
            {
                return ((bool)(this["HideOnFullScreen"]));
            }
            set
            {
                this["HideOnFullScreen"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InternationalPrefix
        {
            get
            {
                return ((string)(this["InternationalPrefix"]));
            }
            set
            {
                this["InternationalPrefix"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0001-01-01")]
        public global::System.DateTime LastCall
        {
            get
            {
                return ((global::System.DateTime)(this["LastCall"]));
            }
            set
            {
                this["LastCall"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LineNumberFilter
        {
            get
            {
                return ((string)(this["LineNumberFilter"]));
            }
            set
            {
                this["LineNumberFilter"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public byte LineNumberFormat
        {
            get
            {
                return ((byte)(this["LineNumberFormat"]));
            }
            set
            {
                this["LineNumberFormat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LocalPrefix
        {
            get
            {
                return ((string)(this["LocalPrefix"]));
            }
            set
            {
                this["LocalPrefix"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LogDirectory
        {
            get
            {
                return ((string)(this["LogDirectory"]));
            }
            set
            {
                this["LogDirectory"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LongDistancePrefix
        {
            get
            {
                return ((string)(this["LongDistancePrefix"]));
            }
            set
            {
                this["LongDistancePrefix"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 100")]
        public global::System.Drawing.Point MainWindowLocation
        {
            get
            {
                return ((global::System.Drawing.Point)(this["MainWindowLocation"]));
            }
            set
            {
                this["MainWindowLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600, 400")]
        public global::System.Drawing.Size MainWindowSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["MainWindowSize"]));
            }
            set
            {
                this["MainWindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NONE")]
        public string Ncid_NoMsg
        {
            get
            {
                return ((string)(this["Ncid_NoMsg"]));
            }
            set
            {
                this["Ncid_NoMsg"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NO NAME")]
        public string Ncid_NoName
        {
            get
            {
                return ((string)(this["Ncid_NoName"]));
            }
            set
            {
                this["Ncid_NoName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int PhoneBookSorting
        {
            get
            {
                return ((int)(this["PhoneBookSorting"]));
            }
            set
            {
                this["PhoneBookSorting"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3333")]
        public int Port
        {
            get
            {
                return ((int)(this["Port"]));
            }
            set
            {
                this["Port"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RingLoop
        {
            get
            {
                return ((bool)(this["RingLoop"]));
            }
            set
            {
                this["RingLoop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RingPhoneSound
        {
            get
            {
                return ((bool)(this["RingPhoneSound"]));
            }
            set
            {
                this["RingPhoneSound"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RingPhoneSoundFile
        {
            get
            {
                return ((string)(this["RingPhoneSoundFile"]));
            }
            set
            {
                this["RingPhoneSoundFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int RingPhoneVolume
        {
            get
            {
                return ((int)(this["RingPhoneVolume"]));
            }
            set
            {
                this["RingPhoneVolume"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("127.0.0.1")]
        public string Server
        {
            get
            {
                return ((string)(this["Server"]));
            }
            set
            {
                this["Server"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpMailFrom
        {
            get
            {
                return ((string)(this["SmtpMailFrom"]));
            }
            set
            {
                this["SmtpMailFrom"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpMailTo
        {
            get
            {
                return ((string)(this["SmtpMailTo"]));
            }
            set
            {
                this["SmtpMailTo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpPassword
        {
            get
            {
                return ((string)(this["SmtpPassword"]));
            }
            set
            {
                this["SmtpPassword"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpSecretPassword
        {
            get
            {
                return ((string)(this["SmtpSecretPassword"]));
            }
            set
            {
                this["SmtpSecretPassword"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SmtpSendCall
        {
            get
            {
                return ((bool)(this["SmtpSendCall"]));
            }
            set
            {
                this["SmtpSendCall"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpServer
        {
            get
            {
                return ((string)(this["SmtpServer"]));
            }
            set
            {
                this["SmtpServer"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmtpUser
        {
            get
            {
                return ((string)(this["SmtpUser"]));
            }
            set
            {
                this["SmtpUser"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool StartWithWindows
        {
            get
            {
                return ((bool)(this["StartWithWindows"]));
            }
            set
            {
                this["StartWithWindows"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ncid.log")]
        public string TraceFile
        {
            get
            {
                return ((string)(this["TraceFile"]));
            }
            set
            {
                this["TraceFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UpdateCheckEnabled
        {
            get
            {
                return ((bool)(this["UpdateCheckEnabled"]));
            }
            set
            {
                this["UpdateCheckEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int UpdateCheckInterval
        {
            get
            {
                return ((int)(this["UpdateCheckInterval"]));
            }
            set
            {
                this["UpdateCheckInterval"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0001-01-01")]
        public global::System.DateTime UpdateCheckedDate
        {
            get
            {
                return ((global::System.DateTime)(this["UpdateCheckedDate"]));
            }
            set
            {
                this["UpdateCheckedDate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdateFoundVersion
        {
            get
            {
                return ((string)(this["UpdateFoundVersion"]));
            }
            set
            {
                this["UpdateFoundVersion"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeSettings
        {
            get
            {
                return ((bool)(this["UpgradeSettings"]));
            }
            set
            {
                this["UpgradeSettings"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{2}, {1}")]
        public string vCard_FullName
        {
            get
            {
                return ((string)(this["vCard_FullName"]));
            }
            set
            {
                this["vCard_FullName"] = value;
            }
        }
    }
}

// FormSettings.cs imports this namespace, where Visual Studio keeps a project's settings; the
// settings of this program are ncid.Net.Settings.
namespace ncid.Net.Properties
{
}
