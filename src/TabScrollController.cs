using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Cyvilin.General;
using Cyvilin.Assets;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Cyvilin.Police;
using LocalizationEditor;
using Jallator.UIWidgets;
using Cyvilin.Report;
using Cyvilin.GUI;

/// <summary>
/// A sliding tab panel that lists unit or report cards in container. Closed, it rests at startPos.
/// Open, it is raised by the content height plus the header, capped at the viewport height, with
/// the scrollbar shown past that cap.
/// </summary>
public class TabScrollController : MonoBehaviour
{
	public RectTransform container;
	public RectTransform headerButtonsPanel;
	public RectTransform headerPanel;

	public RectTransform thisWindow;

	public bool hidden = true;

	public GameObject scrollbar;

	private Vector2 startPos;

	public Coroutine currentCoroutine;
	public Button clicker;

	public TabScrollController linkedTabScrollPanel;

	public GameObject tabsPanel;

	public bool coroutineRunning;
	private bool isInitialized;

	// Use this for initialization
	void Start()
	{
		thisWindow = GetComponent<RectTransform>();
		// All closing animations and clearAll return to this position, so it is captured only
		// once.
		startPos = thisWindow.anchoredPosition; //pobranie koordynatów przycisku do startowego pola
		isInitialized = true;
	}

	void OnEnable()
	{
		// OnEnable runs before Start on the first enable, so isInitialized keeps startPos from
		// being used before it is set. A panel that was open is toggled closed again.
		if( isInitialized && !hidden )
		{
			showHide();
		}
	}

	/// <summary>
	/// Show and hide tab
	/// </summary>
	public void showHide()
	{
		// An empty container makes this a no-op, so a tab without cards never opens.
		if(container.childCount != 0) //jeżeli na zakładki są panele
		{
			if(hidden) //jeżeli schowane
			{
				tabsPanel.SetActive(true); //to ustawiamy widoczność list zakładek
				headerButtonsPanel.gameObject.SetActive(true); //oraz widoczność przycisków zakładek
				clicker.gameObject.SetActive(false); //akcja - wyłączenie możliwości kliknięcia podczas migania
			}

			// Scrolls the list back to the top on every open or close.
			container.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f; //wyzerowanie scrolla
			Vector2 currpos = thisWindow.anchoredPosition; //pobranie pozycji przycisku


			float viewportHeight;//zmienna tymczasowa, do pobierania wysokości panela
			viewportHeight = container.parent.GetComponent<RectTransform>().rect.height; //import wysokości panela dodającego zakładki

			float moveY; //zmienna do przesunięcia którą wrzucamy do animate
			// Example: viewport 550, header 40. A container of 300 opens by 340 with no scrollbar,
			// while 800 opens by 590 with a scrollbar.
			if (container.rect.height < viewportHeight)//jeżeli wysokość wszystkich paneli jest mniejsza niż dopuszczalna
			{
				moveY = container.rect.height + headerPanel.rect.height;
				scrollbar.SetActive(false);//wyłączamy scrollera
			}
			else
			{
				moveY = viewportHeight + headerPanel.rect.height;
				scrollbar.SetActive(true);//włączamy scrollera
			}

			if(hidden) //jeżeli jest ukryta
			{
				currpos.y += moveY; //przesuwamy w górę
				moveTo(currpos, turnOnButton);
				hidden = false;

				// Opening this tab closes the linked tab, so only one of the two is open at once.
				if(linkedTabScrollPanel && !linkedTabScrollPanel.hidden) //jeżeli is zablokowana zakładka
				{
					linkedTabScrollPanel.showHide(); //wyłączenie jej
				}
			}
			else //jeżeli jest włączona
			{
				currpos = startPos; //używamy startowej pozycji
				// tabsPanel is switched off only in hidePanelEnds, after the slide ends, so it
				// stays visible while moving.
				moveTo(currpos, hidePanelEnds);
				headerButtonsPanel.gameObject.SetActive(false); //wyłączamy zakładki
				clicker.gameObject.SetActive(true);
				hidden = true;
			}
		}
	}

	internal void moveTo(Vector2 target, System.Action onEnd) //chowanie i pokazywanie panelu
	{
		// Stops the previous animation first so two coroutines never move anchoredPosition at the
		// same time.
		if( null != currentCoroutine )//jeżeli nie null
		{
			StopCoroutine(currentCoroutine);//zatrzymaj korutyne
			currentCoroutine = null;//ustaw na nulla
		}

		currentCoroutine = StartCoroutine(animateTo(target, onEnd)); //uruchom korutynę animateTo
	}

