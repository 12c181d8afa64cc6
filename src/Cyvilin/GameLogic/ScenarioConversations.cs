/*
 * Schedules and builds a duty's incoming calls. loadConversationsList places the scripted calls
 * from conversationsSpec into the conversations list by their order. checkConversation counts down
 * game time and asks getConversation for the next call, which hands out scripted slots first and
 * then falls back to randomly drawn generated calls. A call is loaded by id in two steps:
 * tryToLoadConv reads its XML into allConversationsXML and records its folder, then
 * loadConversationNew builds a Conversation with its report, scene elements and AAR entries. The
 * static formatRawXml and parseAndSave split a raw conversations export into one XML folder and
 * localization keys per call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System;
using System.Text;
using Assets.Scripts.General;
using Assets.Scripts.Utils;
using LocalizationEditor;
using Cyvilin.Managers;
using Cyvilin.General;

namespace Cyvilin.GameLogic
{

    [System.Serializable]
    public partial class ScenarioConversations
    {
        /// <summary>
        /// Scripted calls of the current duty, indexed by spec order; a slot is null where no spec
        /// has that order or its load failed.
        /// </summary>
        [XmlIgnore]
        public List<Conversation> conversations = new List<Conversation>();

        /// <summary>
        /// Cache of loaded call elements keyed by lower-case id; tryToLoadConv returns early for an
        /// id already here.
        /// </summary>
        [XmlIgnore]
        public NiceDictionary<string, XmlElement> allConversationsXML = new NiceDictionary<string, XmlElement>();

        /// <summary>
        /// Source folder, or "dlc", of each loaded call keyed by lower-case id; loadConversationNew
        /// reads it, so a call must go through tryToLoadConv first.
        /// </summary>
        [XmlIgnore]
        public NiceDictionary<string, string> allConversationsPaths = new NiceDictionary<string, string>();

        /// <summary>
        /// Serialized list of scripted calls; each spec gives a duty day, an order, a call id and
        /// element ids to deactivate.
        /// </summary>
        public List<ConversationSpec> conversationsSpec = new List<ConversationSpec>();

        [XmlIgnore]
        public List<string> loadedGenerableConversations;


        /// <summary>
        /// The repeatable pool is fetched from GameContent on first use and then kept, so later
        /// calls return the same list until the field is set back to null.
        /// </summary>
        public List<string> getGenerableConversations()
        {
            if (loadedGenerableConversations == null)
            {
                loadedGenerableConversations = GameContent.instance.getAllGenerableConversations();
            }

            return loadedGenerableConversations;
        }

        public List<string> generableConversations = new List<string>();
        /// <summary>
        /// When useHardcodedCalls is false this same list object becomes the once-only pool, so
        /// picked ids are removed from it and the removal is serialized.
        /// </summary>
        public List<string> generableOnce = new List<string>();

        /// <summary>
        /// Game seconds left until the next call; prepare sets the first value and
        /// checkConversation resets it after each call.
        /// </summary>
        [XmlIgnore]
        public float timeToNextCall = 5f;

        /// <summary>
        /// Index of the last scripted slot handed out; -1 means none yet, and loadConversationsList
        /// sets it back to -1.
        /// </summary>
        [XmlIgnore]
        public int lastCallIDx = -1;

        /// <summary>
        /// Id of the most recent generated call; the next repeatable draw tries to avoid it.
        /// </summary>
        public string lastGenerated = string.Empty;

        /// <summary>
        /// getGenerableOnceToGo removes these ids from the hardcoded once-only pool, and
        /// getUngeneratedID rejects them.
        /// </summary>
        public List<string> generatedOnceCalls = new List<string>(); //information on once-generable calls that were generated

        /// <summary>
        /// Once-only pool, built on first use by getGenerableOnceToGo; each once-only pick removes
        /// its id from it.
        /// </summary>
        [XmlIgnore]
        List<string> generableOnceReal;
        
        /// <summary>
        /// Chooses the once-only pool: true takes GameContent's list minus generatedOnceCalls,
        /// false uses generableOnce as it is.
        /// </summary>
        public bool useHardcodedCalls = false;
        public ScenarioConversations()
        {

        }

        /// <summary>
        /// Sets the first countdown: zero when a test conversation is set, so a call comes on the
        /// first check, otherwise half of a random interval; a range of 20 to 40 gives 10 to 20
        /// seconds.
        /// </summary>
        public void prepare()
        {
            if (Preferences.testConversation != string.Empty)
            {
                timeToNextCall = 0;  
            }
            else
            {                
                timeToNextCall = getTimeToNextCall() / 2;
            } 
        }

        /// <summary>
        /// While no conversation is rolling, each check either lowers the countdown by the game
        /// time delta or, once it is at or below zero, restarts it and offers the next call.
        /// </summary>
        public void checkConversation()
        {

            if (!GameManager.instance.isRollingConversation())
            {
                if (timeToNextCall <= 0)
                {
                    timeToNextCall = getTimeToNextCall();
                    if (Preferences.testConversation != string.Empty)
                    {
                        // With a test conversation set the countdown restarts at 1000, so only the
                        // first call arrives quickly.
                        timeToNextCall = 1000;  
                    }

                    Conversation call = getConversation();
                    if (call != null)
                    {
                        // A call whose element keyed "1" is an operator element goes to the
                        // new-call button to wait for an answer; any other call starts at once as
                        // answered.
                        if (call.elements["1"].isOperator)
                        {
                            GameManager.instance.newCallButton.newCall(call);
                        }
                        else
                        {
                            GameManager.instance.newCallAnswered(call);
                        }
                    }
                }
                else
                {
                    // Time spent in a rolling conversation is never subtracted, because this
                    // branch runs only when none is rolling.
                    timeToNextCall -= GameManager.instance.getGameTimeDelta();
                }
            }
        }

        public static float getTimeToNextCall()
        {
            // Float overload of Random.Range, so both callTimesMin and callTimesMax can come out.
            return UnityEngine.Random.Range(GameManager.instance.levelData.callTimesMin, GameManager.instance.levelData.callTimesMax);
        }

        /// <summary>
        /// Returns null for an empty slot, for a search call before the search tutorial is done,
        /// and, once the scripted calls run out, for career modes other than daily routine. With
        /// three slots, the first three requests return slots 0 to 2 and the fourth finds
        /// lastCallIDx 2 &gt;= 2 and generates a call.
        /// </summary>
        public Conversation getConversation()
        {
            // With no scripted slots Count - 1 is -1, so -1 >= -1 and every request goes straight
            // to generation.
            if (lastCallIDx >= conversations.Count - 1)
            {
                if(LevelData.isCareer && LevelData.careerMode != CareerModes.DAILYROUTINE)
                {
                    return null;
                }

                String id = getNewGenerableCallID();

                // The held-back id was still stored in lastGenerated, and a once-only pick was
                // already removed from its pool.
                if(!Preferences.searchTutorialCompleted && GameContent.instance.getSearchConvIds().Contains(id))
                {
                    return null;
                }

                return loadConversationByID(id);
            }
            else
            {
                // The index advances even when the slot is null or held back, so such a slot is
                // skipped for good.
                lastCallIDx++;

                Conversation call = conversations[lastCallIDx];
                if(call != null)
                {
                    if (!Preferences.searchTutorialCompleted && GameContent.instance.getSearchConvIds().Contains(call.id))
                    {
                        return null;
                    }
                }
                
                return conversations[lastCallIDx];
            }
        }


        /// <summary>
        /// The pool is built once and cached, so removals made by getNewGenerableCallID persist
        /// across calls.
        /// </summary>
        List<string> getGenerableOnceToGo()
        {
            if (generableOnceReal != null) return generableOnceReal;

            if (useHardcodedCalls)
            {
                generableOnceReal = GameContent.instance.getAllGenerableOnceConversations();
                foreach (var cid in generatedOnceCalls)
                {
                    // RemoveAll drops every copy of the id, not just the first.
                    generableOnceReal.RemoveAll(item => item == cid);
                }
                return generableOnceReal;
            }
            else
            {
                 // This is the same list object as generableOnce, not a copy.
                 generableOnceReal = generableOnce;
                return generableOnceReal;
            }
        }

        /// <summary>
        /// The first roll spans both pools and decides whether a once-only call is picked. With 8
        /// repeatable and 2 once-only ids, rolls 8 and 9 (2 in 10) choose a once-only id uniformly
        /// and remove it from its pool. If the repeatable pool is empty, the method logs an error
        /// and returns null even when once-only ids remain.
        /// </summary>
        string getNewGenerableCallID()
        {
            if (getGenerableConversations().Count == 0)
            {
                Debug.LogError("NO GENERABLE CONVERSATIONS!");
                return null;
            }


            int k = 0;
            // The int overload of Random.Range excludes the upper bound, so idx runs from 0 to the
            // sum of both counts minus 1.
            int idx = UnityEngine.Random.Range(0, getGenerableConversations().Count + getGenerableOnceToGo().Count);
            
            //sorry for this if
            if(idx >= getGenerableConversations().Count)
            {
                idx = UnityEngine.Random.Range(0, getGenerableOnceToGo().Count);
                lastGenerated = getGenerableOnceToGo()[idx];
                getGenerableOnceToGo().RemoveAt(idx);
            }
            else
            {
                // Redraws up to 10 times while the draw repeats lastGenerated or shares its
                // generated type with any scripted call of this duty; after the tenth try the last
                // draw is kept regardless.
                do
                {
                    k++;
                    idx = UnityEngine.Random.Range(0, getGenerableConversations().Count);
                } while (k < 10 && (
                getGenerableConversations()[idx] == lastGenerated || conversations.Find(item => item != null && areSameGenTypes(item.id, getGenerableConversations()[idx])) != null
                ));
                lastGenerated = getGenerableConversations()[idx];
            }

            return lastGenerated;
        }

        /// <summary>
        /// Joins the items, each followed by a space, into one error-level log line.
        /// </summary>
        void listAll(List<string> list)
        {
            string str = string.Empty;

            foreach (var item in list)
            {
                str = str + item + " ";
            }

            Debug.LogError(str);
        }

        bool areSameGenTypes(string id1, string id2)
        {
            // Ids shorter than five characters never match; "fire01" and "fire02" match because
            // both start with "fire0".
            if (id1.Length < 5 || id2.Length < 5) return false;
            return id1.Substring(0, 5).Equals(id2.Substring(0, 5));
        }

        /// <summary>
        /// In the editor it re-imports the Resources text asset rawConversations into per-call
        /// folders under StreamingAssets/Calls. It then imports any local file from persistent data
        /// and runs loadConversationsList as a nested coroutine on the caller, logging the total
        /// real time.
        /// </summary>
        public IEnumerator loadConversationsNew(ManagmentManager caller)
        {
            float time = Time.realtimeSinceStartup;

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            Debug.Log("Loading report conversations... \n ");

            if (Application.isEditor)
            {
                // Resources.Load takes the asset name without its extension.
                var txt = Resources.Load<TextAsset>("rawConversations");
                if (txt != null && txt.bytes.Length > 0)
                {
                    var str = formatRawXml(txt.text);
                    parseAndSave(str, "Calls");
                    doc.LoadXml(str);
                }
                else
                {
                    Debug.Log("NO rawConversations.xml !?!? ");
                }

            }

            loadLocal();

            yield return caller.StartCoroutine(loadConversationsList());

            Debug.LogWarning("conv loading time : " + (Time.realtimeSinceStartup - time));
        }

        /// <summary>
        /// Imports conversations from rawConversations.xml in persistent data into CustomCalls,
        /// also writing the formatted text to regenConv.xml. A file of 10 characters or fewer is
        /// ignored, and a missing file is created empty. Any exception is logged, not thrown.
        /// </summary>
        public void loadLocal()
        {
            try
            {
                if (File.Exists(Application.persistentDataPath + "/rawConversations.xml"))
                {
                    var txt = File.ReadAllText(Application.persistentDataPath + "/rawConversations.xml");

                    if (txt != null && txt.Length > 10)
                    {
                        Debug.LogWarning("Reading additional conversations");
                        // save is false so formatRawXml does not write the Resources database
                        // file.
                        var str = formatRawXml(txt, false);
                        File.WriteAllText(Application.persistentDataPath + "/regenConv.xml", str);
                        parseAndSave(str, "CustomCalls");
                        // Deleting and recreating leaves an empty file, so the same text is not
                        // imported again on the next start.
                        File.Delete(Application.persistentDataPath + "/rawConversations.xml");
                        File.Create(Application.persistentDataPath + "/rawConversations.xml").Dispose();
                    }
                }
                else
                {
                    File.Create(Application.persistentDataPath + "/rawConversations.xml").Dispose();
                    Debug.LogWarning("RawConversations created at " + Application.persistentDataPath + "/rawConversations.xml");
                }
            }
            catch(Exception e)
            {
                Debug.LogError("error while loading local conv: " + e);
            }
        }

        /// <summary>
        /// The root's first child must hold the conversation elements, as in the data/conversations
        /// wrapping that parseAndSave writes. Each element is stored under its lower-case id, and a
        /// repeated id replaces the earlier element.
        /// </summary>
        public void loadAllFromXML(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;

            //the conversations node
            XmlNode conversationsNode = root.FirstChild;

            foreach (XmlElement conversationXML in conversationsNode.ChildNodes)
            {
                string key = conversationXML.GetAttribute("id").ToLower();
                allConversationsXML[key] = conversationXML;
            }
        }

        /// <summary>
        /// Writes one quoted key and value line per text: "call.&lt;id&gt;.title" from the
        /// conversation and "call.&lt;id&gt;.&lt;child&gt;.&lt;element id&gt;" for each element
        /// under each child. Without append the file is created or truncated and wrapped in braces;
        /// with append only the lines are added, so the caller owns the braces. Errors are logged.
        /// </summary>
        public static void generateLocKeys(XmlDocument doc, string topath, bool append = false)
        {
            XmlElement root = doc.DocumentElement;

            XmlNode conversationsNode = root.FirstChild;

            try
            {
                FileMode mode = FileMode.Create;

                if (append) mode = FileMode.Append;

                using var writerFile = new FileStream(topath, mode, FileAccess.Write);
                using var writer = new StreamWriter(writerFile);
                if(!append) writer.WriteLine("{");
                // When true, tab-separated key and raw text lines replace the quoted entries.
                bool pretty = false;
                // Attribute the exported text is read from, on both conversations and their
                // elements.
                string name = "texten";
                foreach (XmlElement conversationXML in conversationsNode.ChildNodes)
                {
                    string cid = conversationXML.GetAttribute("id");
                    string txt = conversationXML.GetAttribute(name);
                    // A backslash or quote in the text is escaped, so the entry stays valid.
                    string val = "  \"call." + cid + ".title\": \"" + txt.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",";

                    if (pretty) val = "call." + cid + ".title\t" + txt + System.String.Empty;
                    writer.WriteLine(val);
                    // Children are the conversation's sections, such as the dialog, scene and aar
                    // that loadConversationNew reads.
                    foreach (XmlElement node in conversationXML.ChildNodes)
                    {
                        //dziecko
                        string childName = node.Name;

                        foreach (XmlElement el in node.ChildNodes)
                        {
                            string id = el.GetAttribute("id");
                            string elementText = el.GetAttribute(name);

                            string elementEntry = "  \"call." + cid + "." + childName + "." + id + "\": \"" + elementText.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",";

                            if (pretty) elementEntry = "call." + cid + "." + childName + "." + id + "\t" + elementText + System.String.Empty;
                            writer.WriteLine(elementEntry);
                        }
                    }
                }
                if (!append) writer.WriteLine("}");
                writer.Close();
                writerFile.Close();   
            }
            catch(Exception e)
            {
                Debug.LogError(e);
            }        

        }

        /// <summary>
        /// Draws generated ids until one is neither a scripted call of this duty nor in
        /// generatedOnceCalls; there is no limit on the number of draws.
        /// </summary>
        string getUngeneratedID()
        {
            bool found = false;
            string id = string.Empty;

            while (!found)
            {
                id = getNewGenerableCallID();

                //already generated calls not to spam  
                if (conversations.Find(x => x!=null && x.id == id) == null && !generatedOnceCalls.Contains(id))
                {
                    found = true;
                }
                else
                {
                    Debug.LogWarning("call " + id + " already generated!!! Randomizing again!");
                }
                        
            }
            return id;
        }

        /// <summary>
        /// Builds the call from its element: the dialog child count plus 2 sizes the Conversation
        /// and loadFrom fills it. A ReportType gets the upper-case localized title, 180 as the time
        /// to react and the call icon. The report, conversation and scene are then linked both
        /// ways. AAR entries and scene properties are read before one EventElement is added per
        /// scene child. allConversationsPaths must hold the lower-case id.
        /// </summary>
        public Conversation loadConversationNew(XmlElement conversationXML, List<string> deactivatedIDs = null)
        {
            EventScene scene = new EventScene();
            XmlNode sceneNode = conversationXML.SelectSingleNode("scene");

            int unkCount = 1;     

            string cid = conversationXML.GetAttribute("id");
            cid = cid.ToLower();

            //the dialog
            XmlNode dialogNode = conversationXML.SelectSingleNode("dialog");


            // The Conversation keeps the id's original case, while cid is lower-cased for lookups
            // and text keys.
            Conversation conv = new Conversation(conversationXML.GetAttribute("id"), dialogNode.ChildNodes.Count + 2);
            conv.loadedFromPath = allConversationsPaths[cid];
            
            conv.loadFrom(conversationXML);

            // Looks up the clip named "c" + id + "_0" in the call's folder.
            ResourcesLoader.getAudioClip("c" + conv.id + "_0", conv.loadedFromPath);

            // Each listed element id is marked as already clicked.
            if(deactivatedIDs != null)
            foreach(var op in deactivatedIDs)
            {
                UnityEngine.Debug.Log("deactivating " + op);
                conv.getElementByID(op).wasClicked = true;
            }

            ReportType type = new ReportType();
            type.name = Conversation.getTextForElem(conversationXML, cid).ToUpper();

            type.timeToReact = 180;

            type.iconSprite = Resources.Load<Sprite>("Icons/Reports/call");
            conv.reportInstance = new ReportInstance(type);
            scene.reportInstance = conv.reportInstance;
            conv.reportInstance.conversation = conv;
            conv.reportInstance.eventScene = scene;

            // The conversation's own elementProperties are applied to the report.
            OnEndParser.parse(conversationXML.GetAttribute("elementProperties"), null, conv.reportInstance);

            //aar support
            XmlNode aarNode = conversationXML.SelectSingleNode("aar");
            if (aarNode != null)
            {
                foreach (XmlElement xmlElement in aarNode.ChildNodes)
                {
                    AARElement el = new AARElement(xmlElement.GetAttribute("id"), Conversation.getTextForElem(xmlElement, cid));
                    conv.reportInstance.AARspecials.Add(el.id, el);
                }
            }
            else
            {
                Debug.LogWarning("No AARs " + conv.id);
            }

            // The description comes from the localization key call.<cid>.desc.
            type.description = LEManager.Get("call." + cid + ".desc").ToUpper();

            //parsing properties
            string sceneProperties = ((XmlElement)sceneNode).GetAttribute("elementProperties");
            // Whitespace is stripped first, so "poi = bank ; setInCentre" becomes
            // "poi=bank;setInCentre" and the exact setInCentre match works. A non-numeric
            // searchArea or searchWork value makes Convert.ToInt32 throw, which this method does
            // not catch.
            sceneProperties = Regex.Replace(sceneProperties, @"\s+", "");
            string[] properties = sceneProperties.Split(';');

            for (int j = 0; j < properties.Length; j++)
            {
                if (properties[j].Contains("poi="))
                {
                    type.poi = properties[j].Split('=')[1];
                }
                else
                if (properties[j] == "setInCentre")
                {
                    conv.reportInstance.inCentre = true;
                } else if (properties[j].Contains("searchArea="))
                {
                    conv.reportInstance.ofType.searchArea = Convert.ToInt32(properties[j].Split('=')[1]);
                } else if (properties[j].Contains("searchWork="))
                {
                    conv.reportInstance.ofType.searchWork = Convert.ToInt32(properties[j].Split('=')[1]);
                }
            }

            //now the scene
            foreach (XmlElement elementXML in sceneNode.ChildNodes)
            {
                // Elements without an id get "unknown1", "unknown2" and so on, counted per
                // conversation.
                string eid = (elementXML.GetAttribute("id")).ToLower();
                if (eid == string.Empty){
                    eid = "unknown" + unkCount++;
                    Debug.LogWarning("unset element ID " + eid);
                }

                string tag = elementXML.Name;
                EventElement element = null;
                // The tag picks the element class, and several spellings map to the same one. deco
                // is a work FireJob with zero work. witness and passerby are EventCriminal with a
                // localized type name, and a passerby also gets timeToResolve 0. An unknown tag is
                // logged and still built as an EventCriminal.
                if (tag == "criminal" || tag == "suspect")
                {
                    element = new EventCriminal(scene);
                }
                else if (tag == "injuried" || tag == "injured")
                {
                    element = new Injuried(scene);
                }
                else if (tag == "fire" || tag == "firework")
                {
                    element = new FireJob(scene, false);
                }
                else if (tag == "tech" || tag == "work")
                {
                    element = new FireJob(scene, true);
                }
                else if (tag == "deco")
                {
                    var fj = new FireJob(scene, true);
                    fj.work = 0f;
                    element = fj;
                }
                else if (tag == "witness")
                {
                    var ec = new EventCriminal(scene); //hardcork
                    ec.typeName = LEManager.Get("ee.witness");
                    element = ec;
                }
                else if (tag == "passerby")
                {
                    var ec = new EventCriminal(scene); //hardcork
                    ec.typeName = LEManager.Get("ee.passerby");
                    ec.timeToResolve = 0;
                    element = ec;
                }
                else if (tag == "dead")
                {
                    element = new EventDead(scene, null);
                }
                else if (tag == "timer")
                {
                    element = new EventTimer(scene);
                }
                else
                {
                    Debug.LogError("unknown type in XML: " + tag);
                    element = new EventCriminal(scene);
                }

                string elementPrs = elementXML.GetAttribute("elementProperties");
                element.elementProperties = elementPrs;
                // setParameters runs only for a non-empty property string.
                if (elementPrs != string.Empty)
                {
                    element.setParameters(elementPrs);
                }

                element.blockedByID = elementXML.GetAttribute("blockedBy");
                element.addToAAR = elementXML.GetAttribute("addToAAR");
                element.text = Conversation.getTextForElem(elementXML, cid);
                element.actionOnEnd = elementXML.GetAttribute("actionOnEnd");

                try
                {
                    // Any failure while naming or randomizing the appearance is swallowed, so the
                    // element is still added.
                    if (element is EventPerson)
                    {
                        (element as EventPerson).appearance.name = element.text;
                        (element as EventPerson).appearance.randomizeRest();
                    }
                }
                catch (Exception)
                {

                }

                try
                {
                    // If adding fails the error is logged and only this element is dropped; the
                    // loop continues with the next one.
                    scene.addElement(eid, element);
                }
                catch (Exception e)
                {
                    Debug.LogError("error adding element " + eid + "\n" + e);
                }
            }
            return conv;
        }

        /// <summary>
        /// Builds the current duty's scripted calls from conversationsSpec: each call of this duty
        /// (dutyDay = duties done so far) at the index of its order, with null where an order has
        /// no call, so getConversation hands them out in order and skips the gaps.
        /// </summary>
        public IEnumerator loadConversationsList()
        {
            int duty = GameManager.instance.levelData.globalStatistics.dutiesDone;
            conversations = new List<Conversation>();
            lastCallIDx = -1;

            foreach (ConversationSpec spec in conversationsSpec.FindAll(item => item.dutyDay == duty))
            {
                // Pads with nulls up to the spec's order, so orders 0 and 3 give [call, null,
                // null, call]; a later spec with the same order replaces the earlier one.
                while (conversations.Count <= spec.order)
                {
                    conversations.Add(null);
                }
                conversations[spec.order] = loadConversationByID(spec.callID, spec.deactivatedIds);
                // One call a frame, so the loader can redraw.
                yield return null;
            }
        }

        /// <summary>
        /// Both the Calls folder and, when present, DLC assets are tried; the last result tried
        /// decides failure, and a call already loaded makes both attempts return early.
        /// </summary>
        internal Conversation loadConversationByID(string id, List<string> deactivatedIDs = null, bool forcereload = false)
        {
            Debug.Log("Loading conversation id: " + id);
            float time = Time.realtimeSinceStartup;

            string error = string.Empty;

            error = tryToLoadConv(id, getConversationPath(id, "Calls"));

            if(AssetDLCManager.instance)
            {
                error = tryToLoadConv(id, "dlc");
            }
            
            Debug.LogWarning("Error code - " +error);


            // An empty code means the id is cached in allConversationsXML, which stores keys in
            // lower case.
            if(error == string.Empty)
            {
                var conv = loadConversationNew(allConversationsXML[id.ToLower()], deactivatedIDs);
                Debug.Log("Loading conversation id: " + id + " t: " + (Time.realtimeSinceStartup - time));
                return conv;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty string on success or when the id is already cached (unless force is
        /// set), and "ERROR" otherwise. A folder path is read as &lt;path&gt;&lt;id&gt;.xml through
        /// WWW; "dlc" reads the DLC TextAsset named by the id. The parsed elements and the path are
        /// stored, and the lang file for the current set is added if it exists. Exceptions are
        /// logged and return "ERROR".
        /// </summary>
        internal string tryToLoadConv(string id, string path, bool force = false)
        {
            try
            {
                string txt = string.Empty;
                if (allConversationsXML.ContainsKey(id.ToLower()) && !force)
                {
                    Debug.Log("already loaded?");
                    return string.Empty;
                }

                if (path != "dlc")
                {
                    var www = new WWW(path + id + ".xml");
                    // Waits synchronously, so the text is available before this method returns.
                    while (!www.isDone) { }

                    if (www.isDone)
                    {
                        txt = www.text;
                    }

                    // A missing file is reported as an error, as nothing was loaded.
                    if (string.IsNullOrEmpty(txt)) return "ERROR";
                }
                else
                {
                    txt = AssetDLCManager.instance.getAsset<TextAsset>(id).text;
                }

                Debug.LogWarning("Reading conv from: " + path);


                if (txt != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(txt);
                    loadAllFromXML(doc);

                    allConversationsPaths[id.ToLower()] = path;
                }

                // The localization file sits in the call's lang folder and is named after the
                // current set, e.g. <path>lang/<set>.txt.
                var langpath = path + "lang/" + LEManager.CurrentLocSet + ".txt";

                if (File.Exists(langpath))
                {
                    LEManager.addDictionary(langpath);
                    Debug.LogWarning("Reading lang from: " + langpath);
                }

                return string.Empty;
            }
            catch (Exception err)
            {
                Debug.LogError("ERROR LOADING CONVERSATION " + id + ":\n" + err);
                return "ERROR";
            }
        }


        internal string getConversationPath(string id, string dest)
        {
            // For id "abc" and dest "Calls" this gives <streamingAssetsPath>/Calls/abc/; the
            // trailing slash lets tryToLoadConv append id + ".xml".
            return Application.streamingAssetsPath + "/" + dest + "/" + id + "/";
        }




        //convert from xml to a format readable for calls lib
        public static string formatRawXml(string txt, bool save = true)
        {
            // Regex passes turn the raw export into XML that loadAllFromXML can read. The data
            // content is wrapped in a conversations element, and "<_" becomes a closing tag, so
            // "<_scene>" becomes "</scene>". Empty attributes and stray XMLelement and textauto
            // values are removed. Self-closed conversation, dialog, scene and aar tags are
            // reopened so their children nest. With save set, the result is written to
            // Resources/<conversationsDB>.xml under dataPath.
            string xml = txt;

            //add conversations
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<data>", "<data><conversations>");

            xml = System.Text.RegularExpressions.Regex.Replace(xml, "</data>", "</conversations></data>");

            //ends
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<_", "</");

            //remove empties
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "[a-zA-Z0-9]*=\"\"", string.Empty);

            //remove bad xmlelems
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "XMLelement=\"[/A-z]*\"", string.Empty);

            //remove bad texts
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "textauto=\"#VALUE!\"", string.Empty);

            //bring other endings
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<(conversation .*)/>", "<$1>");
            // Dialog and aar lose their attributes when reopened, while conversation and scene
            // keep theirs.
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<(dialog ).*/>", "<$1>");
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<(scene .*)/>", "<$1>");
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<(aar ).*/>", "<$1>");

            //one space
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "</([a-z]*)[ ]*/>", "</$1>");
            // Collapses runs of spaces to one; tabs and line breaks are left as they are.
            xml = System.Text.RegularExpressions.Regex.Replace(xml, "[ ]{1,}", " ");

            xml = System.Text.RegularExpressions.Regex.Replace(xml, "<_", "</");

            if (save) File.WriteAllText(Application.dataPath + "/Resources/" + Preferences.conversationsDB + ".xml", xml);

            Debug.Log("Importing... finished? ");

            return xml;
        }


        /// <summary>
        /// For each conversation element it creates &lt;parent&gt;&lt;dest&gt;/&lt;id&gt;/ with
        /// sounds and lang subfolders and writes the element there as &lt;id&gt;.xml, wrapped in
        /// data and conversations. It then generates localization keys: CustomCalls gets its own
        /// lang/default.txt, while Calls appends to dataPath/langRegen.txt, which is recreated
        /// empty at the start of a Calls import. It returns the ids in document order.
        /// </summary>
        public static List<string> parseAndSave(string txt, string destDirectory, string directoryParent = null)
        {
            // Null text is read as empty, so no conversations are found.
            XmlTextReader reader = new XmlTextReader(new MemoryStream(Encoding.UTF8.GetBytes(txt ?? string.Empty)));
            reader.XmlResolver = null;

            // The default parent is the project's StreamingAssets folder, where
            // getConversationPath looks for the Calls folders.
            if (directoryParent == null) directoryParent = Application.dataPath + "/StreamingAssets/";

            List<string> conversations = new List<string>();

            if (destDirectory == "Calls")
            {
                File.Delete(Application.dataPath + "/langRegen.txt");
                File.Create(Application.dataPath + "/langRegen.txt").Dispose();
            }

            while (reader.ReadToFollowing("conversation"))
            {
                // The subtree starts on the conversation element, so its first Read and
                // ReadOuterXml copy the whole element.
                XmlReader inner = reader.ReadSubtree();

                string id = reader.GetAttribute("id");

                string directory = directoryParent + destDirectory + "/" + id;
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                if (!Directory.Exists(directory + "/sounds"))
                {
                    Directory.CreateDirectory(directory + "/sounds");
                }

                if (!Directory.Exists(directory + "/lang"))
                {
                    Directory.CreateDirectory(directory + "/lang");
                }

                StringBuilder output = new StringBuilder();
                output.AppendLine("<data><conversations>");

                while (inner.Read())
                {
                    output.AppendLine(inner.ReadOuterXml());
                }

                output.AppendLine("</conversations></data>");
                // Turns &#xD; and &#xA; references back into raw carriage returns and line feeds
                // before the file is written.
                var callXml = output.ToString().Replace("&#xD;", "\r").Replace("&#xA;", "\n");

                File.WriteAllText(directory + "/" + id + ".xml", callXml, Encoding.UTF8);

                XmlDocument callDoc = new XmlDocument();
                callDoc.XmlResolver = null;
                callDoc.LoadXml(callXml);

                if (destDirectory == "CustomCalls")
                {
                    // Without append, default.txt is overwritten and wrapped in braces.
                    ScenarioConversations.generateLocKeys(callDoc, directory + "/lang/" + "default.txt");
                }
                else if(destDirectory == "Calls")
                {
                    ScenarioConversations.generateLocKeys(callDoc, Application.dataPath + "/langRegen.txt", true);
                }

                conversations.Add(id);
            }

            return conversations;
        }
    }
}
