// The Game scene's management screen (squads, stock, shops, market, buildings), the map screen on
// which a bought building is placed, and the prefabs of their rows and tags, as the scene and the
// prefab files would hold them.
using Cyvilin.Assets;
using Cyvilin.GUI;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// popUps must already have its popUp object, because the sale slot is looked up as a child
        /// of it. The steps run in this order: templates first, then the helpers found by type,
        /// then the management canvas, and last the map screen, which starts switched off.
        /// </summary>
        static partial void BuildManagement(PopUpManager popUps)
        {
            // BuildManagementPrefabs fetches the PrefabsDatabase object with GameObject.Find. That
            // object must exist and be active, or the call returns null and its first line throws.
            BuildManagementPrefabs();
            popUps.saleSlot = Child(popUps.popUp.transform, "SaleSlot").transform;

            // An existing GameContent is reused. A new one is made only when the scene has none.
            if (Object.FindObjectOfType<GameContent>() == null)
                new GameObject("GameContent").AddComponent<GameContent>();
            // UnitsColors is internal to the game's assembly; its colours stay at their defaults.
            new GameObject("UnitsColors").AddComponent(typeof(GameManager).Assembly.GetType("Cyvilin.Managers.UnitsColors"));
            new GameObject("DragHandeler").AddComponent<DragHandeler>();

            var root = new GameObject("UIRoot (Management)");
            // Each field set below points this manager at one part of the canvas. Some of these
            // parts are kept in no field and exist only under their names.
            ManagmentManager mm = root.AddComponent<ManagmentManager>();
            GameObject canvas = Child(root.transform, "Canvas", typeof(Canvas));
            mm.Canvas = canvas;
            // cashButton is a Text: the cash figure is a label, not a button.
            mm.cashButton = Child(canvas.transform, "Cash", typeof(Text)).GetComponent<Text>();
            Child(Child(canvas.transform, "InfoMessage").transform, "Text", typeof(Text));
            GameObject filters = Child(canvas.transform, "Filters");
            // Makes one toggle per service type. Each starts on, so all three kinds show at first.
            foreach (string type in new[] { "police", "medical", "fire" })
            {
                GameObject toggleObject = Child(filters.transform, type, typeof(Toggle), typeof(Filter));
                Toggle toggle = toggleObject.GetComponent<Toggle>();
                toggle.isOn = true;
                Filter filter = toggleObject.GetComponent<Filter>();
                // The listener ignores the toggle's new value and passes the type captured in this
                // pass of the loop. Since C# 5, each foreach pass gives the lambda its own copy,
                // and filter is declared inside the loop, so each toggle filters only its own
                // kind.
                toggle.onValueChanged.AddListener(on => filter.filter(type));
            }
            // Each pair of fields here shares one transform, so one object serves both names. The
            // same holds for the officers and recruits.
            mm.SquadsGrid = mm.SquadList = Child(canvas.transform, "Squads").transform;
            mm.PolicemanGrid = mm.PolicemanPanel = Child(canvas.transform, "FreeOfficers").transform;
            // The recruits, vehicle and equipment stock carry AllResources. The vehicle and
            // equipment shops don't.
            mm.PolicemanShop = mm.PolicemanRec = Child(canvas.transform, "Recruits", typeof(AllResources)).transform;
            mm.VehiclesGrid = Child(canvas.transform, "Vehicles", typeof(AllResources)).transform;
            mm.VehicleShop = Child(canvas.transform, "VehicleShop").transform;
            mm.EquipmentGrid = Child(canvas.transform, "Equipment", typeof(AllResources)).transform;
            mm.EquipmentShop = Child(canvas.transform, "EquipmentShop").transform;
            GameObject buildings = Child(canvas.transform, "Buildings");
            Child(Child(buildings.transform, "Panel").transform, "ViewMap", typeof(Button));
            mm.InfraShop = Child(buildings.transform, "Shop").transform;
            mm.InfraGrid = Child(buildings.transform, "Owned").transform;
            // InfraPanel sits on the group that holds both the shop and the owned list.
            buildings.AddComponent<InfraPanel>();
            Child(canvas.transform, "Market", typeof(Market));

            // The portrait layout's paged panel, which the officer tags page when picked up.
            GameObject sliding = Child(canvas.transform, "Sliding", typeof(ScrollRect));
            var pages = sliding.AddComponent<BasicSlidingPanelComponent>();
            pages.container = Child(sliding.transform, "Container");
            // Exactly two pages. The size and position set below place page 1 one page width to
            // the right of page 0.
            pages.pages = new[] { Child(pages.container.transform, "Page0"), Child(pages.container.transform, "Page1") };
            // One page wide, the pages side by side.
            ((RectTransform)sliding.transform).sizeDelta = new Vector2(800f, 600f);
            ((RectTransform)pages.pages[1].transform).anchoredPosition = new Vector2(800f, 0f);
            pages.nextButton = Child(sliding.transform, "Next", typeof(Button)).GetComponent<Button>();
            pages.prevButton = Child(sliding.transform, "Prev", typeof(Button)).GetComponent<Button>();
            // The layouts list is empty, so this screen swaps no landscape or portrait halves. Its
            // one portrait behaviour is the paged panel, under the MANAGEMENT id.
            var orientation = root.AddComponent<ScreenOrientationComponent>();
            orientation.layoutsContainer = new Layout[0];
            orientation.infoText = Child(root.transform, "Orientation", typeof(Text)).GetComponent<Text>();
            orientation.portrait = new PortraitMode
            {
                behaviours = new[] { new PortraitComponent { id = PortraitMode.ID.MANAGEMENT, component = pages } }
            };

            // The map screen for placing a bought building.
            var assignment = new GameObject("UIRoot (Assignment)");
            GameObject assignmentCanvas = Child(assignment.transform, "Canvas", typeof(Canvas));
            Child(assignmentCanvas.transform, "ReturnButton", typeof(Button));
            Child(Child(assignmentCanvas.transform, "InfoMessage").transform, "Text", typeof(Text));
            Child(assignmentCanvas.transform, "Auto", typeof(BaseWindow)).SetActive(false);
            // AssignmentManager is added while its root is still active, so Unity runs its Awake
            // now. The whole root is switched off only afterwards, which keeps the map screen
            // hidden until something turns it on.
            assignment.AddComponent<AssignmentManager>();
            assignment.SetActive(false);
            mm.UIRootAssignment = assignment.transform;
        }

        static void BuildManagementPrefabs()
        {
            // Adds a second PrefabsSet on the database object and lists it among the database's
            // sources. Both Find calls return the same active object.
            var set = GameObject.Find("PrefabsDatabase").AddComponent<PrefabsSet>();
            GameObject.Find("PrefabsDatabase").GetComponent<PrefabsDatabase>().PrefabsSources.Add(set);
            var holder = new GameObject("ManagementPrefabs");
            // The holder is switched off before any template goes under it. Unity doesn't run
            // Awake on inactive objects, so the templates don't act as live objects.
            holder.SetActive(false);

            Tag<DragableTag>(set, holder, "DragableTag");
            DragableTagPoliceman officer = Tag<DragableTagPoliceman>(set, holder, "DragableTagPoliceman");
            // The eight face layers are made in this order, and uGUI draws later siblings over
            // earlier ones. Hat is therefore drawn on top and Head at the bottom.
            foreach (string layer in new[] { "Head", "Neck", "Face", "Hair", "Beard", "Glasses", "Rank", "Hat" })
                Child(officer.transform, layer, typeof(Image));
            // The person-type badge starts hidden.
            officer.personType = Child(officer.transform, "PersonType", typeof(Image)).GetComponent<Image>();
            officer.personType.gameObject.SetActive(false);
            Tag<DragableTagInfrastructure>(set, holder, "DragableTagInfrastructure");

            GameObject stock = Prefab(set, holder, "ResourcesLabel");
            Child(stock.transform, "Name", typeof(Text));
            Slot stockSlot = Child(stock.transform, "Slot", typeof(Slot)).GetComponent<Slot>();
            // counter is a GameObject here. It starts hidden, so a single item shows no count
            // until something turns it on.
            stockSlot.counter = Child(stock.transform, "Counter", typeof(Text));
            stockSlot.counter.SetActive(false);
            Child(stock.transform, "Sell", typeof(Button));
            stock.AddComponent<ResourcesLabel>();

            GameObject shop = Prefab(set, holder, "ShopLabel");
            Child(shop.transform, "Name", typeof(Text));
            Child(shop.transform, "Slot", typeof(Slot));
            Child(shop.transform, "Price", typeof(Text));
            Child(shop.transform, "Buy", typeof(Button));
            shop.AddComponent<ShopLabel>();

            GameObject infra = Prefab(set, holder, "InfraLabel");
            Child(infra.transform, "Name", typeof(Text));
            Child(infra.transform, "Slot", typeof(Slot));

            // A squad's card: number, vehicle slot (three children of its own), crew rows.
            GameObject squad = Prefab(set, holder, "SquadPanel");
            SquadPanel panel = squad.AddComponent<SquadPanel>();
            panel.squadNo = Child(squad.transform, "SquadNo", typeof(Text)).GetComponent<Text>();
            GameObject vehicleSlot = Child(squad.transform, "VehicleSlot");
            foreach (string part in new[] { "Frame", "Icon", "Seats" })
                Child(vehicleSlot.transform, part, typeof(Image));
            // Links the vehicle slot back to the card that owns it.
            panel.vehicleSlot = vehicleSlot.AddComponent<SlotVehicleSquad>();
            panel.vehicleSlot.squadPanel = panel;
            panel.policemanLabels = Child(squad.transform, "Members").transform;

            // A crew row: the officer's seat and two gear slots, each with a frame of its own.
            GameObject row = Prefab(set, holder, "PolicemanPanel");
            PolicemanPanel rowPanel = row.AddComponent<PolicemanPanel>();
            GameObject seat = Child(row.transform, "PolicemanSlot_1");
            Child(seat.transform, "Frame", typeof(Image));
            // The officer's seat and the two gear slots each get a Frame image before their slot
            // component.
            rowPanel.memberSlot = seat.AddComponent<PolicemanSlotSquad>();
            rowPanel.equipSlot1 = EquipSlot(row, "EquipSlot1", rowPanel);
            rowPanel.equipSlot2 = EquipSlot(row, "EquipSlot2", rowPanel);
            // The empty-slots prefab has no children and no components of its own.
            Prefab(set, holder, "EmptyPolicemanSlotsPanel");

            // The building marker is the only template here drawn with a SpriteRenderer rather
            // than UI parts. Its icon is that renderer, and its pin is a bare child transform.
            GameObject building = Prefab(set, holder, "ObjectBase", typeof(SpriteRenderer));
            ObjectBase objectBase = building.AddComponent<ObjectBase>();
            objectBase.icon = building.GetComponent<SpriteRenderer>();
            objectBase.pin = Child(building.transform, "Pin").transform;
        }

        /// <summary>
        /// Builds a draggable tag template of type T with the parts every tag shares: an Image, a
        /// CanvasGroup and a LayoutElement on the root, plus Icon, Label and Frame children. The
        /// Frame starts hidden. The T is returned so a caller can add more, as the officer tag adds
        /// its face layers.
        /// </summary>
        static T Tag<T>(PrefabsSet set, GameObject holder, string name) where T : DragableTag
        {
            GameObject prefab = Prefab(set, holder, name, typeof(Image), typeof(CanvasGroup), typeof(LayoutElement));
            T tag = prefab.AddComponent<T>();
            tag.icon = Child(prefab.transform, "Icon", typeof(Image)).GetComponent<Image>();
            tag.label = Child(prefab.transform, "Label", typeof(Text)).GetComponent<Text>();
            tag.interactableFrame = Child(prefab.transform, "Frame", typeof(Image));
            tag.interactableFrame.SetActive(false);
            return tag;
        }

        /// <summary>
        /// Makes one gear slot on a crew row, with its own Frame, and links it back to the row's
        /// panel. It is called twice per row, so both slots point at the same panel.
        /// </summary>
        static PolicemanEquipSlot EquipSlot(GameObject row, string name, PolicemanPanel panel)
        {
            GameObject slot = Child(row.transform, name);
            Child(slot.transform, "Frame", typeof(Image));
            PolicemanEquipSlot equipSlot = slot.AddComponent<PolicemanEquipSlot>();
            equipSlot.policemanPanel = panel;
            return equipSlot;
        }
    }
}
