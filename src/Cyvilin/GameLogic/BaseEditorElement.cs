/*
 * Base editor data: id and text are serialized as XML attributes "id" and "texten". The internal
 * comment is not serialized.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Cyvilin.General;
using Cyvilin.GUI;
using LocalizationEditor;

namespace Cyvilin.GameLogic
{
    public class BaseEditorElement
    {
        [XmlAttribute]
        public string id;
        [XmlAttribute("texten")]
        public string text;
        internal string comment;
    }


}
