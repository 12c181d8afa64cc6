/*
 * Builds the campaign's ordered chapter list. Each private chapter method starts from city data
 * made by LevelDataGenerator, then sets end-condition thresholds, sometimes installs a fixed
 * conversation schedule, and appends buyable items gated by DLC checks on GameContent.instance.
 * LoadChapters must run before GetChaptersCount or getChapterByNumber, since chapters stays null
 * until then. Which chapters exist, and so their 1-based numbers, depends on the DLC checks at
 * load time.
 */
using System;
using System.Collections.Generic;
using Cyvilin.GameLogic;
using Cyvilin.General;
using UnityEngine;

public class Campaign
{
    #region Данные

    /// <summary>
    /// Null until LoadChapters runs. A chapter's position in the list is its number minus one, so a
    /// missing DLC chapter shifts the chapters after it.
    /// </summary>
    List<LevelData> chapters;
    /// <summary>
    /// Starts empty, and nothing in this class adds to it.
    /// </summary>
    public List<Scenario> levelList = new List<Scenario>();

    /// <summary>
    /// Fixed list of city identifiers, some numeric strings and some named campaign ids. It is
    /// internal, so other code in the assembly can read or change it; this class never reads it.
    /// </summary>
    internal List<string> citiesInSCR = new List<string>( new string[] 
{ "151364049", "153388690", "26819236", "61785451", "158368533", "campaign_miami", "150921144", "campaign_detroit", "158809705" });
    #endregion

    #region Основные функции
    /// <summary>
    /// Reads chapters directly, so it throws NullReferenceException before LoadChapters. Afterwards
    /// it is 5 plus one per DLC-gated chapter added, which gives 5, 7 or 9.
    /// </summary>
    public int GetChaptersCount
    {
        get{  return chapters.Count; }
    }

    /// <summary>
    /// The number is 1-based: 1 returns index 0. A value below 1 or above GetChaptersCount throws
    /// ArgumentOutOfRangeException from the List indexer.
    /// </summary>
    public LevelData getChapterByNumber(int number)
    {
        return chapters[number-1];
    }

    /// <summary>
    /// Each call replaces the list with freshly generated LevelData, discarding earlier instances
    /// and any changes made to them.
    /// </summary>
    public void LoadChapters()
    {
        chapters = new List<LevelData>();
        chapters.Add(GetChapter_1());
        chapters.Add(GetChapter_2());
        chapters.Add(GetChapter_3());
        chapters.Add(GetChapter_4());
        chapters.Add(GetChapter_5());
        // DLC chapters alternate between SaR and ELM, and a missing DLC removes its entries
        // instead of leaving gaps. With ELM only, the list holds chapters 1–5, then GetChapter_7
        // as number 6 and GetChapter_9 as number 7.
        if( GameContent.instance.hasDLCSaR() )
            chapters.Add(GetChapter_6());
        if( GameContent.instance.hasDLCELM() )
            chapters.Add(GetChapter_7());
        if( GameContent.instance.hasDLCSaR() )
            chapters.Add(GetChapter_8());
        if( GameContent.instance.hasDLCELM() )
            chapters.Add(GetChapter_9());
    }
    #endregion

    /// <summary>
    /// LoadChapters calls this only when ELM content is present, so on that path the vehicle check
    /// below holds and ve_polcannon is added.
    /// </summary>
    private LevelData GetChapter_9()
    {
        LevelData GeneratedLevelData = LevelDataGenerator.generateBoston();
        // Thresholds in the DLC chapters rise in chapter order: reputationBorder is 60, 70, 80 and
        // 90 for chapters 6–9, and efficiency is 65 for chapter 6, then 70.
        GeneratedLevelData.endConditions.reputationBorder = 90f;
        GeneratedLevelData.endConditions.efficiency = 70;
        //Buyable equipment and vehicles
        if(GameContent.instance.hasDLCELM())
            GeneratedLevelData.buyableVehicle.Add("ve_polcannon");

        return GeneratedLevelData;
    }

    private LevelData GetChapter_8()
    {
        // Detroit sets no conversations, purchases or endCityAfterDuties of its own, so those stay
        // as generateDetroit produced them.
        LevelData GeneratedLevelData = LevelDataGenerator.generateDetroit();
        GeneratedLevelData.endConditions.reputationBorder = 80f;
        GeneratedLevelData.endConditions.efficiency = 70;

        return GeneratedLevelData;
    }

