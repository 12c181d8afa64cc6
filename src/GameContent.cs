/*
 * Builds the game's static catalogs once, when the singleton initializes. The culture is switched
 * first, then infrastructure and equipment are filled from hard-coded entries and vehicle types
 * are parsed from an XML resource. Lookup methods return entries by id. Ownership of each DLC
 * requires both a preference flag and a purchase check. That result decides which conversation
 * ids, equipment and vehicles are offered. Other methods read localized names of custom maps from
 * XML files under the persistent data path.
 */
using System.Collections.Generic;
using LocalizationEditor;
using Assets.Scripts.General;
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.GameLogic;
using System.Linq;

/// <summary>
/// Load all data about level, used to place incident data, menu data, hud, ...
/// </summary>
public class GameContent : Singleton<GameContent>
{

    #region FIELDS

    /// <summary>
    /// Keyed by equipment id and filled by loadEquipment; getEquipmentTypeById reads from it, and
    /// EquipmentInstance relies on it to restore its type.
    /// </summary>
    public NiceDictionary<string, EquipmentType> allTypeEquipent = new NiceDictionary<string, EquipmentType>();
    public NiceDictionary<string, PoliceVehicleType> allTypeVehicle = new NiceDictionary<string, PoliceVehicleType>();
    public NiceDictionary<string, InfrastructureType> allTypeInfrastructure = new NiceDictionary<string, InfrastructureType>();
    /// <summary>
    /// Both lists stay null until groupConversations runs, which the getters below do on first use.
    /// The getters hand these same list objects to callers.
    /// </summary>
    private List<string> generableConv;
    private List<string> generableOnceConv;

    #endregion

    #region BUILD INCIDENTS

    #region CONVERSATIONS

    /// <summary>
    /// Only creates both lists empty. Calling it again discards any ids already gathered.
    /// </summary>
    public void groupConversations()
    {
        Debug.Log("checking conversations folders");

        generableConv = new List<string>();
        generableOnceConv = new List<string>();
    }

    /// <summary>
    /// Opens "&lt;path&gt;/&lt;id&gt;.xml" and reads the elementProperties attribute of the first
    /// conversation element. It then hands the lowercased text on so the id can be sorted into a
    /// generation list.
    /// </summary>
    private void checkCallTypeInPath(string path, string id)
    {
        Debug.Log("checking call id :" + id + "at path: " + path);
        // With a null resolver, external references in the file are not resolved.
        XmlReader xmlReader = new XmlTextReader(path + "/" + id + ".xml") { XmlResolver = null };
        xmlReader.ReadToFollowing("conversation");
        xmlReader.MoveToAttribute("elementProperties");
        string convProperty = xmlReader.Value.ToLower();
        getConversationType(convProperty, id, path);
        xmlReader.Close();
    }

    /// <summary>
    /// Expects lowercased text, since it matches only lowercase keys. All whitespace is removed
    /// first, so "type = generableOnce" still matches. The id is lowercased before it is stored.
    /// </summary>
    private void getConversationType(string propString, string id, string path)
    {
        propString = Regex.Replace(propString, @"\s+", string.Empty);
        id = id.ToLower();
        // The once check must come first: "type=generableonce" also contains "type=generable", so
        // testing in the other order would put every once-only conversation into the repeatable
        // list.
        if (propString.Contains("type=generableonce"))
        {
            generableOnceConv.Add(id);

            Debug.LogWarning("Call added to generableonce: " + id + " from: " + path);
        }
        else if (propString.Contains("type=generable"))
        {
            generableConv.Add(id);

            Debug.LogWarning("Call added to generable: " + id + " from: " + path);
        }
    }
    #endregion

    #endregion

    #region LOAD DATA
    #region LOAD ALL DATA

    #region LOAD ALL TYPES

    /// <summary>
    /// Runs when the singleton is created, so the catalogs are ready before anything looks up a
    /// type.
    /// </summary>
    protected override void InitializeSingleton()
    {
        // Set before loading so that float.Parse and int.Parse in loadVehicles read "1.5" the same
        // way on every device locale; under a comma-decimal culture the parse would fail or give
        // other values.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        loadAllTypes();
    }

