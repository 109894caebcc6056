/*
 * Object model for the XML serializer, describing the server settings file that SettingsLoader
 * loads and saves. The root holds one Setting block, a Users list and a Databases list. Each
 * database carries its encrypted connection and a list of plugins, and each plugin has a program
 * code and a list of typed settings that PluginContainer.UpdateSettings turns into SettingsType
 * pairs. String values are typed CData and numbers are nullable, so an element missing from the
 * file reads back as null rather than zero. Every class is a field-backed property bag with no
 * checks.
 */
using System.Xml.Serialization;
using PritaRen;

namespace IMelroRen
{
    /// <summary>
    /// On a new instance, such as the one SettingsLoader returns when the file is missing, all
    /// three properties are null. Callers must check them before use, as SettingsCheck does for
    /// Databases.
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class FensaRexSetting
    {

        private FensaRexSettingSetting settingField;

        private FensaRexSettingUser[] usersField;

        private FensaRexSettingDatabase[] databasesField;

        /// <summary>
        /// Holds the login type, a database value and the plugin list. It is null when the file has
        /// no Setting element.
        /// </summary>
        public FensaRexSettingSetting Setting
        {
            get
            {
                return this.settingField;
            }
            set
            {
                this.settingField = value;
            }
        }

        /// <summary>
        /// Serialized as a Users element that wraps one User element per entry. A null array item
        /// produces no element.
        /// </summary>
        [XmlArrayItemAttribute("User", IsNullable = false)]
        public FensaRexSettingUser[] Users
        {
            get
            {
                return this.usersField;
            }
            set
            {
                this.usersField = value;
            }
        }

        /// <summary>
        /// Read by SettingsCheck.GetValidDatabases, which skips the whole list when it is null.
        /// </summary>
        [XmlArrayItemAttribute("Database", IsNullable = false)]
        public FensaRexSettingDatabase[] Databases
        {
            get
            {
                return this.databasesField;
            }
            set
            {
                this.databasesField = value;
            }
        }
    }

    /// <summary>
    /// Nested types are marked AnonymousType, so the serializer writes them inline under their
    /// parent element rather than as named schema types.
    /// </summary>
    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingSetting
    {

        private CData loginTypeField;

        private CData databaseField;

        private FensaRexSettingSettingPlugin[] pluginsField;

        public CData LoginType
        {
            get
            {
                return this.loginTypeField;
            }
            set
            {
                this.loginTypeField = value;
            }
        }

        public CData Database
        {
            get
            {
                return this.databaseField;
            }
            set
            {
                this.databaseField = value;
            }
        }

        /// <summary>
        /// Written as a Plugins wrapper holding one Plugin element per entry.
        /// </summary>
        [XmlArrayItemAttribute("Plugin", IsNullable = false)]
        public FensaRexSettingSettingPlugin[] Plugins
        {
            get
            {
                return this.pluginsField;
            }
            set
            {
                this.pluginsField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingSettingPlugin
    {
        /// <summary>
        /// Null when the ProgramCode element is absent from the file.
        /// </summary>
        private int? programCodeField;
        private CData versionField;

        public int? ProgramCode
        {
            get
            {
                return this.programCodeField;
            }
            set
            {
                this.programCodeField = value;
            }
        }

        public CData Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingUser
    {

        private CData nameField;

        private CData passwordField;

        private CData userTypeField;

        /// <summary>
        /// Plain integer entries, each written as a Plugin element inside a Plugins wrapper.
        /// </summary>
        private int[] pluginsField;

        /// <summary>
        /// CData entries, each written as a Database element inside a Databases wrapper.
        /// </summary>
        private CData[] databasesField;

        public CData Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public CData Password
        {
            get
            {
                return this.passwordField;
            }
            set
            {
                this.passwordField = value;
            }
        }

        public CData UserType
        {
            get
            {
                return this.userTypeField;
            }
            set
            {
                this.userTypeField = value;
            }
        }

        [XmlArrayItemAttribute("Plugin", IsNullable = false)]
        public int[] Plugins
        {
            get
            {
                return this.pluginsField;
            }
            set
            {
                this.pluginsField = value;
            }
        }

        [XmlArrayItemAttribute("Database", IsNullable = false)]
        public CData[] Databases
        {
            get
            {
                return this.databasesField;
            }
            set
            {
                this.databasesField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingDatabase
    {

        private CData nameField;

        private CData userFriendlyField;

        /// <summary>
        /// Encrypted connection string. SettingsCheck passes it to EncryptionSecurity.Decrypt and
        /// skips any database whose Connection is null.
        /// </summary>
        private CData connectionField;

        /// <summary>
        /// Plugins enabled for this database. A null array also makes SettingsCheck skip the
        /// database.
        /// </summary>
        private FensaRexSettingDatabasePlugin[] pluginsField;

        public CData Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public CData UserFriendly
        {
            get
            {
                return this.userFriendlyField;
            }
            set
            {
                this.userFriendlyField = value;
            }
        }

        public CData Connection
        {
            get
            {
                return this.connectionField;
            }
            set
            {
                this.connectionField = value;
            }
        }

        [XmlArrayItemAttribute("Plugin", IsNullable = false)]
        public FensaRexSettingDatabasePlugin[] Plugins
        {
            get
            {
                return this.pluginsField;
            }
            set
            {
                this.pluginsField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingDatabasePlugin
    {
        /// <summary>
        /// SettingsCheck compares this value with both a controller's ProgramCode and its
        /// LicenseCode. A null value equals neither, so such an entry is always skipped.
        /// </summary>
        private int? programCodeField;
        private FensaRexSettingDatabasePluginSetting[] settingsField;

        public int? ProgramCode
        {
            get
            {
                return this.programCodeField;
            }
            set
            {
                this.programCodeField = value;
            }
        }

        [XmlArrayItemAttribute("Setting", IsNullable = false)]
        public FensaRexSettingDatabasePluginSetting[] Settings
        {
            get
            {
                return this.settingsField;
            }
            set
            {
                this.settingsField = value;
            }
        }
    }

    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class FensaRexSettingDatabasePluginSetting
    {
        /// <summary>
        /// Holds the numeric SettingsType value. PluginContainer.UpdateSettings parses its text
        /// with Enum.Parse, so a null value, whose text is empty, makes that parse throw.
        /// </summary>
        private byte? dataTypeField;
        /// <summary>
        /// The setting value itself. UpdateSettings stores its text, or an empty string when it is
        /// null.
        /// </summary>
        private CData dataField;

        public byte? DataType
        {
            get
            {
                return this.dataTypeField;
            }
            set
            {
                this.dataTypeField = value;
            }
        }

        public CData Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }


}
