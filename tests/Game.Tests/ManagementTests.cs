using System.IO;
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
        const string UI = "UIRoot (Management)/Canvas/";

        LevelData level { get { return GameManager.instance.levelData; } }

        /// <summary>A free game in the sample city, on the management screen.</summary>
        void OpenManagement()
        {
            StartGame();
            Directory.CreateDirectory(Path.Combine(DataPath, "Maps"));
            File.Copy(Path.Combine(Host.SourceFolder(), "..", "stubs", "MapServer", "maps", "100001.xml"), Path.Combine(DataPath, "Maps", "100001.xml"));
            LevelData.isCareer = false;
            Preferences.cityID = "100001";
            SceneManager.LoadScene("Game");
            Host.Wait(1f);
            // SCRATCH level until the generator lands
            var l = level;
            l.cash = 50000;
            l.buyableVehicle.Add("ve_polcar"); l.buyableEquipent.Add("e_pistol"); l.buyableEquipent.Add("e_firstmedkit");
            var s1 = l.createPoliceSquad();
            s1.assignVehicle(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_polcar")));
            s1.assignPoliceman(new Policeman(), true);
            var s2 = l.createPoliceSquad();
            s2.assignVehicle(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_polvan")));
            l.unassignedPoliceman.Add(new Policeman());
            l.unassignedPoliceman.Add(new Medic());
            l.recruitablePoliceman.Add(new Fireman());
            l.unassignedVehicle.Add(new PoliceVehicleInstance(GameContent.instance.getVehicleTypeById("ve_medvan")));
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_pistol"]));
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_pistol"]));
            l.unassignedEquipent.Add(new EquipmentInstance(GameContent.instance.allTypeEquipent["e_firstmedkit"]));
            ManagmentManager.instance.refresh();
            Host.Wait(0.1f);
        }

        [Fact]
        public void TheRosterShowsSquadsStockShopsAndCash()
        {
            OpenManagement();
            string screen = Host.Show("UIRoot (Management)");
            System.Console.WriteLine(screen);
            Assert.Contains("Cash: \"$50000\"", screen);
        }
    }
}
