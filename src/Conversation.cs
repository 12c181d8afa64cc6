using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Utils;
using Cyvilin.GameLogic;
using LocalizationEditor;

/// <summary>
/// One call: the dialogue read from the call's file (elements by id, "1" the first line, "end"
/// the operator's closing line), its report, and how far it has gone (rolling while the player
/// talks, the time left to trace the caller).
/// </summary>
public class Conversation
{
    /// <summary>
    /// Seconds of game time the trace of an answered caller takes when nobody gives the address.
    /// </summary>
    public const float TIME_TO_LOCALIZE = 60f;

    public string id;
    /// <summary>
    /// The call's folder (with its sounds/ and lang/), or "dlc".
    /// </summary>
    public string loadedFromPath;
    public ReportInstance reportInstance;
    public Dictionary<string, ConversationElement> elements;
    public ConversationElement start;
    public bool rolling;
    public float timeLeftToLocalize = TIME_TO_LOCALIZE;
    /// <summary>
    /// The transcript printed so far.
    /// </summary>
    public string wholeText = string.Empty;
    public bool opinionSettedUp;

    public Conversation(string id, int capacity)
    {
        this.id = id;
        elements = new Dictionary<string, ConversationElement>(capacity);
    }

    /// <summary>
    /// Reads the &lt;dialog&gt; of a call: each child is a line, &lt;operator&gt; for the
    /// player's lines and &lt;caller&gt; for the caller's, with its id, text ("texten" or the
    /// call's language key), elementProperties, actionOnEnd, addToAAR, bgsound, chanceToPlay and
    /// the ids of the lines that may follow (answer, answer2, ...; "-1" for none).
    /// </summary>
    public void loadFrom(XmlElement conversationXML)
    {
        string cid = id.ToLower();
        XmlNode dialogNode = conversationXML.SelectSingleNode("dialog");
        List<XmlElement> lines = new List<XmlElement>();
        foreach (XmlNode node in dialogNode.ChildNodes)
        {
            XmlElement xml = node as XmlElement;
            if (xml == null)
            {
                continue;
            }
            string eid = xml.GetAttribute("id");
            ConversationElement element = new ConversationElement(this, eid);
            element.isOperator = xml.Name != "caller";
            element.text = getTextForElem(xml, cid);
            element.elementProperties = xml.GetAttribute("elementProperties");
            element.actionOnEnd = xml.GetAttribute("actionOnEnd");
            element.addToAAR = xml.GetAttribute("addToAAR");
            element.bgsound = xml.GetAttribute("bgsound");
            if (xml.HasAttribute("chanceToPlay"))
            {
                element.chanceToPlay = float.Parse(xml.GetAttribute("chanceToPlay"), System.Globalization.CultureInfo.InvariantCulture);
            }
            element.voice = ResourcesLoader.LoadDialogOptionFrom(loadedFromPath, id, eid);
            elements[eid] = element;
            lines.Add(xml);
        }
        // Links after all lines exist, so a line may name one written below it.
        foreach (XmlElement xml in lines)
        {
            ConversationElement element = elements[xml.GetAttribute("id")];
            foreach (XmlAttribute attribute in xml.Attributes)
            {
                if (attribute.Name.StartsWith("answer"))
                {
                    element.addAnswerByAttribute(attribute.Value);
                }
            }
        }
        start = getElementByID("1");
    }

    public ConversationElement getElementByID(string elementId)
    {
        ConversationElement element;
        elements.TryGetValue(elementId, out element);
        return element;
    }

    /// <summary>
    /// How far the trace of the caller has gone, 0 at the start and 1 when found.
    /// </summary>
    public float getLocalizingProgres()
    {
        return 1f - timeLeftToLocalize / TIME_TO_LOCALIZE;
    }

    /// <summary>
    /// The text of a call's element in the current language: the key
    /// "call.&lt;cid&gt;.title" for the call itself, "call.&lt;cid&gt;.&lt;part&gt;.&lt;id&gt;"
    /// for an element of its dialog, scene or aar; the element's "texten" where the language has
    /// no such key.
    /// </summary>
    public static string getTextForElem(XmlElement xml, string cid)
    {
        string key;
        if (xml.Name == "conversation")
        {
            key = "call." + cid + ".title";
        }
        else
        {
            key = "call." + cid + "." + xml.ParentNode.Name + "." + xml.GetAttribute("id");
        }
        string text = LEManager.Get(key);
        if (text == key)
        {
            text = xml.GetAttribute("texten");
        }
        return text;
    }
}
