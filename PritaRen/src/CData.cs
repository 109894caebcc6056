/*
 * Wraps a string so that XmlSerializer writes it as a CDATA section rather than as escaped text.
 * Implicit conversions let it stand in for a string in either direction.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PritaRen
{
    [Serializable]
    public class CData : IXmlSerializable
    {
        public CData() : this(string.Empty)
        {

        }

        public CData(string value)
        {
            Value = value;
        }

        public string Value { get; set; }

        public override string ToString()
        {
            return Value;
        }

        public static implicit operator CData(string value)
        {
            return new CData(value);
        }

        public static implicit operator string(CData cdata)
        {
            return cdata.Value;
        }

        public XmlSchema GetSchema()
        {
            // Returning null is the form IXmlSerializable expects when no schema is supplied.
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // ReadElementString returns the element's text content whether it was written as CDATA
            // or as plain text.
            Value = reader.ReadElementString();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteCData(Value);
        }
    }
}
