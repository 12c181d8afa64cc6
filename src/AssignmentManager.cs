using UnityEngine;
using UnityEngine.UI;
using Cyvilin.GUI;
using Cyvilin.Managers;

public class AssignmentManager : BaseWindow {

    public Transform auto;
	void Start () {
        transform.Find("Canvas/ReturnButton").GetComponent<Button>().onClick.AddListener(doNotBuyThis);
    }

    public void doNotBuyThis(){

        // Backing out drops the infrastructure that is pending in ManagmentManager from the level
        // data, gives its price back and ends its placing.
        GameManager.instance.levelData.addCash(ManagmentManager.instance.getInfra.ofType.price);
        GameManager.instance.levelData.infrastructure.Remove(ManagmentManager.instance.getInfra);
        ManagmentManager.instance.setInfrastructureToBuy(null);
        transform.Find("Canvas/InfoMessage/Text").GetComponent<Text>().text = "";
        auto = transform.Find("Canvas/Auto");

        // The Auto panel is hidden if active, and its reference is refreshed on every call.
        if (auto.gameObject.activeSelf)
        {
            auto.gameObject.SetActive(false);
        }
        Debug.Log(GameManager.instance.levelData.infrastructure.Count);
        Hide();
        ManagmentManager.instance.Show();
    }
}
