/*
 * Shared preview panel that shows the name and sprite of the last city button passed to setCity.
 */
using UnityEngine;
using Cyvilin.General;
using UnityEngine.UI;

public class CityImage : Singleton<CityImage> {

    public Text text;
	public Image dest;
	public Sprite defaultLoader;

    void Start ()
	{
	}
	
	void Update ()
	{
	}

    internal void setCity(CityButton cityButton){
		text.text = cityButton.cityName;
		dest.sprite = cityButton.citySprite;
	}
}
