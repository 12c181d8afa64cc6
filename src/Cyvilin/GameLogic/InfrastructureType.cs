/*
 * Defines a purchasable infrastructure type that is serialized to XML, with its icon, UI root and
 * info-message references excluded from serialization. The constructor stores the id, text, price
 * and the value of homeFor, and loads an icon from Resources under the id, falling back to a
 * default sprite. Buying switches the management UI into the assignment state and creates an
 * instance from this type. It then registers that instance as the one to place, adds it to the
 * level's infrastructure list and gives it a tag. Finally it shows the Auto button and
 * instructions for placing it. getColor gives two type ids their own colours.
 */
using UnityEngine;
using System.Xml.Serialization;
using Cyvilin.General;
using Cyvilin.Managers;
using Cyvilin.GUI;
using System;
using UnityEngine.UI;

namespace Cyvilin.GameLogic{
    [System.Serializable]
    public class InfrastructureType : GameLogicObject
    {
        public string name;
        public string description;
        [XmlIgnore]
        [System.NonSerialized]
        public Sprite icon;
        //Hospital or PoliceStation
        public string homeFor;
        /// <summary>
        /// Looked up by GameObject name each time changeUI runs, so a scene object with that exact
        /// name must exist when buying.
        /// </summary>
        [XmlIgnore]
        [System.NonSerialized]
        public GameObject UIRootManagement;
        [XmlIgnore]
        [System.NonSerialized]
        public Transform infoMessage;

        public double lat;
        public double lon;
        public string type;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor; an object built this way has no icon
        /// until getSprite loads one.
        /// </summary>
        public InfrastructureType(){}
        public InfrastructureType(string id, string name, string description, int price, string homeFor){
            ofTypeId=id;
            this.name = name;
            this.description = description;
            this.price = price;
            this.homeFor=homeFor;
            icon = Resources.Load<Sprite>("Icons/Objects/"+id);
            // Resources.Load returns null for a missing path, so ids without their own sprite show
            // the default icon.
            if(icon==null) icon = Resources.Load<Sprite>("Icons/Objects/default");
        }

        public void changeUI(){
            UIRootManagement = GameObject.Find ("UIRoot (Management)");
            // Both roots toggle their state together: the management UI is swapped out and the
            // assignment UI, which buyThisType then fills, is swapped in.
            UIRootManagement.GetComponent<ManagmentManager> ().ChangeState ();
            Singleton<ManagmentManager>.instance.UIRootAssignment.GetComponent<AssignmentManager>().ChangeState();
        }

        public override void buyThisType(){
            changeUI();//change the UIRoot 
            // The instance is shared by the placement selection, the level list and the tag
            // created below, so all three refer to the same object.
            InfrastructureInst tmpInfra = new InfrastructureInst(this);

            //Set Selected Infrasturcture
            Singleton<ManagmentManager>.instance.setInfrastructureToBuy(tmpInfra);
            
            //Add Infrastructure to Current level infrastructure list
            Singleton<GameManager>.instance.levelData.infrastructure.Add(tmpInfra);
            
            //Create Infra Tag
            Singleton<ManagmentManager>.instance.addInfraLabelForTag(Singleton<ManagmentManager>.instance.CreateInfraTag(tmpInfra));
            
            //Show AutoSelect Button
            Singleton<ManagmentManager>.instance.UIRootAssignment.Find("Canvas/Auto").GetComponent<BaseWindow>().Show ();
            
            //Change the text for the infoMessage
            infoMessage = Singleton<ManagmentManager>.instance.UIRootAssignment.Find("Canvas/InfoMessage/Text");
            infoMessage.GetComponent<Text>().text = "Click on the map where you want to place \nOR \nClick Auto button to place in random location";
                     
        }

        public override Sprite getSprite(){
            // Reloads on every call; when no sprite exists for the id, the icon already held
            // (possibly the default) is kept.
            icon = Resources.Load<Sprite>("Icons/Objects/"+ofTypeId) ?? icon;
            return icon;
        }

        public Color getColor()
        {
            if (ofTypeId == "i_station") return new Color(0, 0.4f, 1);
            if (ofTypeId == "i_firestation") return new Color(1, 0.1f, 0.1f);
            // Every other type id is drawn in white.
            return new Color(1,1,1);
        }
    }
}