	internal IEnumerator animateTo(Vector2 target, System.Action onEnd) //korutyna animowanie
	{
		// The clicker stays disabled until onEnd runs. Both callbacks passed here call
		// turnOnButton, which enables it again.
		clicker.interactable = false; //wyłączenie możliwości kliknięcia podczas animacji
		coroutineRunning = true; //flaga zajętości korutyną
		yield return new WaitForSeconds (0.1f);
		while(thisWindow.anchoredPosition != target) //jeżeli pozcyja startowa jest nierówna pozycji na którą celujemy, przesuwamy o 100 na raz
		{
			// Moves at most 100 units per frame, so speed follows the frame rate. A distance of
			// 340 takes four frames: 100, 100, 100, 40. MoveTowards lands exactly on the target,
			// so the equality test ends the loop.
			thisWindow.anchoredPosition = Vector3.MoveTowards(thisWindow.anchoredPosition, target, 100);
			if(thisWindow.anchoredPosition == target)
			{
				break;
			}
			yield return null;
		}
		if(onEnd != null)
		{ //jeżeli onEnd ma jakąś dodatkową akcję to wywołaj ją
			onEnd();
		}
	}

	public void clearAll()
	{
		// Destroy takes effect at the end of the frame, so childCount still counts these cards
		// until then.
		foreach(Transform child in container)
		{
			Destroy(child.gameObject);
		}
		// The list is empty again, so its height goes back to 0.
		SetSize(container, new Vector2(container.rect.width, 0));

		// A slide still running would move the window off startPos again, so it is stopped.
		if( null != currentCoroutine )
		{
			StopCoroutine(currentCoroutine);
			turnOnButton();
		}
		thisWindow.anchoredPosition = startPos;
		headerButtonsPanel.gameObject.SetActive(false);
		clicker.gameObject.SetActive(true);
		hidden = true;
	}

	public GameObject addPanels( string prefabName, BaseLivingThing blt )
	{
		GameObject newPanel = Cyvilin.General.Singleton<PrefabsDatabase>.instance.Spawn(prefabName); //wyszukanie prefabrykatu
		newPanel.transform.SetParent(container, false); //ustawienie pierwotnego punktu na UI

		// The type checks are exact, so subclasses of PoliceBase or ReportBase get no setup here.
		if(blt.GetType() == typeof(PoliceBase))
		{
			Squad squad = (blt as PoliceBase).squad;

			UnitPanel unitPanel = newPanel.GetComponent<UnitPanel>();
			// The squad needs at least one vehicle, because vehicles[0] supplies the type, icon
			// and tooltip.
			unitPanel.setForunit(squad.squadNo, squad.vehicles[0].ofType.type, squad.vehicles[0].ofType.iconSprite, squad.code, (PoliceBase)blt);

			unitPanel.GetComponent<Button> ().onClick.AddListener (unitPanel.clicked);
			unitPanel.GetComponent<TooltipTrigger> ().setTooltip (squad.vehicles [0].ofType.getName () + "\n" + LEManager.Get("management.vehiclelabel.speed").Replace("{1}", squad.vehicles [0].ofType.maxSpeed.ToString()) + getSquadList(squad));
		}
		else if(blt.GetType() == typeof(ReportBase))
		{
			ReportPanel reportPanel = newPanel.GetComponent<ReportPanel>();
			reportPanel.setForReport((ReportBase)blt);
			UpdateIndex();
		}

		float value = newPanel.GetComponent<LayoutElement>().preferredHeight; //zwraca preferowaną wysokość w pikselach, dla którego element działa najlepiej
		// The container grows by the new card's preferred height. Example: 300 + 80 gives 380.
		Vector2 newSize = new Vector2(container.rect.width, container.rect.height + value); //bierzemy wymiary starego containera i dodajemy return wyżej co dało dodanie wysokosci kolejnego panelu
		SetSize(container, newSize); //ustawiamy nowe wymiary containera

		// Police cards shift the window only while the unit tab is the active one. Report cards
		// always do.
		if((blt.GetType() == typeof(PoliceBase) && Cyvilin.General.Singleton<UnitsTab>.instance.activeTab == Cyvilin.General.Singleton<UnitsTab>.instance.unitTab.tab) || blt.GetType() == typeof(ReportBase))
		{
			adjustWindow(value);
		}
			
		return newPanel;
	}

