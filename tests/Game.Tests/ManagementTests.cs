/*
 * Drives the management screen by clicking and dragging UI paths through the Host helpers, then
 * checks the effect on LevelData: buying, selling, dismissing, assigning, filtering, placing
 * stations and the paged panel. Each test starts with OpenManagement, which opens the sample city,
 * empties the level's roster and shop lists, rebuilds a fixed roster and refreshes the screen. The
 * roster has 50000 cash, two squads, three free officers, one recruit, one ve_medvan and three
 * pieces of gear. The row indexes, cash sums and counts asserted below all follow from that roster
 * and its order, so changing OpenManagement shifts them.
 */
using System.Linq;
using Cyvilin.GameLogic;
using Cyvilin.Managers;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ManagementTests : GameTest
    {
        /// <summary>
        /// Prefix for most UI paths below; popups live under CanvasOverlay instead.
        /// </summary>
        const string UI = "UIRoot (Management)/Canvas/";

        /// <summary>
        /// Read through GameManager on each access, so after the Game scene is reloaded the tests
        /// see whatever level data the manager then holds.
        /// </summary>
        LevelData level { get { return GameManager.instance.levelData; } }

        /// <summary>A free game in the sample city, on the management screen, with a known roster.</summary>
        void OpenManagement()
        {
            OpenCity("100001");
            var l = level;
            // Clears every roster and shop list so the screen shows only what is added below.
            // Treating them as IList lets one loop clear lists of different element types.
            foreach (System.Collections.IList list in new System.Collections.IList[] { l.squads, l.unassignedPoliceman, l.recruitablePoliceman, l.unassignedVehicle, l.unassignedEquipent, l.buyableVehicle, l.buyableEquipent, l.infrastructure })
                list.Clear();
            // The baseline for every cash sum below; for example, buying a 10000 police car leaves
            // 40000.
            l.cash = 50000;
            l.buyableVehicle.Add("ve_polcar"); l.buyableEquipent.Add("e_pistol"); l.buyableEquipent.Add("e_firstmedkit");
            // Squad 1 gets a ve_polcar and one officer, and squad 2 only a ve_polvan with no
            // members. Both go through the squad's own assign methods rather than its lists.
            var s1 = l.createPoliceSquad();
            s1.assignVehicle(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_polcar")));
            s1.assignPoliceman(new Policeman(), true);
            var s2 = l.createPoliceSquad();
            s2.assignVehicle(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_polvan")));
            // Free officers in order: policeman, medic, policeman. The tests address them by row
            // index [0] to [2] and check them by type id.
            l.unassignedPoliceman.Add(new Policeman());
            l.unassignedPoliceman.Add(new Medic());
            l.unassignedPoliceman.Add(new Policeman());
            l.recruitablePoliceman.Add(new Fireman());
            l.unassignedVehicle.Add(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_medvan")));
            // Two pistols and one first-aid kit; the stock screen shows equal types as one row
            // with a counter, X2 for the pistols.
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_pistol"]));
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_pistol"]));
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_firstmedkit"]));
            // Names the free officers, then the recruit, then squad 1's member "Officer 1" to
            // "Officer 5". The pre-increment starts at 1, and distinct names let the on-screen
            // lookups tell them apart.
            int n = 0;
            foreach (TeamMember m in l.unassignedPoliceman.Concat(l.recruitablePoliceman).Concat(s1.members))
                m.appearance.name = "Officer " + ++n;
            // Redraws the screen from the rebuilt data; the short wait lets the UI settle before
            // tests read it.
            ManagmentManager.instance.refresh();
            Host.Wait(0.1f);
        }

        /// <summary>
        /// Text dump of the whole management UI tree, searched with Contains.
        /// </summary>
        static string Screen() { return Host.Show("UIRoot (Management)"); }

        /// <summary>
        /// Confirms the current popup; several actions below take effect only after it.
        /// </summary>
        static void Ok() { Host.Click("CanvasOverlay/PopUps/PopUp/OK"); }

        [Fact]
        public void TheRosterShowsSquadsStockShopsAndCash()
        {
            OpenManagement();
            string screen = Screen();
            Assert.Contains("Cash: \"$50000\"", screen);
            // The squad number is the first quoted value in the slot's dump, hence Split('"')[1].
            Assert.Equal("1", Host.Show(UI + "Squads/SquadPanel[0]/SquadNo").Split('"')[1]);
            Assert.Contains(level.squads[0].members[0].getName(), Host.Show(UI + "Squads/SquadPanel[0]/Members/PolicemanPanel[0]/PolicemanSlot_1"));
            Assert.Contains("Police car", Host.Show(UI + "Squads/SquadPanel[0]/VehicleSlot"));
            Assert.Contains("Name: \"Pistol\"", Host.Show(UI + "Equipment/ResourcesLabel[0]"));
            Assert.Contains("Counter: \"X2\"", Host.Show(UI + "Equipment/ResourcesLabel[0]"));
            Assert.Contains("Name: \"Ambulance\"", Host.Show(UI + "Vehicles"));
            Assert.Contains(level.unassignedPoliceman[1].getName(), Host.Show(UI + "FreeOfficers"));
            Assert.Contains(level.recruitablePoliceman[0].getName(), Host.Show(UI + "Recruits"));
            Assert.Contains("Price: \"$10000\"", Host.Show(UI + "VehicleShop"));
            Assert.Contains("Police Department", Host.Show(UI + "Buildings/Shop"));
        }

        [Fact]
        public void BuyingByRowOrByDragPaysAndRefusesWithoutCash()
        {
            OpenManagement();
            Host.Click(UI + "VehicleShop/ShopLabel[0]/Buy");
            // 50000 - 10000 = 40000, and the bought car joins the ve_medvan as a second unassigned
            // vehicle.
            Assert.Equal(40000, level.cash);
            Assert.Equal(2, level.unassignedVehicle.Count);
            Assert.Contains("Police car", Host.Show(UI + "Vehicles"));
            // Dragging the first-aid kit from the shop onto the stock asks for confirmation. After
            // OK the cash drops 3000 to 37000, and that row's counter reads X2.
            Host.Drag(UI + "EquipmentShop/ShopLabel[1]/Slot/DragableTag", UI + "Equipment");
            Ok();
            Assert.Equal(37000, level.cash);
            Assert.Contains("Counter: \"X2\"", Host.Show(UI + "Equipment/ResourcesLabel[1]"));
            // The shop's drag tag is still present after the purchase, so the same item can be
            // bought again.
            Assert.NotNull(Host.Find(UI + "EquipmentShop/ShopLabel[1]/Slot/DragableTag"));
            // With 500 cash the 10000 car is refused: cash and vehicle count stay unchanged, and
            // the popup names the reason.
            level.cash = 500;
            Host.Click(UI + "VehicleShop/ShopLabel[0]/Buy");
            Assert.Equal(500, level.cash);
            Assert.Equal(2, level.unassignedVehicle.Count);
            Assert.Contains("Not enough cash", Host.Show("CanvasOverlay/PopUps/PopUp"));
        }

        [Fact]
        public void SellingGivesHalfThePriceAndDismissingRemovesTheOfficer()
        {
            OpenManagement();
            // The cash steps show the payouts: 10000 for the ambulance (50000 to 60000) and 500
            // for one pistol (to 60500).
            Host.Drag(UI + "Vehicles/ResourcesLabel/Slot/DragableTag", UI + "Market");
            Assert.Contains("Ambulance", Host.Show("CanvasOverlay/PopUps/PopUp/SaleSlot"));
            Ok();
            Assert.Equal(60000, level.cash);
            Assert.Empty(level.unassignedVehicle);
            Assert.Null(Host.Find(UI + "Vehicles/ResourcesLabel"));
            Host.Click(UI + "Equipment/ResourcesLabel[0]/Sell");
            Ok();
            Assert.Equal(60500, level.cash);
            Assert.Equal(2, level.unassignedEquipent.Count);
            // With one pistol left, its row shows no counter.
            Assert.Null(Host.Find(UI + "Equipment/ResourcesLabel[0]/Counter"));
            TeamMember first = level.unassignedPoliceman[0];
            // Dismissing free officer [2], the second policeman, leaves the first in place at
            // index 0 and does not change the cash.
            Host.Click(UI + "FreeOfficers/ResourcesLabel[2]/Sell");
            Ok();
            Assert.Same(first, level.unassignedPoliceman[0]);
            Assert.Equal(new[] { "tm_policeman", "tm_medic" }, level.unassignedPoliceman.Select(m => m.ofTypeId));
            // Dragging an officer onto the market dismisses too: the first policeman goes and only
            // the medic remains, with cash still 60500.
            Host.Drag(UI + "FreeOfficers/ResourcesLabel/Slot/DragableTagPoliceman", UI + "Market");
            Ok();
            Assert.Equal(new[] { "tm_medic" }, level.unassignedPoliceman.Select(m => m.ofTypeId));
            Assert.DoesNotContain(first.getName(), Screen());
            Assert.Equal(60500, level.cash);
        }

        [Fact]
        public void OfficersVehiclesAndGearAreAssignedByDragAndKeptInTheSave()
        {
            OpenManagement();
            string squads = UI + "Squads/";
            TeamMember officer = level.squads[0].members[0];
            // Moving squad 1's only officer into squad 2's first slot reassigns it and leaves
            // squad 1 with no members.
            Host.Drag(squads + "SquadPanel[0]/Members/PolicemanPanel[0]/PolicemanSlot_1/DragableTagPoliceman", squads + "SquadPanel[1]/Members/PolicemanPanel[0]/PolicemanSlot_1");
            Assert.Same(level.squads[1], officer.assignedTo);
            Assert.Empty(level.squads[0].members);
            // Equipping takes one of the two pistols out of stock, leaving one.
            Host.Drag(UI + "Equipment/ResourcesLabel[0]/Slot/DragableTag", squads + "SquadPanel[1]/Members/PolicemanPanel[0]/EquipSlot1");
            Assert.Equal("e_pistol", officer.equipment1.ofTypeId);
            Assert.Single(level.unassignedEquipent.FindAll(e => e.ofTypeId == "e_pistol"));
            // The police car goes back to stock first; the ve_medvan, still stock row [0], then
            // fills the emptied vehicle slot.
            Host.Drag(squads + "SquadPanel[0]/VehicleSlot/DragableTag", UI + "Vehicles");
            Host.Drag(UI + "Vehicles/ResourcesLabel[0]/Slot/DragableTag", squads + "SquadPanel[0]/VehicleSlot");
            Assert.Equal("ve_medvan", level.squads[0].vehicles.Single().ofTypeId);
            // Free officer [1] is the medic. Giving it a pistol is refused with a popup; the slot
            // stays empty and the pistol stays in stock.
            Host.Drag(UI + "FreeOfficers/ResourcesLabel[1]/Slot/DragableTagPoliceman", squads + "SquadPanel[0]/Members/PolicemanPanel[0]/PolicemanSlot_1");
            TeamMember medic = level.squads[0].members.Single();
            Host.Drag(UI + "Equipment/ResourcesLabel[0]/Slot/DragableTag", squads + "SquadPanel[0]/Members/PolicemanPanel[0]/EquipSlot1");
            Assert.Contains("does not fit", Host.Show("CanvasOverlay/PopUps/PopUp"));
            Assert.Null(medic.equipment1);
            Assert.Single(level.unassignedEquipent.FindAll(e => e.ofTypeId == "e_pistol"));
            Ok();
            // Dropping the recruit on squad 1's second panel removes its shop row at once. After
            // OK, squad 1 has two members and no recruits remain.
            Host.Drag(UI + "Recruits/ShopLabel/Slot/DragableTagPoliceman", squads + "SquadPanel[0]/Members/PolicemanPanel[1]/PolicemanSlot_1");
            Assert.Null(Host.Find(UI + "Recruits/ShopLabel"));
            Ok();
            Assert.Equal(2, level.squads[0].members.Count);
            Assert.Empty(level.recruitablePoliceman);

            // Saves, reloads the Game scene and checks that the gear, the vehicle, the member
            // count and squad 2's officer come back.
            level.SaveXML();
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            Assert.Equal("e_pistol", level.squads[1].members[0].equipment1.ofTypeId);
            Assert.Equal("ve_medvan", level.squads[0].vehicles[0].ofTypeId);
            Assert.Equal(2, level.squads[0].members.Count);
            Assert.Contains(officer.getName(), Host.Show(UI + "Squads/SquadPanel[1]"));
        }

        [Fact]
        public void AFastSwipeOnThePagedPanelStepsOnePage()
        {
            OpenManagement();
            var orientation = Object.FindObjectOfType<ScreenOrientationComponent>();
            orientation.orientationCamera_Click();                // the portrait layout pages its panel
            var panel = Host.Find(UI + "Sliding").GetComponent<BasicSlidingPanelComponent>();
            var content = (RectTransform)panel.container.transform;
            // Calls the panel's drag handlers directly with an empty pointer event. The content
            // position is set by hand between drag and end to play the finger's movement.
            var ev = new UnityEngine.EventSystems.PointerEventData(null);
            panel.OnBeginDrag(ev);
            panel.OnDrag(ev);
            content.anchoredPosition = new Vector2(-300f, 0f);   // the finger takes the page 300 to the left
            panel.OnEndDrag(ev);
            Host.Wait(1f);
            // A 300 move to the left steps to page 1, and after a second the content snaps to that
            // page's position, -800, rather than staying at -300.
            Assert.Equal(1, panel.currentID);
            Assert.Equal(-800f, content.anchoredPosition.x);
            // Switches the orientation back.
            orientation.orientationCamera_Click();
        }

        [Fact]
        public void TheTypeTogglesHideAndShowTheRowsOfTheirUnits()
        {
            OpenManagement();
            // The police toggle hides police rows: free officer [0] and squad 1's vehicle slot go,
            // while the medic and the ve_medvan stay. The medical toggle then hides the ambulance,
            // and a second police click brings its rows back.
            Host.Click(UI + "Filters/police");
            Assert.Null(Host.Find(UI + "FreeOfficers/ResourcesLabel[0]/Slot"));
            Assert.NotNull(Host.Find(UI + "FreeOfficers/ResourcesLabel[1]/Slot"));
            Assert.Null(Host.Find(UI + "Squads/SquadPanel[0]/VehicleSlot"));
            Assert.NotNull(Host.Find(UI + "Vehicles/ResourcesLabel[0]"));
            Host.Click(UI + "Filters/medical");
            Assert.Null(Host.Find(UI + "Vehicles/ResourcesLabel[0]"));
            Host.Click(UI + "Filters/police");
            Assert.NotNull(Host.Find(UI + "FreeOfficers/ResourcesLabel[0]/Slot"));
        }

        [Fact]
        public void ABoughtStationIsPlacedOnTheMapOrReturnedForItsPrice()
        {
            OpenManagement();
            // Station [0] costs 500000 (1200000 to 700000). Buying it switches to the assignment
            // screen, and Return refunds the price with nothing placed.
            level.cash = 1200000;
            Host.Click(UI + "Buildings/Shop/ShopLabel[0]/Buy");
            Assert.Equal(700000, level.cash);
            Assert.Null(Host.Find("UIRoot (Management)"));
            Assert.NotNull(Host.Find("UIRoot (Assignment)/Canvas/Auto"));
            Host.Click("UIRoot (Assignment)/Canvas/ReturnButton");
            Assert.Equal(1200000, level.cash);
            Assert.Empty(level.infrastructure);
            Assert.NotNull(Host.Find("UIRoot (Management)"));
            // Station [2] is placed by a map tap at cell 5,5. It then has a non-zero latitude, a
            // map object and an Owned entry, and the pending building is cleared.
            Host.Click(UI + "Buildings/Shop/ShopLabel[2]/Buy");
            Host.Map(5, 5);
            Host.Wait(0.1f);
            InfrastructureInst station = level.infrastructure.Single();
            Assert.Equal("i_firestation", station.ofTypeId);
            Assert.NotEqual(0, station.lat);
            Assert.NotNull(Object.FindObjectOfType<ObjectBase>());
            Assert.Contains("Fire Station", Host.Show(UI + "Buildings/Owned"));
            Assert.Null(ManagmentManager.instance.getInfra);
            // After saving and reloading, the station keeps its latitude and reappears on the map
            // at the same cell.
            level.SaveXML();
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            Assert.Equal(station.lat, level.infrastructure.Single().lat);
            Assert.Contains("ObjectBase @ 5 5\n", Host.Show("City/Map"));
            Assert.Contains("Fire Station", Host.Show(UI + "Buildings/Owned"));
        }

        [Fact]
        public void ACancelledSaleKeepsTheVehicleItself()
        {
            OpenManagement();
            PoliceVehicleInstance car = level.squads[0].vehicles[0];
            // Dragging squad 1's car to the market and cancelling puts that same object into stock
            // rather than back into the squad, and no cash changes hands.
            Host.Drag(UI + "Squads/SquadPanel[0]/VehicleSlot/DragableTag", UI + "Market");
            Host.Click("CanvasOverlay/PopUps/PopUp/Cancel");
            Assert.Contains(car, level.unassignedVehicle);
            Assert.Equal(2, level.unassignedVehicle.Count);
            Assert.Null(Host.Find("CanvasOverlay/PopUps/PopUp/SaleSlot/DragableTag"));
            Assert.Equal(50000, level.cash);
        }

        [Fact]
        public void ARecruitIsPaidForOnceAndOfferedOnceWhenRefused()
        {
            OpenManagement();
            TeamMember recruit = level.recruitablePoliceman[0];
            // Dropping a recruit on a vehicle row does not hire it: it is not added to the free
            // officers and its tag stays in the recruit shop.
            Host.Drag(UI + "Recruits/ShopLabel/Slot/DragableTagPoliceman", UI + "Vehicles/ResourcesLabel/Slot");
            Assert.DoesNotContain(recruit, level.unassignedPoliceman);
            Assert.NotNull(Host.Find(UI + "Recruits/ShopLabel/Slot/DragableTagPoliceman"));
            // A hire onto a squad slot that is then cancelled keeps exactly one recruit row, with
            // no duplicate, and squad 1 still has its one member.
            Host.Drag(UI + "Recruits/ShopLabel/Slot/DragableTagPoliceman", UI + "Squads/SquadPanel[0]/Members/PolicemanPanel[1]/PolicemanSlot_1");
            Host.Click("CanvasOverlay/PopUps/PopUp/Cancel");
            Host.Wait(0.1f);
            Assert.NotNull(Host.Find(UI + "Recruits/ShopLabel[0]"));
            Assert.Null(Host.Find(UI + "Recruits/ShopLabel[1]"));
            Assert.Single(level.squads[0].members);
        }
    }
}
