using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Cyvilin.General;
using Cyvilin.Managers;
using LocalizationEditor;

/// <summary>
/// Plays a chapter's opening: the chapter title and its story text for a few seconds (or until
/// skipped), then optionally starts the level.
/// </summary>
public class CreditsManager : Singleton<CreditsManager>
{
	public GameObject chapterWindow;
	public Text chapterTitle;
	public Text chapterText;
	public Button skipButton;
	/// <summary>
	/// Seconds of game time the opening stays up.
	/// </summary>
	public float chapterTime = 6f;

	private bool skipped;

	void Start()
	{
		skipButton.onClick.AddListener(() => skipped = true);
	}

	public void LoadChapterAnimation(int chapter, bool startLevel)
	{
		StartCoroutine(chapterAnimation(chapter, startLevel));
	}

	private IEnumerator chapterAnimation(int chapter, bool startLevel)
	{
		skipped = false;
		chapterTitle.text = LEManager.Get("chapter.title").Replace("{1}", chapter.ToString());
		chapterText.text = LEManager.Get("chapter.text." + chapter);
		chapterWindow.SetActive(true);
		float shown = 0f;
		while (shown < chapterTime && !skipped)
		{
			shown += Time.deltaTime;
			yield return null;
		}
		chapterWindow.SetActive(false);
		if (startLevel)
		{
			GUIMenuManager.instance.StartOnMap();
		}
	}
}
