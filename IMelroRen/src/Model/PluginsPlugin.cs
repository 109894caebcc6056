/*
 * XML-serializable entry with a name, a cron value and a type. Name and Cron are CData, while Type
 * is a plain string element.
 */
using System.Xml.Serialization;
using PritaRen;

namespace IMelroRen.Model
{
    [System.Serializable]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class PluginsPlugin
    {
        /// <summary>
        /// Like the settings classes, this is a field-backed property bag with no checks. An
        /// element missing from the file leaves its property null.
        /// </summary>
        private CData nameField;

        private CData cronField;

        private string typeField;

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

        public CData Cron
        {
            get
            {
                return this.cronField;
            }
            set
            {
                this.cronField = value;
            }
        }

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }
}
