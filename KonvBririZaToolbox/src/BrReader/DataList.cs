using System;
using System.Collections.Generic;
using System.IO;

namespace KonvBririZaToolbox.BrReader
{
    /// <summary>
    /// The properties of one archive object, in stream order, with the component's class and name.
    /// </summary>
    public class DataList : List<DataItem>
    {
        public string Name { get; set; }
        public string ClassName { get; set; }
        public MemoryStream Stream { get; set; }
        public string StringData { get; set; }
    }

    /// <summary>
    /// One property: its name, its type byte (Brconsts) and its value. For the two boolean types
    /// the type byte is the value, so setting a bool value sets the type byte too.
    /// </summary>
    public class DataItem
    {
        private object _propValue;

        public string PropName { get; set; }

        public byte PropType { get; set; }

        public object PropValue
        {
            get { return _propValue; }
            set
            {
                _propValue = value;
                if (value is bool b && (PropType == (byte)Brconsts.BrTypeBooleanFalse || PropType == (byte)Brconsts.BrTypeBooleanTrue))
                    PropType = (byte)(b ? Brconsts.BrTypeBooleanTrue : Brconsts.BrTypeBooleanFalse);
            }
        }

        /// <summary>
        /// Sets the value to the empty value of its type: 0, "", false or no value.
        /// </summary>
        public void SetToDefault()
        {
            switch ((Brconsts)PropType)
            {
                case Brconsts.BrTypeByte:
                case Brconsts.BrTypeInteger16:
                case Brconsts.BrTypeInteger:
                    PropValue = 0;
                    break;
                case Brconsts.BrTypeBooleanFalse:
                case Brconsts.BrTypeBooleanTrue:
                    PropValue = false;
                    break;
                case Brconsts.BrTypeOaDate:
                case Brconsts.BrTypeDateTime:
                    PropValue = DateTime.FromOADate(0);
                    break;
                case Brconsts.BrTypeNull:
                    PropValue = null;
                    break;
                default:
                    PropValue = string.Empty;
                    break;
            }
        }
    }
}
