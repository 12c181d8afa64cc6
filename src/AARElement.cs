/*
 * Report entry element, written by XML serialization as reportElement, whose constructor sets id
 * and text.
 */
using System.Xml.Serialization;
using Cyvilin.GameLogic;

[XmlType(TypeName = "reportElement")]
public class AARElement : BaseEditorElement
{
    public AARElement()
    {
    }

    public AARElement(string id, string text)
    {
        this.id = id;
        this.text = text;
    }
}