	private string getSquadList ( Squad squad )
	{
		// A blank line separates members, but none follows the last one.
		string result = "\n\n" + LEManager.Get( "Management.Button.Staff" ) + ":\n";
		for( int q = 0; q < squad.members.Count; q ++ ) {
			TeamMember person = squad.members[ q ];

			result += "-" + person.getName().ToUpper() + " ";
			
			if( person.equipment1 != null || person.equipment2 != null ) {
				result += "\n" + LEManager.Get( "Management.Button.Equipment" ) + ": ";
				
				if( person.equipment1 != null ) {
					result += person.equipment1.ofType.getName();
				}
				
				if( person.equipment2 != null ) {
					result += ", " + person.equipment2.ofType.getName();
				}
			}
			
			if( q < squad.members.Count - 1 ) {
				result += "\n\n";
			}
		}
		
		return result;
	}

	public static void SetSize(RectTransform trans, Vector2 newSize)
	{
		Vector2 oldSize = trans.rect.size;
		Vector2 deltaSize = newSize - oldSize;
		// Resizes around the pivot. With pivot y 1, growing by 80 lowers the bottom edge by 80 and
		// leaves the top in place. With pivot 0.5, each edge moves 40.
		trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
		trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
	}

	public void adjustWindow(float value)
	{
		Vector3 currPosYCoord = transform.localPosition; //bierzemy obecną pozycję panelu

		float viewportHeight;//jw

		viewportHeight = container.parent.GetComponent<RectTransform>().rect.height;//jw

		// Only an open panel moves. A closed one just keeps the new container size.
		if(!hidden) //jeżeli panel jest otwarty
		{
			if(container.rect.height < viewportHeight) //jeżeli wysokość wszystkich paneli jest mniejsza niż dopuszczalna
			{
				scrollbar.SetActive(false); //wylaczamy scrollbara
				// The panel rises by the added card's height while everything still fits the
				// viewport.
				currPosYCoord.y += value; //przesuwamy okno w górę
				transform.localPosition = currPosYCoord;
			}
			else
			{
				GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, -3.5f);
				scrollbar.SetActive(true);//włączamy scrollbara
			}
		}
	}

	internal void removeReport ( ReportBase report )
	{
		foreach( RectTransform child in container ) {
			// Every child of container must carry a ReportPanel, or this throws.
			if( child.GetComponent<ReportPanel>().related == report ) {
				// Detaching right away matters because Destroy is deferred. Without it,
				// UpdateIndex would still count the removed card among the siblings.
				child.SetParent( null, false );
				Destroy( child.gameObject );
				Hide ( child.rect.height );
			}
		}

		UpdateIndex ();
	}

	public void Hide(float value)
	{
		Vector3 currPosYCoord = transform.localPosition;
		float viewportHeight;
		viewportHeight = container.parent.GetComponent<RectTransform>().rect.height;

		// Shrinks the container by the removed card's height before the fit check below.
		Vector2 newSize = new Vector2(container.rect.width, container.rect.height - value);
		SetSize(container, newSize);

		if(!hidden)
		{
			if(container.rect.height < viewportHeight)
			{
				scrollbar.SetActive(false);

				if(container.rect.height != 550)
				{
					// The last card is gone, so the panel drops by the card plus the header and is
					// closed: the list and the tab buttons hide and the clicker shows again.
					if(container.rect.height == 0)
					{
						currPosYCoord.y -= (value + headerPanel.rect.height);
						transform.localPosition = currPosYCoord;
						tabsPanel.SetActive(false);
						headerButtonsPanel.gameObject.SetActive(false);
						clicker.gameObject.SetActive(true);
						hidden = true;
					}
					else
					{
						currPosYCoord.y -= value;
						transform.localPosition = currPosYCoord;
					}
				}
				else
				{
					currPosYCoord.y -= (viewportHeight - container.rect.height);
					transform.localPosition = currPosYCoord;
				}
			}
			else
			{
				Vector2 anchoredPos = GetComponent<RectTransform>().anchoredPosition;
				if(anchoredPos.y != 0)
				{
					currPosYCoord.y += GetComponent<RectTransform>().anchoredPosition.y;
					transform.localPosition = currPosYCoord;
				}
				scrollbar.SetActive(true);
			}
		}
		else
		{
			if( (Vector2)transform.localPosition != startPos ) {
				moveTo( startPos, turnOnButton );
			}
		}
	}

	public void UpdateIndex()
	{
		foreach( RectTransform child in container )
		{
			// Numbers start at 1, in sibling order, so they stay gap-free after a removal.
			child.GetComponent<ReportPanel>().reportNo.text = (child.GetSiblingIndex() + 1).ToString();
		}
	}

	internal void turnOnButton()
	{
		clicker.interactable = true;
		coroutineRunning = false;

		// Also re-enables the reinforcements tab header button on UnitsTab.
		Cyvilin.General.Singleton<UnitsTab>.instance.reinforcementsTab.headerButton.interactable = true;
	}

	void hidePanelEnds()
	{
		turnOnButton();

		tabsPanel.SetActive(false);
	}
}
