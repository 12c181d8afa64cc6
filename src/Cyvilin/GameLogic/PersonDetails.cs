using System.Xml.Serialization;
using UnityEngine;
using Cyvilin.General;
using Cyvilin.Managers;

namespace Cyvilin.GameLogic
{
	/// <summary>
	/// How a person looks and is called: a photo (a Resources path) or a face drawn from layers
	/// (Faces/[faceRoot]Head_n, Face_n, Hair_n, ...), a rank and a hat.
	/// </summary>
	public class PersonDetails
	{
		public string name = string.Empty;
		public string photo = string.Empty;
		/// <summary>
		/// "" for an adult, "Children" or "Old".
		/// </summary>
		public string type = string.Empty;
		public string faceRoot = string.Empty;
		public int headNo;
		public int faceNo;
		public int hairNo;
		public int beardNo;
		public int glassesNo;
		public int hatNo;
		public int rank;
		public Color colord = Color.white;

		public PersonDetails ()
		{
		}

		/// <summary>
		/// Children's and old people's faces are drawn from their own layers.
		/// </summary>
		public void setFaceroot ()
		{
			faceRoot = type == string.Empty ? string.Empty : type + "/";
		}

		/// <summary>
		/// Fills what is not set yet: a person without a name takes a name (and a photo when the
		/// database has one) from the people database, and the face layers are drawn at random.
		/// A photo given out is kept in the level's generatedFaces.
		/// </summary>
		public void randomizeRest ()
		{
			if (name == string.Empty) {
				RandomPerson person = takeRandomPerson ();
				if (person != null) {
					name = person.name + " " + person.surename;
					if (person.photoName != string.Empty) {
						photo = "Photos/" + person.photoName;
						LevelData level = Singleton<GameManager>.instance.levelData;
						if (level != null)
							level.generatedFaces.Add (person.photoName);
					}
				}
			}
			headNo = Random.Range (1, 5);
			faceNo = Random.Range (1, 5);
			hairNo = Random.Range (0, 6);
			beardNo = Random.Range (0, 4);
			glassesNo = Random.Range (0, 3);
		}

		/// <summary>
		/// A person the database has not given out yet. When it has given out everyone, it is read
		/// again, so from then on names may repeat.
		/// </summary>
		private static RandomPerson takeRandomPerson ()
		{
			RandomPersonDatabase.Load ();
			if (RandomPersonDatabase.instance == null)
				return null;
			RandomPerson person = RandomPersonDatabase.instance.getRandomPerson ();
			if (person == null) {
				RandomPersonDatabase.instance = null;
				RandomPersonDatabase.Load ();
				person = RandomPersonDatabase.instance.getRandomPerson ();
			}
			return person;
		}
	}
}
