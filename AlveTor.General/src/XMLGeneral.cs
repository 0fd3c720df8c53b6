/*
 * Static helpers build small XML documents: a root is loaded first, then text-valued child
 * elements are appended under any node, optionally skipping database nulls.
 */
using System;
using System.Xml;
using Microsoft.VisualBasic.CompilerServices;

namespace AlveTor.General
{
    public class XMLGeneral
    {
        public static XmlNode AddSimpleRoot(XmlDocument Document, string RootElementName = "Root")
        {
            // This replaces any existing document content, and the name is concatenated unescaped,
            // so it must already be a valid element name.
            Document.LoadXml("<" + RootElementName + "></" + RootElementName + ">");
            return Document.DocumentElement;
        }

        public static XmlElement AddSimpleElement(XmlNode ParentNode, string Name, object Value = null)
        {
            XmlElement newElement = ParentNode.OwnerDocument.CreateElement(Name);

            if (Value != null)
            {
                newElement.InnerText = Conversions.ToString(Value);
            }

            ParentNode.AppendChild(newElement);
            return newElement;
        }

        public static XmlElement AddSimpleElementIfNotNull(XmlNode ParentNode, string Name, object Value)
        {
            // Only DBNull is skipped, so a plain null still adds an empty element.
            if (!(Value is DBNull))
            {
                XMLGeneral.AddSimpleElement(ParentNode, Name, Value);
            }

            return null;
        }
    }
}