    private LevelData GetChapter_7()
    {
        // Miami adds purchases only under the ELM check and keeps the generator's conversations.
        LevelData GeneratedLevelData = LevelDataGenerator.generateMiami();
        GeneratedLevelData.endConditions.reputationBorder = 70f;
        GeneratedLevelData.endConditions.efficiency = 70;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCELM())
        {
            GeneratedLevelData.buyableEquipent.Add("e_riotcont");
            GeneratedLevelData.buyableVehicle.Add("ve_prisont");
        }
        return GeneratedLevelData;
    }

    private LevelData GetChapter_6()
    {
        // Anchorage adds purchases only under the SaR check and keeps the generator's
        // conversations.
        LevelData GeneratedLevelData = LevelDataGenerator.generateAnchorage();
        GeneratedLevelData.endConditions.reputationBorder = 60f;
        GeneratedLevelData.endConditions.efficiency = 65;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSaR())
        {
            GeneratedLevelData.buyableEquipent.Add("e_termo");
            GeneratedLevelData.buyableVehicle.Add("ve_policevan");
        }

        return GeneratedLevelData;
    }

    private LevelData GetChapter_5()
    {
        LevelData GeneratedLevelData = LevelDataGenerator.generateWashington();
        // Assigning a new ScenarioConversations discards any conversations the generator put on
        // this LevelData.
        GeneratedLevelData.scenarioConversations = new ScenarioConversations();
		// Each spec pairs an id with two integers and an optional list of strings, and null is
		// passed where no list is given. Here the first integer runs 0 to 2, and the second counts
		// up from 0 within each first value, giving groups of 5, 4 and 5.
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa3", 0, 0, null));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen10_3", 0, 1, new List<String> { "wheny", "injured1", "injured2", "carsno", "cars1", "whoi", "whoother" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen11_2", 0, 2, new List<String> { "2", "whenm", "whenh", "injured1", "injured2", "finea", "way" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen13_2", 0, 3, new List<String> { "faintno", "breathno", "drunkyes", "breathsmell", "breathno" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen14", 0, 4, new List<String> { "w1", "w3" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen16", 1, 0, new List<String> { "now", "idk", "gta" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen20_2", 1, 1, new List<String> { "2b", "garbage", "garage", "burnout", "cause1", "teens" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa1", 1, 2, null));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen19", 1, 3, new List<String> { "weeks", "headache", "othersym", "noeat", "burritoeat" } ));
		// "gen20_2" and "gen16" each appear twice in this chapter at different positions with
		// different lists, so ids are not unique keys in conversationsSpec.
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen20_2", 2, 0, new List<String> { "room", "garage", "2b" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen16", 2, 1, new List<String> { "now", "ok", "ok2", "gta", "parking", "hour" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen10", 2, 2, new List<String> { "whenm", "whenh", "injured1", "injured2" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen22", 2, 3, new List<String> { "2", "2b", "side", "mall", "illegal", "blocking", "myspot", "nospace", "privat" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("wa2", 2, 4, null));
        // This is the highest reputationBorder among the base chapters, which use 10, 30, 40, 70
        // and 100 for chapters 1–5.
        GeneratedLevelData.endConditions.reputationBorder = 100f;
        GeneratedLevelData.endConditions.efficiency = 60;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSpecialResources())
        {
            GeneratedLevelData.buyableEquipent.Add("e_defuse");
            GeneratedLevelData.buyableEquipent.Add("e_firesuit");
            GeneratedLevelData.buyableVehicle.Add("ve_swatvan");
            GeneratedLevelData.buyableVehicle.Add("ve_polhelibig");
        }
        if (GameContent.instance.hasDLCSaR())
        {
            GeneratedLevelData.buyableEquipent.Add("e_drone");
            GeneratedLevelData.buyableEquipent.Add("e_nightvision");
        }
        return GeneratedLevelData;
    }

    private LevelData GetChapter_4()
    {
        // San Francisco has no conversation block, so scenarioConversations stays as the generator
        // set it.
        LevelData GeneratedLevelData = LevelDataGenerator.generateSanFrancisco();
        GeneratedLevelData.endConditions.reputationBorder = 70f;
        GeneratedLevelData.endConditions.efficiency = 50;

        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSpecialResources())
        {
            GeneratedLevelData.buyableEquipent.Add("e_defib");
            GeneratedLevelData.buyableVehicle.Add("ve_ladder");
            GeneratedLevelData.buyableVehicle.Add("ve_firehosp");
        }
        // Three independent checks, so the item lists can hold any mix of the three DLC sets.
        if (GameContent.instance.hasDLCFirstResponse())
        {
            GeneratedLevelData.buyableEquipent.Add("e_firemask");
        }
        if (GameContent.instance.hasDLCSaR())
        {
            GeneratedLevelData.buyableEquipent.Add("e_searchvest");
            GeneratedLevelData.buyableVehicle.Add("ve_searchheli");
        }

        return GeneratedLevelData;
    }

    private LevelData GetChapter_3()
    {
        LevelData GeneratedLevelData = LevelDataGenerator.generateChicago();
        #region Диалоги
        // The Chicago schedule has 13 specs in three first-index groups of 4, 4 and 5.
        GeneratedLevelData.scenarioConversations = new ScenarioConversations();
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen16", 0, 0, new List<String> { "2b", "2c", "idk", "hour", "shop", "parking" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("alb2", 0, 1, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen13", 0, 2, new List<String> { "faintyes", "drunkno", "breathno", "breathy", "injuriesyes" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("alb1", 0, 3, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("ch1", 1, 0, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("alb4", 1, 1, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen20", 1, 2, new List<String> { "garbage", "garage" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("107", 1, 3, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("bribe", 2, 0, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen11", 2, 1, new List<String> { "wheny", "2b", "injured0", "way2", "way1", "fineb", "finea" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("ny3", 2, 2, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen14", 2, 3, new List<String> { "w1", "w2" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("alb3", 2, 4, null ));
        #endregion

        #region Прочие параметры
        // endCityAfterDuties is set only in chapters 1–3, as 1, 3 and 3; later chapters keep the
        // generator's value.
        GeneratedLevelData.endCityAfterDuties = 3;
		GeneratedLevelData.endConditions.reputationBorder = 40f;
        GeneratedLevelData.endConditions.efficiency = 50;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSpecialResources())
        {
            GeneratedLevelData.buyableEquipent.Add("e_shotgun");
            GeneratedLevelData.buyableEquipent.Add("e_dog");
            GeneratedLevelData.buyableVehicle.Add("ve_speedcar");
            GeneratedLevelData.buyableVehicle.Add("ve_medbike");
        }
        if (GameContent.instance.hasDLCFirstResponse())
        {
            GeneratedLevelData.buyableEquipent.Add("e_chestcomp");
        }
        #endregion
        return GeneratedLevelData;
    }

    private LevelData GetChapter_2()
    {
        LevelData GeneratedLevelData = LevelDataGenerator.generateAlbuquerque();
        #region Диалоги
		// The Albuquerque schedule has 12 specs, four in each first-index group from 0 to 2.
		GeneratedLevelData.scenarioConversations = new ScenarioConversations();
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("53", 0, 0, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("own79", 0, 1, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("68", 0, 2, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen19", 0, 3, new List<String> { "weeks", "headache", "othersym", "noeat", "burritoeat" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("steve", 1, 0, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen21", 1, 1, new List<String> { "running", "three", "four", "bottle", "knife", "light", "heavy", "calmno", "police1n" } ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("ny1", 1, 2, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("ny2", 1, 3, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("ch4", 2, 0, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("own67", 2, 1, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("102", 2, 2, null ));
		GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen18", 2, 3, new List<String> { "3", "4", "fight", "noises", "idk", "family" } ));
        #endregion

        #region Прочие параметры
        GeneratedLevelData.endCityAfterDuties = 3;
		GeneratedLevelData.endConditions.reputationBorder = 30f;
        GeneratedLevelData.endConditions.efficiency = 50;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSpecialResources())
        { 
            // Each DLC block appends to both lists on its own, so with all three DLCs the
            // equipment is e_taser, e_exting, e_peppers.
            GeneratedLevelData.buyableEquipent.Add("e_taser");
            GeneratedLevelData.buyableVehicle.Add("ve_unmarked");
        }
        if (GameContent.instance.hasDLCFirstResponse())
        {
            GeneratedLevelData.buyableEquipent.Add("e_exting");
            GeneratedLevelData.buyableVehicle.Add("ve_quad");
        }
        if (GameContent.instance.hasDLCELM())
        {
            GeneratedLevelData.buyableEquipent.Add("e_peppers");
        }
        #endregion
        return GeneratedLevelData;
    }

    private LevelData GetChapter_1()
    {
        // Kapolei has the smallest schedule: four specs, all in first-index group 0.
        LevelData GeneratedLevelData = LevelDataGenerator.generateKapolei();
        #region Диалоги
        GeneratedLevelData.scenarioConversations = new ScenarioConversations();
        GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("97", 0, 0, null ));
        GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("81", 0, 1, null));
        GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("gen12", 0, 2, new List<String>{"child", "empty", "emptymed"}));
        GeneratedLevelData.scenarioConversations.conversationsSpec.Add(new ConversationSpec("chris", 0, 3, null));
        #endregion

        #region Прочие параметры
        GeneratedLevelData.endConditions.reputationBorder = 10f;
        // A value of 1 here, against 3 in chapters 2 and 3.
        GeneratedLevelData.endCityAfterDuties = 1;
        GeneratedLevelData.endConditions.efficiency = 50;
        //Buyable equipment and vehicles
        if (GameContent.instance.hasDLCSpecialResources())
        {
            GeneratedLevelData.buyableVehicle.Add("ve_bicycle");
        }
        if (GameContent.instance.hasDLCFirstResponse())
        {
            GeneratedLevelData.buyableVehicle.Add("ve_horse");
        }
        // Unassigned equipment
        GeneratedLevelData.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_firstmedkit")));
        GeneratedLevelData.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.getEquipmentTypeById("e_pistol")));
        #endregion
        return GeneratedLevelData;
    }
}
