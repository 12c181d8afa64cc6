/*
 * Runs the units panel, which has a units tab and a reinforcements tab. The reinforcements tab is
 * enabled only when certain DLC is owned. generateReinforcements fills the vehicle types once.
 * addReinforcementPanels spawns one clickable panel per listed type and keeps activeReinforcements
 * in the same order as the container's children. Clicking a panel stores its id in
 * linkedReinforcementID and raises a popup. startSpawnReinforcement then takes that id, pays for
 * it and runs spawnReinforcement. spawnReinforcement places the unit at the spawn point nearest
 * the cursor, or off the map edge, after a delay in duty mode.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cyvilin.Managers;
using Cyvilin.Police;
using LocalizationEditor;
using Cyvilin.General;
using Cyvilin.GameLogic;
using UnityEngine.Events;
using Cyvilin.Assets;
using Cyvilin.GUI;

namespace Cyvilin.GUI
{
    public class UnitsTab : Singleton<UnitsTab>
    {
        internal TabScrollController tabController;
        public TabUI unitTab;
        public TabUI reinforcementsTab;
        public GameObject activeTab;
        public string linkedReinforcementID;

        private Vector2 startPopUpPos;
        private Vector2 destPopUpPos;
        public bool waitingForReinforcement = false;
        private List<PoliceVehicleType> reinforcementList = new List<PoliceVehicleType>();
        private RectTransform reinforcementContainer;
        private List<PoliceVehicleType> activeReinforcements = new List<PoliceVehicleType>();

        protected override void InitializeSingleton()
        {
            this.tabController = GetComponent<TabScrollController>();
            this.reinforcementContainer = this.reinforcementsTab.tab.GetComponent<ScrollRect>().content;
        }

        void Start()
        {
            // Without either DLC, the unit header button only toggles the panel, and no
            // reinforcement types are generated here.
            if (GameContent.instance.hasDLCELM() || GameContent.instance.hasDLCSaR())
            {
                this.reinforcementsTab.headerButton.gameObject.SetActive(true);
                tabController.clicker.onClick.AddListener(tabController.showHide);
                // Header clicks run changeTabState as a coroutine, because it has to wait a frame
                // before it can measure the new list.
                this.unitTab.headerButton.onClick.AddListener(() => this.StartCoroutine(this.changeTabState(this.unitTab)));
                this.reinforcementsTab.headerButton.onClick.AddListener(() => this.StartCoroutine(this.changeTabState(this.reinforcementsTab)));
                this.generateReinforcements();
            }
            else
            {
                this.reinforcementsTab.headerButton.gameObject.SetActive(false);
                tabController.clicker.onClick.AddListener(tabController.showHide);
                this.unitTab.headerButton.onClick.AddListener(tabController.showHide);
            }
            // Stores the popup's resting position and a spot 300 units higher. selectReinforcement
            // raises the popup to that spot, and closePopUp puts it back.
            startPopUpPos = PopUpManager.instance.alertPanel.transform.localPosition;
            destPopUpPos = new Vector2(PopUpManager.instance.alertPanel.transform.localPosition.x, PopUpManager.instance.alertPanel.transform.localPosition.y + 300);

        }

        void generateReinforcements()
        {
            Debug.LogWarning("FILLING REINFORCEMENTS");
            // The list only ever grows, so a non-empty list means it was already filled and the
            // call does nothing.
            if (reinforcementList.Count > 0)
            {
                return;
            }
            // Each owned DLC appends its own vehicle types, so owning several gives the combined
            // list in this order.
            if (GameContent.instance.hasDLCSpecialResources())
            {
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_polhelibig"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_swatvan"]);
            }
            if (GameContent.instance.hasDLCSaR())
            {
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_searchheli"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_policevan"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_fireplane"]);
            }
            if (GameContent.instance.hasDLCELM())
            {
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_medheli"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_firetruck"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_techtruck"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_polvan"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_polheli"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_fireheli"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_medvan"]);
                reinforcementList.Add(GameContent.instance.allTypeVehicle["ve_armyvan"]);
            }
            Debug.LogWarning("REINFORCEMENTS FILLED " + reinforcementList.Count);
        }

        IEnumerator changeTabState(TabUI tabUI)
        {
            // Clicking the header of the tab already showing toggles the whole panel instead (see
            // the else branch).
            if (this.activeTab != tabUI.tab)
            {
                // Measured before the old tab is deactivated, while its content still has its
                // laid-out height.
                float previousListHeight = this.activeTab.GetComponent<ScrollRect>().content.rect.height;
                this.activeTab.SetActive(false);
                this.activeTab = tabUI.tab;
                this.activeTab.SetActive(true);

                // Waiting until the end of the frame lets the newly activated list get its layout,
                // so its content height below is current.
                yield return new WaitForEndOfFrame();
                float previousWindowPos = this.tabController.thisWindow.anchoredPosition.y;
                float actualListHeight = tabUI.tab.GetComponent<ScrollRect>().content.rect.height;
                // Both heights are capped at the parent's height. A list taller than that needs
                // the scrollbar and shows only the capped height.
                float maxListHeight = this.tabController.container.parent.GetComponent<RectTransform>().rect.height;
                this.tabController.container = this.activeTab.GetComponent<ScrollRect>().content;
                if(previousListHeight > maxListHeight)
                {
                    previousListHeight = maxListHeight;
                }
                if (actualListHeight > maxListHeight)
                {
                    actualListHeight = maxListHeight;
                    this.tabController.scrollbar.SetActive(true);
                }
                else
                {
                    this.tabController.scrollbar.SetActive(false);
                }
                if (this.tabController.hidden)
                {
                    this.tabController.showHide();
                }
                else if(this.tabController.container.childCount > 0)
                {
                    // The window shifts by the change in visible height. For example, with
                    // previous 200, new 350 and a cap of 300, the new height becomes 300 and the
                    // window moves up by 100.
                    this.tabController.moveTo(new Vector2(this.tabController.thisWindow.anchoredPosition.x, previousWindowPos += actualListHeight - previousListHeight), this.tabController.turnOnButton);
                }
                else
                {
                    // An empty list leaves nothing to show, so the window drops by the header plus
                    // the previous list height and is marked hidden.
                    this.tabController.moveTo(new Vector2(this.tabController.thisWindow.anchoredPosition.x, previousWindowPos -= this.tabController.headerPanel.rect.height + previousListHeight), this.tabController.turnOnButton);
                    this.tabController.hidden = true;
                }
                (this.tabController.headerButtonsPanel).GetComponent<ButtonsSwitcherComponent>().select(tabUI.headerButton);
            }
            else
            {
                // Re-clicking the active tab's header just shows or hides the panel.
                this.tabController.showHide();
            }
        }

        internal void addReinforcementPanels()
        {
            // Regenerates the list if Start skipped it, for example when no DLC check passed at
            // that time.
            if(reinforcementList.Count == 0)
            {
                Debug.LogWarning("REINFORCEMENTS FILLING AGAIN BECAUSE 0 " + reinforcementList.Count);
                generateReinforcements();
            }

            for (int i = 0; i < reinforcementList.Count; i++)
            {
                // During a blizzard, only vehicles with a positive speedModif get a panel.
                if (reinforcementList[i].speedModif > 0 || !ScenarioEvent.isBlizzard())
                {
                    GameObject panel = PrefabsDatabase.instance.Spawn("ReinforcementPanel");
                    panel.transform.SetParent(this.reinforcementContainer, false);
                    PoliceVehicleType vehicle = reinforcementList[i];
                    int limit = 0;
                    // The capacity shown is criminal seats for police vehicles and places for
                    // injured people for all other types.
                    if (vehicle.type == "police")
                    {
                        limit = vehicle.criminalsSeats;
                    }
                    else
                    {
                        limit = vehicle.placesInjuried;
                    }
                    string upkeepText;
                    string helpTooltip;
                    helpTooltip = vehicle.getName()+"\n"+LEManager.Get("management.vehiclelabel.speed").Replace("{1}", vehicle.maxSpeed.ToString());
                    // Army vehicles cost reputation, so they skip the cash check. Every other type
                    // is greyed out right away if cash is below its upkeep.
                    if (vehicle.type == "army")
                    {
                        upkeepText = LEManager.Get("game.duty.statistics.reputation") + vehicle.upkeep;
                        helpTooltip += "\n" + LEManager.Get("management.equipment.name.e_rifle") + " x4";
                    }
                    else
                    {
                        upkeepText = "$" + vehicle.upkeep;
                        canBuyReinforcement(vehicle, panel.transform);
                    }
                    // childCount is read after SetParent, so it is this panel's 1-based position
                    // in the container.
                    panel.GetComponent<UnitPanel>().setForunit(this.reinforcementContainer.childCount, vehicle.type, vehicle.iconSprite, null, null, vehicle.teammembersSeats, limit, upkeepText);
                    // The lambda captures the loop-local vehicle, so each panel selects its own id
                    // and not the last one in the loop.
                    panel.GetComponent<Button>().onClick.AddListener(() => selectReinforcement(vehicle.id));
                    panel.GetComponent<Jallator.UIWidgets.TooltipTrigger>().tooltip = helpTooltip;
                    // Only types that got a panel are added here, which keeps index i matching
                    // container child i for canAffordForReinforcements.
                    activeReinforcements.Add(vehicle);
                }
            }
        }

        void selectReinforcement(string vehicleID)
        {
            linkedReinforcementID = vehicleID;
            // The fire plane gets its own popup text. Every other id shares one message.
            if (vehicleID != "ve_fireplane")
            {
                PopUpManager.instance.showMessage(LEManager.Get("popUp.reinforcementsMobile"), false);
            }
            else
            {
                PopUpManager.instance.showMessage(LEManager.Get("popUp.reinforcements.firePlane"), false);
            }

            PopUpManager.instance.alertPanel.transform.localPosition = destPopUpPos;
            PopUpManager.instance.cancelButton.gameObject.SetActive(true);
            // Removing the old listeners first stops repeated selections from stacking cancel
            // handlers.
            PopUpManager.instance.cancelButton.onClick.RemoveAllListeners();
            PopUpManager.instance.cancelButton.onClick.AddListener(resetSelectedReinforce);
            // Deselects any police team while a reinforcement is pending.
            GameManager.instance.SelectedPoliceTeam = null;
        }

        void closePopUp()
        {
            PopUpManager.instance.alertPanel.transform.localPosition = startPopUpPos;
            PopUpManager.instance.hidePopUp();
        }

        public IEnumerator startSpawnReinforcement(Action onEndSpawn, bool interactable=true)
        {
            // Waits until both mouse buttons are released before taking the pending id.
            while (Input.GetMouseButton(1) || Input.GetMouseButton(0))
            {
                yield return null;
            }
            // The id is copied first because resetSelectedReinforce sets linkedReinforcementID to
            // null.
            string id = linkedReinforcementID;
            resetSelectedReinforce();
            CityImput.rightClickNum = 0;
            if (!this.tabController.hidden)
            {
                this.tabController.showHide();
            }
            // The payment is made before the unit is placed. The loop below holds while an earlier
            // spawn is still in its delay, since spawnReinforcement sets waitingForReinforcement
            // during that wait.
            this.payForReinforcement(GameContent.instance.getVehicleTypeById(id));
            while (this.waitingForReinforcement)
            {
                yield return null;
            }
            yield return this.StartCoroutine(this.spawnReinforcement(id, () => onEndSpawn(), interactable));
        }

        public IEnumerator spawnReinforcement(string vehicleID, Action onEnd, bool interactable)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // If the ray hits nothing, the coroutine ends without spawning and without calling
            // onEnd.
            if (Physics.Raycast(ray, out hit))
            {
                double x = 0;
                double y = 0;
                // Uses the spawnpoint POI nearest the clicked map point. Latitude goes into y and
                // longitude into x.
                if (GameManager.instance.cityData.POIs.ContainsKey("spawnpoint") && GameManager.instance.cityData.POIs["spawnpoint"].Count > 0)
                {
                    NearestPoint np = new NearestPoint(GameManager.instance.VectToLatLon(hit.point.x, hit.point.y), "spawnpoint");
                    y = np.lat;
                    x = np.lon;
                }
                else
                {
                    // Without spawn points, the unit appears a tenth of the map's size beyond the
                    // top-left corner. For example, with xmin 0 and xmax 100, x becomes -10.
                    double hw = (GameManager.instance.cityData.xmax - GameManager.instance.cityData.xmin) / 10.0;
                    double hh = (GameManager.instance.cityData.ymax - GameManager.instance.cityData.ymin) / 10.0;
                    y = GameManager.instance.cityData.ymax + hh;
                    x = GameManager.instance.cityData.xmin - hw;
                }
                // The flag stays true through the duty-mode delay of 3 gameplay time units, which
                // makes other startSpawnReinforcement calls wait.
                this.waitingForReinforcement = true;
                if(GameManager.instance.dutyMode)
                {
                    yield return ScenarioEvent.waitByGameplayTime(3);
                }
                this.waitingForReinforcement = false;
                PoliceSquad police = GameManager.instance.levelData.generateUnassignedRandomSquad(vehicleID);
                // The squad number is one more than the child count of a fixed nested child under
                // the unit tab.
                police.squadNo = this.unitTab.tab.transform.GetChild(1).GetChild(0).childCount + 1;
                // The controller points at the unit list while the base is created. It is switched
                // back to the reinforcement list if that tab is the one showing.
                this.tabController.container = this.unitTab.tab.GetComponent<ScrollRect>().content;
                PoliceBase pb = GameManager.instance.CreatePoliceBase(police, interactable, true);
                
                if (!this.unitTab.tab.activeSelf)
                {
                    this.tabController.container = this.reinforcementContainer;
                }
                this.showStatusAndFollow(pb);
                pb.setLocation(y, x);
                // The new base is selected for one frame: onEnd runs, the radio message plays, and
                // then the selection is cleared.
                GameManager.instance.gameEvents.RaiseOnPoliceSelect(pb);
                yield return new WaitForEndOfFrame();
                onEnd();
                pb.tellOnRadio("reinforcement");
                GameManager.instance.gameEvents.RaiseOnPoliceSelect(null);
            }

        }

        internal void resetSelectedReinforce()
        {
            this.closePopUp();
            this.linkedReinforcementID = null;
        }

        /// <summary>
        /// Army units are paid in reputation and every other type in cash. The info panel is
        /// refreshed in both cases.
        /// </summary>
        private void payForReinforcement(PoliceVehicleType veh)
        {
            if (veh.type == "army")
            {
                // Army reinforcements cost their upkeep in reputation instead of cash.
                GameManager.instance.addReputation(- veh.upkeep);
            }
            else
            {
                // After a cash payment, every cash-paid panel is checked again against the new
                // balance.
                GameManager.instance.levelData.addCash(- veh.upkeep);
                // After a cash payment every cash-paid reinforcement panel's buy state is checked again
                // against the new balance.
                this.canAffordForReinforcements();
            }
            GameManager.instance.infoPanel.UpdateInfoPanel();
        }

        private void showStatusAndFollow(PoliceBase pb)
        {
            CameraWork.instance.follow(pb.transform);
            pb.GetComponent<PoliceVisual>().showStatus(GameManager.instance.allDisplayed);
        }

        internal void canAffordForReinforcements()
        {
            for(int i = 0; i < activeReinforcements.Count; i++)
            {
                // Army vehicles are paid in reputation, so the cash check skips them.
                if (activeReinforcements[i].type != "army")
                {
                    canBuyReinforcement(activeReinforcements[i], this.reinforcementContainer.GetChild(i));
                }
            }
        }

        void canBuyReinforcement(PoliceVehicleType vehicle, Transform panel)
        {
            // A panel is disabled when upkeep exceeds cash. It is re-enabled only when both the
            // greyed image is on and the button is off, so panels that were never disabled stay as
            // they are.
            if (vehicle.upkeep > GameManager.instance.levelData.cash)
            {
                panel.GetComponent<UnitPanel>().inactiveImage.SetActive(true);
                panel.GetComponent<Button>().interactable = false;
            }
            else if (panel.GetComponent<UnitPanel>().inactiveImage.activeSelf == true && panel.GetComponent<Button>().interactable == false)
            {
                panel.GetComponent<UnitPanel>().inactiveImage.SetActive(false);
                panel.GetComponent<Button>().interactable = true;
            }
        }

        internal void clearReinforcements()
        {
            // Destroys every panel and returns to the units tab. reinforcementList is kept, so the
            // next addReinforcementPanels reuses the same types.
            foreach (Transform child in this.reinforcementContainer)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
            if(this.reinforcementsTab.tab.activeSelf)
            {
                this.reinforcementsTab.tab.SetActive(false);
                this.unitTab.tab.SetActive(true);
            }
            tabController.container = this.unitTab.tab.GetComponent<ScrollRect>().content;
            activeTab = this.unitTab.tab;
            // Clearing the list keeps it in step with the emptied container before panels are
            // added again.
            activeReinforcements.Clear();
        }

        internal bool checkReinforceHandler()
        {
            // A null or empty id means no reinforcement is pending.
            return linkedReinforcementID != null && linkedReinforcementID != string.Empty;
        }

        public bool canSendReinforcement(ReportInstance targetRep)
        {
            bool result = false;
            // The fire plane can be sent only to a report whose type has firework above 0 or whose
            // scene holds a "megafire" element. Any other id, including null, is always allowed.
            if(linkedReinforcementID != "ve_fireplane" || (linkedReinforcementID == "ve_fireplane" && targetRep != null && (targetRep.ofType.firework > 0 || targetRep.eventScene.elements.ContainsKey("megafire"))))
            {
                result = true;
            }
            else
            {
                // A rejected fire-plane target resets the right-click counter.
                CityImput.rightClickNum = 0;
            }
            return result;
        }
    }
}
