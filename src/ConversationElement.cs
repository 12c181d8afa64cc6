/*
 * Holds one node of a conversation graph. Each node has display text, links to answer nodes and
 * optional audio. Answers are looked up by id through the parent Conversation, so that
 * conversation's elements must be loadable by id before addAnswerByAttribute runs. getConvText and
 * getButtonText split the same text into two parts: any brace-wrapped section is the button label,
 * and the rest is what the operator says. Both fill [[ADDRESS]] from the conversation's report
 * instance.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using LocalizationEditor;
using System.Text.RegularExpressions;

public class ConversationElement : Cyvilin.GameLogic.ComplexEditorElement
{
    /// <summary>
    /// XmlSerializer skips this field because of XmlIgnore, and it also skips the internal fields
    /// below, so only the public members are persisted.
    /// </summary>
    [XmlIgnore]
    public bool isOperator = true;
    public System.Collections.Generic.List<ConversationElement> answers = new System.Collections.Generic.List<ConversationElement>();
    public AudioClip voice;
    public float chanceToPlay = 0.33f;
    public Conversation conversation;
    public bool played;
    internal bool wasClicked;
    public ConversationElement cameHereFrom;
    public float x;
    public float y;
    public string bgsound = string.Empty;
    internal string emotions;
    internal AudioClip bgAudioClip;

    public ConversationElement(Conversation parent, string id)
    {
        this.text = "EMPTY ID: " + id;
        this.conversation = parent;
        this.id = id;
    }

    //Pull text out of textbox for Operator
    public string getConvText()
    {
        // The pattern is greedy and does not cross newlines, so it removes everything from the
        // first to the last brace on a line; "Go {Yes} now" becomes "Go  now".
        string returnString = Regex.Replace(text, @"\{.*\}", string.Empty);
        returnString = returnString.Replace("[[ADDRESS]]", conversation.reportInstance.address);
        if(returnString.Contains("[[PLATES]]"))
        {
            returnString = returnString.Replace("[[PLATES]]", getRandomPlates());
        }
        if (returnString.Contains("[[AGE]]"))
        {
            // Random.Range with ints excludes the upper bound, so the age is 65 to 96.
            returnString = returnString.Replace("[[AGE]]", UnityEngine.Random.Range(65, 97).ToString());
        }
        return returnString;
    }

    private string getRandomPlates()
    {
        string alphabet = "ABCDEFGHJKLMNOPQRSTUVWXYZ";
        // The integer Range excludes its maximum, so an index of 0 to 24 can reach all 25 letters
        // and the number runs from 100 to 99999.
        return string.Empty+alphabet[UnityEngine.Random.Range(0, 25)] + alphabet[UnityEngine.Random.Range(0, 25)] + alphabet[UnityEngine.Random.Range(0, 25)]+UnityEngine.Random.Range(100,100000);
    }

    //Pull text out of textbox for a button
    public string getButtonText()
    {
        // The whole line that holds the braces becomes the bracketed inner part, so "Go now
        // {Accept}" becomes "[Accept]". Text without braces is returned unchanged.
        string returnString = Regex.Replace(text, @".*\{(.*)\}.*", @"[$1]");
        if (returnString == string.Empty)
        {
            returnString = text;
        }
        returnString = returnString.Replace("[[ADDRESS]]", conversation.reportInstance.address);
        return returnString;
    }

    public void addAnswerByAttribute(string ids)
    {
        // An empty string or "-1" means no answer. Any other id is appended with whatever
        // getElementByID returns.
        if (ids != string.Empty && ids != "-1")
        {
            this.answers.Add(this.conversation.getElementByID(ids));
        }
    }

    internal void addAARs()
    {
        this.conversation.reportInstance.addReportEntryByID(this.addToAAR);
    }
}
