/*
 * Adds three string fields to the base editor element, each stored as an XML attribute.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Cyvilin.GameLogic
{
    public class ComplexEditorElement : BaseEditorElement
    {
        [XmlAttribute]
        public string elementProperties;
        [XmlAttribute]
        public string actionOnEnd;
        [XmlAttribute]
        public string addToAAR;

    }
}
