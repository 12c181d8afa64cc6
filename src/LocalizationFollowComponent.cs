/*
 * Shows a pointer on the city map at the device's GPS position while the game is in deployment or
 * duty mode. changeVisibilityStatus sets the enabled flag and, when it is true, calls run, which
 * starts the coroutine unless one is already running. The coroutine starts location services and
 * calls localize every ten seconds until both modes are off or the flag is cleared. It then hides
 * the pointer, stops location services and clears the two coordinate texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.General;
using Cyvilin.Managers;

public class LocalizationFollowComponent : Singleton<LocalizationFollowComponent> 
{
	/// <summary>
	/// Degrees of slack around the city bounds, so a position up to half a degree outside them
	/// still places the pointer.
	/// </summary>
	private const float LOCALIZATION_EXTENSION = 0.5f;
	private const float DELAY = 10;
	public GameObject pointer;
	public Text latTestText;
	public Text lonTestText;
	
	
	/// <summary>
	/// True for the whole life of the coroutine; run checks it to avoid starting a second loop.
	/// </summary>
	private bool isRunning = false;
	private bool isEnabled = false;
	
	private void setPointerPosition(Vector3 point)
	{
		if(!pointer.activeSelf) pointer.SetActive(true);
		pointer.GetComponent<RectTransform>().anchoredPosition = new Vector2(point.x, point.y);
	}
	
	public void run()
	{
		if(!isRunning && isEnabled)
		{
			StartCoroutine(locationControl());
		}
	}
	
	
	IEnumerator locationControl()
	{
		isRunning = true;
		
		Input.location.Start();
		Debug.Log("On START localization follow");
		
		// The condition is checked only between waits, so after disabling, the loop can take up to
		// ten seconds to end.
		while ((GameManager.instance.deploymentMode || GameManager.instance.dutyMode) && isEnabled)
		{
			localize();			
			yield return new WaitForSeconds(DELAY);
		}
		
		isRunning = false;
		pointer.SetActive(false);
		
		Input.location.Stop();
		Debug.Log("On END localization follow");
		
		latTestText.text = String.Empty;
		lonTestText.text = String.Empty;
	}
	
	private void localize()
	{
		double latitude = 52.2318375;
		double longitude = 21.0059935;
		
		if (isEnabled)
		{
			if(Input.location.isEnabledByUser)
			{
				LocationInfo gpsPosition = Input.location.lastData;
				longitude = gpsPosition.longitude;
				latitude = Input.location.lastData.latitude;
			}
			else
			{
				// Without the user's permission no text or pointer is updated, and the pointer
				// stays where it was.
				return;
			}
            latTestText.text = "Lat= " + latitude.ToString();
			lonTestText.text = "Lon= " + longitude.ToString();
			
			// Latitude is tested against the y bounds and longitude against the x bounds; with
			// ymin 52.1, a latitude of 51.7 passes because 51.7 > 51.6.
			if (latitude > GameManager.instance.cityData.ymin-LOCALIZATION_EXTENSION && latitude < GameManager.instance.cityData.ymax+LOCALIZATION_EXTENSION 
			    && longitude > GameManager.instance.cityData.xmin-LOCALIZATION_EXTENSION && longitude < GameManager.instance.cityData.xmax+LOCALIZATION_EXTENSION)
			{
				var localizationPoint = GameManager.instance.latLonToVect(latitude, longitude);
				Debug.Log("Localization= " + localizationPoint);
				setPointerPosition(localizationPoint);
			}
			else
			{
				Debug.Log("CityData= "+ latitude + "- "+ GameManager.instance.cityData.ymin + " " + GameManager.instance.cityData.ymax + "; "+ longitude + "- " + GameManager.instance.cityData.xmin + " " + GameManager.instance.cityData.xmax);
			}
		}
	}
	
	public void changeVisibilityStatus(bool isVisible)
	{
		isEnabled = isVisible;
		
		if(!isVisible)
		{
			pointer.SetActive(false);
		}
		else
		{
			run();
		}
	}
}
