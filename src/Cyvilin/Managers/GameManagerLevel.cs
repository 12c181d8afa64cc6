using Cyvilin.GameLogic;

namespace Cyvilin.Managers
{
	/// <summary>
	/// The level's set-up: the report generator and a new level from LevelDataGenerator.
	/// </summary>
	public partial class GameManager
	{
		public ReportsGenerator reportGenerator;

		/// <summary>
		/// The report generator comes first: the set-up reads its report types.
		/// </summary>
		partial void prepareLevel (bool isNew)
		{
			reportGenerator = new ReportsGenerator ();
			if (isNew) {
				LevelData generated = LevelDataGenerator.getLevelData ();
				generated.difficulty = levelData.difficulty;
				generated.generatedFaces.AddRange (levelData.generatedFaces);
				levelData = generated;
			}
		}
	}
}
