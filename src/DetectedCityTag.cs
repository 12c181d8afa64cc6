/*
 * When its Button is clicked, starts MapDownloader's checkMaps coroutine if a city id is set;
 * otherwise it starts checkTranslator with only the city name.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;

public class DetectedCityTag: MonoBehaviour {

	public string cityId;
	public string cityName;
	public int population;

	// Use this for initialization
	void Start () {
		GetComponent<Button>().onClick.AddListener(chooseCity);
	}
	
	public void chooseCity()
	{
		if(cityId != null)
		{
			StartCoroutine( MapDownloader.instance.checkMaps(cityId, cityName) );
		}
		else
		{
			StartCoroutine( MapDownloader.instance.checkTranslator(cityName) );
		}
	}
}
