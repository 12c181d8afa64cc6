/*
 * Keeps a news feed with one visible latest entry and a collapsible history list. Each new text
 * takes the latest slot, and the entry it replaces is copied into a pooled button placed at the
 * top of the history container.
 */
using UnityEngine;
using Cyvilin.Assets;
using Cyvilin.Police;
using UnityEngine.UI;

public class NewsTopPanel : MonoBehaviour {

    public NewsButton latest;

    public Transform restPanel;
    public Transform restContainer;


    public void showhide()
    {
        restPanel.gameObject.SetActive(!restPanel.gameObject.activeSelf);
    }

    void Start () {
        restPanel.gameObject.SetActive(false);
        latest.gameObject.SetActive(false);
    }
    
    void Update () {
    
    }

    internal void clear()
    {
        latest.gameObject.SetActive(false);
        foreach (Transform t in restContainer)
            PrefabsDatabase.instance.Despawn(t.gameObject);
    }

    public void addNewText(PoliceBase reporter, string text)
    {
        text = text.Replace("\n", string.Empty);

        // The first call after start or clear only fills the latest slot; later calls move the
        // shown entry into history first.
        if(latest.gameObject.activeSelf)
        {
            GameObject newsButton = PrefabsDatabase.instance.Spawn("NewsButtonDown");
            newsButton.transform.SetParent(restContainer, false);
            newsButton.transform.SetAsFirstSibling();
            newsButton.GetComponentInChildren<Text>().text = latest.GetComponentInChildren<Text>().text;
            newsButton.GetComponent<NewsButton>().reporter = latest.GetComponent<NewsButton>().reporter;

            // With 15 children after the insert, index 14 is the bottom, oldest entry, so it is
            // despawned.
            if (restContainer.childCount >= 15)
                PrefabsDatabase.instance.Despawn(restContainer.GetChild(14).gameObject);
        }

        latest.gameObject.SetActive(true);

        latest.reporter = reporter;
        latest.GetComponentInChildren<Text>().text = text;
    }


}
