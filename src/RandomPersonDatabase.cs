/*
 * Supplies random people from an XML database read from the Resources asset PeopleDatabase into a
 * static instance. Load deserializes it once and drops people whose photoName is among the level's
 * generatedFaces. getRandomPerson loads on demand and, if loading fails, saves an empty database
 * file and loads again. It then picks an entry at random and removes it from the list, so each
 * person is handed out at most once. Save writes the object as XML.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;
using Cyvilin.Managers;
using Cyvilin.General;

public class RandomPerson
{
    [XmlAttribute]
    public bool generated = false;
    [XmlAttribute]
    public string name = string.Empty;
    [XmlAttribute]
    public string surename = string.Empty;
    [XmlAttribute]
    public string sex = string.Empty;
    [XmlAttribute]
    public string photoName = string.Empty;
    [XmlAttribute]
    public string type = string.Empty;

    public RandomPerson()
    {

    }

    public  RandomPerson(string name, string surename, string sex, string photoName)
    {
        this.name = name;
        this.surename = surename;
        this.sex = sex;
        this.photoName = photoName;
    }
}

[Serializable]
public class RandomPersonDatabase 
{
    [XmlIgnore]
    public static RandomPersonDatabase instance;

    public List<RandomPerson> randomizablePeople;

    public RandomPersonDatabase()
    {
        randomizablePeople = new List<RandomPerson>();
    }

    public RandomPerson getRandomPerson()
    {
        if (instance == null || instance.randomizablePeople == null)
        {
            Load();
        }

        if (instance == null || instance.randomizablePeople == null)
        {
            RandomPersonDatabase temp = new RandomPersonDatabase();
            // The empty database is written under the project's Resources folder via
            // Application.dataPath before Load is tried a second time.
            temp.Save(Application.dataPath + "/Resources/PeopleDatabase.xml");
            Load();
        }

        // Picks from the loaded instance's list (this object's when none loaded); an empty list
        // returns null.
        List<RandomPerson> people = (instance ?? this).randomizablePeople;
        if (people.Count == 0)
        {
            return null;
        }

        // Range excludes its maximum, giving indices 0 to Count-1. With 3 people, three calls
        // empty the list and the fourth returns null.
        RandomPerson thePerson = people[UnityEngine.Random.Range(0, people.Count)];
        people.Remove(thePerson);
        return thePerson;
    }

    public static void Load()
    {
        // Once an instance exists Load returns at once, so generatedFaces is filtered only on the
        // first load.
        if (instance != null) return;

        XmlSerializer serializer = new XmlSerializer(typeof(RandomPersonDatabase));
        TextAsset text = Resources.Load("PeopleDatabase") as TextAsset;
        if (text == null)
        {
            Debug.LogError("no PeopleDatabase??");
            return;
        }
        StringReader reader = new StringReader(text.text);
        var theDatabase = (RandomPersonDatabase) serializer.Deserialize(reader);
        instance = theDatabase;
        reader.Close();

        foreach (var p in Singleton<GameManager>.instance.levelData.generatedFaces)
        {
            theDatabase.randomizablePeople.RemoveAll(item => item.photoName == p);
        }
    }

    public void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(RandomPersonDatabase));
        // FileMode.Create overwrites any existing file at the path.
        FileStream stream = new FileStream(path, FileMode.Create);
        serializer.Serialize(stream, this);
        stream.Close();
    }
}
