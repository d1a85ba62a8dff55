using System.Collections.Generic;
using System.Xml;

namespace PelviMexUtilities
{
    /// <summary>
    /// Adds child elements to an XmlElement that the caller owns, and reads them back by name.
    /// Only direct children are looked at.
    /// </summary>
    public sealed class CSimpleXmlElement
    {
        private XmlElement _Element;

        public CSimpleXmlElement(XmlElement Element)
        {
            _Element = Element;
        }

        /// <summary>
        /// Appends an empty child element and returns it.
        /// </summary>
        public CSimpleXmlElement AddChildElement(string Name)
        {
            return AddChildElement(Name, null);
        }

        /// <summary>
        /// Appends a child element holding Value as its text. A null or empty Value gives an empty element.
        /// </summary>
        public CSimpleXmlElement AddChildElement(string Name, string Value)
        {
            XmlElement Child = _Element.OwnerDocument.CreateElement(Name);
            if (!string.IsNullOrEmpty(Value)) Child.InnerText = Value;
            _Element.AppendChild(Child);
            return new CSimpleXmlElement(Child);
        }

        /// <summary>
        /// The text of the first child element called Name, or Default when there is none.
        /// </summary>
        public string GetElement(string Name, string Default)
        {
            XmlElement Child = _Element[Name];
            if (Child == null) return Default;
            return Child.InnerText;
        }

        /// <summary>
        /// The child elements called Name, in document order.
        /// </summary>
        public List<CSimpleXmlElement> GetSimpleXmlElements(string Name)
        {
            List<CSimpleXmlElement> Result = new List<CSimpleXmlElement>();
            foreach (XmlNode Child in _Element.ChildNodes)
            {
                if (Child is XmlElement && Child.Name == Name) Result.Add(new CSimpleXmlElement((XmlElement)Child));
            }
            return Result;
        }
    }
}