    /// <summary>
    /// Each loader fills only its own dictionary, so they do not depend on one another.
    /// </summary>
    public void loadAllTypes()
    {
        loadInfrastructure();
        loadEquipment();
        loadVehicles();
    }
    #endregion

    #region INFRASTRUCTURE

    public void loadInfrastructure()
    {
        // id, name, icon, price 
        allTypeInfrastructure.Add("i_station", new InfrastructureType("i_station","Police Department", string.Empty, 500000, "police"));
        allTypeInfrastructure.Add("i_hospital", new InfrastructureType("i_hospital","Hospital", string.Empty, 700000, "medical"));
        allTypeInfrastructure.Add("i_firestation", new InfrastructureType("i_firestation","Fire Station", string.Empty, 500000, "fire"));
        allTypeInfrastructure.Add("i_radar", new InfrastructureType("i_radar","SpeedCamera", string.Empty, 150000, string.Empty));
    }

    #endregion

    #region EQUIPMENT

    /// <summary>
    /// Entries are gathered in a temporary list and then keyed by their own id, so the dictionary
    /// key always equals the type's id field.
    /// </summary>
    public void loadEquipment()
    {

        List<EquipmentType> equipmentListTemp = new List<EquipmentType>();
        equipmentListTemp.Add(new EquipmentType("e_tonfa", "police", 200, "CRIMINAL", 10, 1));
        equipmentListTemp.Add(new EquipmentType("e_pistol", "police", 1000, "none", 20, 1));
        equipmentListTemp.Add(new EquipmentType("e_rifle", "police", 3000, "none", 20, 0.5f));
        equipmentListTemp.Add(new EquipmentType("e_vest", string.Empty, 1500, "none", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_firstmedkit", string.Empty, 3000, "INJURED", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_techtools", string.Empty, 3000, "TECH", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_knife", string.Empty, 0, "none", 10, 1));
        equipmentListTemp.Add(new EquipmentType("e_baseball", string.Empty, 0, "none", 15, 2));
        equipmentListTemp.Add(new EquipmentType("e_fist", string.Empty, 0, "none", 5, 1));
        equipmentListTemp.Add(new EquipmentType("e_terminal", "police", 3000, "CRIMINAL", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_defuse", "police", 5000, "BOMB", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_taser", "police", 3000, "none", 5, 0.05f));
        equipmentListTemp.Add(new EquipmentType("e_shotgun", "police", 2000, "none", 60, 3));
        equipmentListTemp.Add(new EquipmentType("e_defib", string.Empty, 5000, "INJURED", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_dog", "police", 3000, "LOOK", 30, 3));
        equipmentListTemp.Add(new EquipmentType("e_firesuit", "fire", 2500, "FIRE", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_exting", string.Empty, 1000, "FIRE", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_firemask", "fire", 2000, "none", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_chestcomp", "medical", 3000, "INJURED", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_peppers", "police", 500, "none", 7, 0.2f));
        equipmentListTemp.Add(new EquipmentType("e_riotcont", "police", 2500, "none", 5, 0.25f));
        equipmentListTemp.Add(new EquipmentType("e_searchvest", string.Empty, 3500, "LOOK", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_drone", string.Empty, 1500, "LOOK", 0, 1));
        equipmentListTemp.Add(new EquipmentType("e_termo", string.Empty, 2500, "LOOK", 0, 1));
       

        foreach (EquipmentType info in equipmentListTemp)
        {
            allTypeEquipent.Add(info.id, info);
        }
    }
    #endregion

    #endregion

    #region CONVERSATION
    /// <summary>
    /// Returns the shared list after appending the base ids, then ids for each owned DLC. DLC ids
    /// are gated twice: the purchase check must pass, and the asset manager must exist and report
    /// that DLC loaded. Each id is added only if its asset exists.
    /// </summary>
    public List<string> getAllGenerableOnceConversations()
    {
        // Lazy creation, so this works even if groupConversations was never called.
        if (generableOnceConv == null)
        {
            groupConversations();
        }
                
        this.generableOnceConv.Add("89");
        this.generableOnceConv.Add("97");
        this.generableOnceConv.Add("81");
        this.generableOnceConv.Add("68");
        this.generableOnceConv.Add("53");
        this.generableOnceConv.Add("107");
        this.generableOnceConv.Add("102");
        this.generableOnceConv.Add("own24");
        this.generableOnceConv.Add("own79");
        this.generableOnceConv.Add("82a");
        this.generableOnceConv.Add("steve");
        this.generableOnceConv.Add("ch4");

        // These ids need only the ownership check, not any loaded assets.
        if(isFirstResponse())
        {
            this.generableOnceConv.Add("go90");
            this.generableOnceConv.Add("ksold3");
            this.generableOnceConv.Add("chris");
        }

        if(isELM())
        {
            // The Unity bool conversion of instance fails when the manager is absent or destroyed,
            // which keeps the isLoaded access from running on a missing object.
            if(AssetDLCManager.instance && AssetDLCManager.instance.everyLifeMattersDLC.isLoaded)
            {
                if(AssetDLCManager.instance.isAssetExist("mia3snake"))
                {
                    this.generableOnceConv.Add("mia3snake");
                }
                if(AssetDLCManager.instance.isAssetExist("mia4water"))
                {
                    this.generableOnceConv.Add("mia4water");
                }
            }
        }

        if(isSaR())
        {
            if(AssetDLCManager.instance && AssetDLCManager.instance.searchAndRescueDLC.isLoaded)
            {
                if(AssetDLCManager.instance.isAssetExist("alb4search"))
                {
                    this.generableOnceConv.Add("alb4search");
                }

                if(AssetDLCManager.instance.isAssetExist("ch1search"))
                {
                    this.generableOnceConv.Add("ch1search");
                }

                if(AssetDLCManager.instance.isAssetExist("rapecall"))
                {
                    this.generableOnceConv.Add("rapecall");
                }
            }
        }
        // This is the field itself, so changes a caller makes to it are seen by later callers.
        return generableOnceConv;
    }

    /// <summary>
    /// Follows the same pattern as the once-only list: lazy creation, base ids, then DLC ids that
    /// are each gated by purchase, loaded DLC and an existing asset.
    /// </summary>
    public List<string> getAllGenerableConversations()
    {
        if (generableConv == null)
        {
            groupConversations();
        }

        this.generableConv.Add("gen10");
        this.generableConv.Add("gen10_3");
        this.generableConv.Add("gen11");
        this.generableConv.Add("gen11_2");
        this.generableConv.Add("gen12");
        this.generableConv.Add("gen12");
        this.generableConv.Add("gen13");
        this.generableConv.Add("gen13_2");
        this.generableConv.Add("gen14");
        this.generableConv.Add("gen16");
        this.generableConv.Add("gen18");
        this.generableConv.Add("gen19");
        this.generableConv.Add("gen20");
        this.generableConv.Add("gen20_2");
        this.generableConv.Add("gen21");
        this.generableConv.Add("gen22");
        this.generableConv.Add("gen19");
        this.generableConv.Add("gen21");
        this.generableConv.Add("gen22");
        
        if(isELM())
        {
            if(AssetDLCManager.instance && AssetDLCManager.instance.everyLifeMattersDLC.isLoaded)
            {
                if(AssetDLCManager.instance.isAssetExist("genvandals"))
                {
                    this.generableConv.Add("genvandals");
                }

                if(AssetDLCManager.instance.isAssetExist("genbreath"))
                {
                    this.generableConv.Add("genbreath");
                }
            }
        }

        if(isSaR())
        {
            if(AssetDLCManager.instance && AssetDLCManager.instance.searchAndRescueDLC.isLoaded)
            {
                if(AssetDLCManager.instance.isAssetExist("gensearch"))
                {
                    this.generableConv.Add("gensearch");
                }

                if(AssetDLCManager.instance.isAssetExist("gen11search"))
                {
                    this.generableConv.Add("gen11search");
                }

                if(AssetDLCManager.instance.isAssetExist("gen11_2search"))
                {
                    this.generableConv.Add("gen11_2search");
                }
                if(AssetDLCManager.instance.isAssetExist("gen16search"))
                {
                    this.generableConv.Add("gen16search");
                }
                if(AssetDLCManager.instance.isAssetExist("genhomeless"))
                {
                    this.generableConv.Add("genhomeless");
                }
            }
        }
        return generableConv;
    }

    #endregion

    #region UNLOCKED CONTENT
    /// <summary>
    /// Builds a fresh list of ids from the loaded vehicle catalog, so it is empty if loadVehicles
    /// found no entries.
    /// </summary>
    public List<string> getUnlockedVehicles()
    {
        List<string> unlockedVehiclesIds = new List<string>();

        foreach(PoliceVehicleType vehicle in allTypeVehicle.Values)
        {
            // A vehicle is unlocked by either route: its id is listed as buyable in the current
            // level data, or its dlc code names an owned DLC. For example, a vehicle whose dlc
            // attribute is "ELM" is unlocked when isELM passes, even if the level does not list
            // it.
            if(GameManager.instance.levelData.buyableVehicle.Contains(vehicle.id) || isDLCenalbedByCode(vehicle.dlc))
            {
                unlockedVehiclesIds.Add(vehicle.id);
            }
        }

        return unlockedVehiclesIds;
    }

    /// <summary>
    /// Copies the level's buyable ids into a new list, so adding the DLC items below does not
    /// change the level data.
    /// </summary>
    internal List<string> getUnlockedEquipment()
    {
        List<string> equipmentTypes = new List<string>();

        foreach(string equipment in GameManager.instance.levelData.buyableEquipent)
        {
            equipmentTypes.Add(equipment);
        }

        // Each group is tied to one DLC; the ids must match keys added in loadEquipment for later
        // lookups to find them.
        if(hasDLCSpecialResources())
        {
            equipmentTypes.Add("e_defuse");
            equipmentTypes.Add("e_taser");
            equipmentTypes.Add("e_shotgun");
            equipmentTypes.Add("e_defib");
            equipmentTypes.Add("e_dog");
            equipmentTypes.Add("e_firesuit");
        }

        if(hasDLCFirstResponse())
        {
            equipmentTypes.Add("e_exting");
            equipmentTypes.Add("e_firemask");
            equipmentTypes.Add("e_chestcomp");
        }

        if(hasDLCELM())
        {
            equipmentTypes.Add("e_peppers");
            equipmentTypes.Add("e_riotcont");
        }

        if(hasDLCSaR())
        {
            equipmentTypes.Add("e_searchvest");
            equipmentTypes.Add("e_drone");
            equipmentTypes.Add("e_termo");
        }
        return equipmentTypes;
    }

    /// <summary>
    /// Ownership needs both the preference flag and a purchase confirmation. If the purchase
    /// component is missing, the result stays false without an exception.
    /// </summary>
    public bool isFirstResponse()
    {
        try
        {
            bool isBought = false;
            if(InAppPurchaseComponent.instance)
            {
                // The && stops before IsPurchased when the preference flag is off.
                isBought = PreferencesEdit.instance.isFirstResponseDLC && InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.firstResponseDLC.id, true);
            }      

            Debug.LogWarning("DLC FR: " + isBought);

            return isBought;
        }

        catch(Exception err)
        {
            Debug.LogError(err);
            return false;
        }
    }

    /// <summary>
    /// Same rule as isFirstResponse, using the special-resources preference flag and product id.
    /// </summary>
    public bool isSpecialResources()
    {
        try
        {
            bool isBought = false;
            if(InAppPurchaseComponent.instance)
            {
                isBought = PreferencesEdit.instance.isSpecialResourcesDLC && InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.specialResourcesDLC.id, true);
            }
                       
            Debug.LogWarning("DLC Special Res: " + isBought);
            return isBought;
        }

        catch(Exception err)
        {
            Debug.LogError(err);
            return false;
        }
    }

    public bool isELM()
    {
        try
        {
            bool isBought = false;
            if(InAppPurchaseComponent.instance)
            {
                isBought = PreferencesEdit.instance.isEveryLifeMattersDLC && InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.everyLifeMattersDLC.id, true);
            }
           
            Debug.LogWarning("DLC ELM: " + isBought);
            return isBought;
        }

        catch(Exception err)
        {
            Debug.LogError(err);
            return false;
        }
    }

    public bool isSaR()
    {
        try
        {
            bool isBought = false;
            if(InAppPurchaseComponent.instance)
            {
                isBought = PreferencesEdit.instance.isSearchAndRescueDLC && InAppPurchaseComponent.instance.IsPurchased(InAppPurchaseComponent.instance.searchAndRescueDLC.id, true);
            }
            
            Debug.LogWarning("DLC SAR: " + isBought);
            return isBought;
        }

        catch(Exception err)
        {
            Debug.LogError(err);
            return false;
        }
    }

    /// <summary>
    /// This and the three methods below go through hasDLC with a numeric id, so numeric ids and the
    /// named checks resolve the same way.
    /// </summary>
    public bool hasDLCFirstResponse()
    {
        return hasDLC(DLCIds.FIRST_RESPONSE_ID);
    }

    public bool hasDLCSpecialResources()
    {
        return hasDLC(DLCIds.SPECIAL_RESOURCES_ID);
    }
    
    public bool hasDLCELM()
    {
        return hasDLC(DLCIds.EVERY_LIFE_MATTERS_ID);
    }
    
    public bool hasDLCSaR()
    {
        return hasDLC(DLCIds.SEARCH_AND_RESCUE_ID);
    }

    /// <summary>
    /// Converts the numeric id to a DLC enum through DLCIds.toDLC and calls the matching purchase
    /// check. Any enum value without a branch returns false.
    /// </summary>
    private bool hasDLC(uint dlcID)
    {
        DLCIds.DLC d = DLCIds.toDLC[dlcID];
        if(d == DLCIds.DLC.FR)
        {
            return isFirstResponse();
        }
        else if(d == DLCIds.DLC.SR)
        {
            return isSpecialResources();
        }
        else if(d == DLCIds.DLC.ELM)
        {
            return isELM();
        }
        else if(d == DLCIds.DLC.SAR)
        {
            return isSaR();
        }
        return false;
    }

    /// <summary>
    /// Tests substrings in a fixed order, so a combined code is enabled when any one part it
    /// contains is owned. An empty code matches nothing and returns false.
    /// </summary>
    public bool isDLCenalbedByCode(string code)
    {
        // Upper-casing makes "elm" and "ELM" equivalent.
        code = code.ToUpper();
        // "SNR" does not contain "SR" as a substring, so a search-and-rescue code never falls into
        // this branch.
        if(code.Contains("SR") && hasDLCSpecialResources())
        {
            return true;
        }
        else if(code.Contains("ELM") && hasDLCELM())
        {
            return true;
        }
        else if(code.Contains("FR") && hasDLCFirstResponse())
        {
            return true;
        }
        else if(code.Contains("SNR") && hasDLCSaR())
        {
            return true;
        }
        return false;
    }
    #endregion

    #region VEHICLE
    /// <summary>
    /// Reads the "vehicleTypes2" text resource and builds one PoliceVehicleType per child element
    /// of the vehicleTypes node. Attributes are parsed into fields, and names and descriptions come
    /// from localization.
    /// </summary>
    public void loadVehicles()
    {
       
        // Load 
        XmlDocument _xmlDoc = new XmlDocument();
        TextAsset xmlDocText = Resources.Load("vehicleTypes2") as TextAsset;
        _xmlDoc.LoadXml(xmlDocText.text);

        XmlElement root = _xmlDoc.DocumentElement;
        XmlNode vehiclesList = root.SelectSingleNode("vehicleTypes");
        // The loop variable is typed XmlElement, so every child node must be an element; a comment
        // or text node in the list would break the cast.
        foreach (XmlElement node in vehiclesList.ChildNodes)
        {

            PoliceVehicleType vt = new PoliceVehicleType();
            vt.id = node.GetAttribute("id");
            // Name and description are not stored in the XML; they are localization keys built
            // from the id, such as "management.vehicle.name.<id>".
            vt.name = LEManager.Get("management.vehicle.name." + vt.id);
            vt.type = node.GetAttribute("type");
            vt.description = LEManager.Get("management.vehicle.description." + vt.id);
            // GetAttribute returns an empty string for a missing attribute, and parsing an empty
            // string throws FormatException, which ends the whole load.
            vt.armour = float.Parse(node.GetAttribute("armour"));
            vt.criminalsSeats = int.Parse(node.GetAttribute("placesCriminals"));
            vt.teammembersSeats = int.Parse(node.GetAttribute("placesPolice"));
            vt.placesInjuried = int.Parse(node.GetAttribute("placesInjuried"));
            vt.icon = node.GetAttribute("icon");
            // Resources.Load returns null when no sprite exists at the path, so either sprite
            // field can be null.
            vt.iconSprite = Resources.Load<Sprite>("Icons/Teams/" + vt.icon);
            vt.iconSpriteBlack = Resources.Load<Sprite>("Icons/Teams/" + vt.icon + "_Black");
            vt.maxInTeam = int.Parse(node.GetAttribute("maxInTeam"));
            vt.maxSpeed = float.Parse(node.GetAttribute("speed"));
            vt.acceleration = float.Parse(node.GetAttribute("acceleration"));
            vt.speedModif = float.Parse(node.GetAttribute("speedmodif"));
            vt.terrain = node.GetAttribute("terrain");
            vt.visibility = float.Parse(node.GetAttribute("visibility"));
            // Only the exact text "YES" enables patrols; "yes" or a missing attribute leaves it
            // false.
            vt.patrols = (node.GetAttribute("patrols") == "YES") ? true : false;
            vt.price = int.Parse(node.GetAttribute("price"));
            vt.bonus = node.GetAttribute("bonus");
            // A missing dlc attribute becomes an empty string, which isDLCenalbedByCode treats as
            // not enabled.
            vt.dlc = node.GetAttribute("dlc");
            vt.upkeep = int.Parse(node.GetAttribute("upkeep"));
            allTypeVehicle.Add(vt.id, vt);
        }

        Debug.Log("Loading vehicle types COMPLETE! types no: " + allTypeVehicle.Count);
    }
    #endregion

    #region GET DATA
    /// <summary>
    /// This and the two lookups below index the catalogs directly with the caller's id.
    /// </summary>
    public PoliceVehicleType getVehicleTypeById(string ofTypeId)
    {
        return allTypeVehicle[ofTypeId];
    }

    internal EquipmentType getEquipmentTypeById(string ofTypeId)
    {
        return allTypeEquipent[ofTypeId];
    }

    internal InfrastructureType getInfastructureTypeById(string ofTypeId)
    {
        return allTypeInfrastructure[ofTypeId];
    }
    #endregion

    #region CUSTOM MAPS

    /// <summary>
    /// Tries three keys in turn: the name for the current language, then English, then the plain
    /// name. Null comes back only when none exist.
    /// </summary>
    public string getLocalizedName(string cityID)
    {
        string fullpath = Application.persistentDataPath + "/Maps/" + cityID + ".xml";
        // The language is the first two characters of the current localization set, so a set
        // beginning "fr" asks for the key "name:fr".
        string localizedName = this.getValueFromXML(fullpath, "name:" + LEManager.CurrentLocSet.Substring(0, 2));
        if(localizedName == null)
        {
            localizedName = this.getValueFromXML(fullpath, "name:en");
            if(localizedName == null)
            {
                localizedName = this.getValueFromXML(fullpath, "name");
            }
        }
        return localizedName;
    }

    /// <summary>
    /// Scans the tag elements under the first city element and returns the v attribute of the first
    /// tag whose k equals the given key, or null if none does.
    /// </summary>
    public string getValueFromXML(string xmlPath, string attribute)
    {
        string value = null;
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.IgnoreWhitespace = true;
        settings.XmlResolver = null;
        using XmlReader xmlReader = XmlReader.Create(xmlPath, settings);
        // Only the first city element is searched; tags outside it are never read.
        xmlReader.ReadToFollowing("city");
        XmlReader reader = xmlReader.ReadSubtree();
        
        while(reader.Read())
        {
            if(reader.Name == "tag")
            {
                string key = reader.GetAttribute("k");
                if(key == attribute)
                {
                    value = reader.GetAttribute("v");
                    // Closing the subtree reader makes the next Read return false, which ends the
                    // loop at the first match.
                    reader.Close();
                }
            }
        }

        xmlReader.Close();
        return value;
    }
    #endregion

    #region serach & RESCUE

    /// <summary>
    /// Builds a new list on every call, so callers may change it freely.
    /// </summary>
    public List<string> getSearchConvIds()
    {
        List<string> ids = new List<string>();
        ids.Add("rapecall");
        
        ids.Add("gensearch");
        ids.Add("alb4search");
        ids.Add("ch1search");
        ids.Add("gen11search");
        ids.Add("gen11_2search");
        ids.Add("gen16search");

        return ids;
    }
    #endregion
    #endregion
}
