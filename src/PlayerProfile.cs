/*
 * Holds a player's saved progress (experience, achievements, tutorial flag, campaign) and writes
 * it as XML to the app's persistent data folder. It also builds the campaign's scenario list,
 * interleaving six fixed base cities with four DLC cities whose ids come from the static ELM and
 * SaR lists. checkAchievements seeds an empty achievement list from AchievementManager and saves
 * at once.
 */
using Cyvilin.GameLogic;
using Cyvilin.General;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class PlayerProfile
{
    public int experience;
    public List<Achievement> achievementList;
    public bool tutorialPassed;
    public Campaign campaign = new Campaign();

    /// <summary>
    /// GetDlcCities reads each list's entries by position, so their order matters.
    /// </summary>
    public static readonly ReadOnlyCollection<string> elmCities;
    public static readonly ReadOnlyCollection<string> sarCities;
    

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to create the object when it
    /// builds a profile.
    /// </summary>
    public PlayerProfile()
    {
    }

    static PlayerProfile()
    {
        elmCities = new ReadOnlyCollection<string>(new List<string>()
        {
            "campaign_miami",
            "158809705",
        });
        sarCities = new ReadOnlyCollection<string>(new List<string>()
        {
            "150921144",
            "campaign_detroit",
        });
    }

    public void Save()
    {
        XmlSerializer formatter = new XmlSerializer(typeof(PlayerProfile));
        // FileMode.Create overwrites any earlier profile; only public instance fields are written,
        // not the static city lists.
        FileStream fs = new FileStream(Application.persistentDataPath + "/PlayerProfile.xml", FileMode.Create);

        formatter.Serialize(fs, this);

        fs.Close();
    }


    internal Achievement getAchivBId(string Id)
    {

        // If no achievement has this id, FindIndex returns -1 and the indexer throws.
        return achievementList[achievementList.FindIndex(item => item.id == Id)];
    }

    public List<Cyvilin.GameLogic.Scenario> CreateScenario()
    {
        List <Cyvilin.GameLogic.Scenario> scenarios = new List<Cyvilin.GameLogic.Scenario>();

        List<Cyvilin.GameLogic.Scenario> baseCities = GetBaseCities();
        List<Cyvilin.GameLogic.Scenario> dlcCities = GetDlcCities();

        // Only the first base city is unlocked here; the rest keep the lock state Scenario gives
        // them.
        baseCities[0].locked = false;

        // With both DLCs the order is Kapolei, Miami, Albuquerque, Anchorage, Chicago, Detroit,
        // San Francisco, New York, Boston, Washington; with neither DLC it is just the six base
        // cities.
        scenarios.Add(baseCities[0]);
        if(Singleton<GameContent>.instance.hasDLCELM())
        {
            scenarios.Add(dlcCities[0]);
        }

        scenarios.Add(baseCities[1]);

        if(Singleton<GameContent>.instance.hasDLCSaR())
        {
            scenarios.Add(dlcCities[1]);
        }

        scenarios.Add(baseCities[2]);

        if (Singleton<GameContent>.instance.hasDLCSaR())
        {
            scenarios.Add(dlcCities[2]);
        }

        scenarios.Add(baseCities[3]);
        scenarios.Add(baseCities[4]);
        if(Singleton<GameContent>.instance.hasDLCELM())
        {
            scenarios.Add(dlcCities[3]);
        }
        scenarios.Add(baseCities[5]);

        return scenarios;
    }

    public List<Cyvilin.GameLogic.Scenario> GetBaseCities()
    {
        List<Cyvilin.GameLogic.Scenario> baseCities = new List<Cyvilin.GameLogic.Scenario>();
        baseCities.Add(new Cyvilin.GameLogic.Scenario("Kapolei", "150921582"));
        baseCities.Add(new Cyvilin.GameLogic.Scenario("Albuquerque", "151364049"));
        baseCities.Add(new Cyvilin.GameLogic.Scenario("Chicago", "153388690"));
        baseCities.Add(new Cyvilin.GameLogic.Scenario("San Francisco", "26819236"));
        baseCities.Add(new Cyvilin.GameLogic.Scenario("New York", "61785451"));
        baseCities.Add(new Cyvilin.GameLogic.Scenario("Washington", "158368533"));

        return baseCities;
    }

    public List<Cyvilin.GameLogic.Scenario> GetDlcCities()
    {
        List<Cyvilin.GameLogic.Scenario> scenarios = new List<Cyvilin.GameLogic.Scenario>();

        // Miami and Boston use ELM ids, Anchorage and Detroit use SaR ids; CreateScenario relies
        // on this index order.
        scenarios.Add(new Cyvilin.GameLogic.Scenario("Miami", elmCities[0]));
        scenarios.Add(new Cyvilin.GameLogic.Scenario("Anchorage", sarCities[0]));
        scenarios.Add(new Cyvilin.GameLogic.Scenario("Detroit", sarCities[1]));
        scenarios.Add(new Cyvilin.GameLogic.Scenario("Boston", elmCities[1]));

        return scenarios;
    }

    internal void checkAchievements()
    {
        if(achievementList == null || achievementList.Count == 0)
        {
            // Runs when the list is null or empty, so a new profile gets every achievement from
            // the manager before Save persists it.
            achievementList = new List<Achievement>(Singleton<AchievementManager>.instance.allAchievements.Values);
            Save();
        }
    }
}
