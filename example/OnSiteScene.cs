// The Game scene's on-site part: the units' badges on an incident's on-site panel and the search
// area of a search incident (its sectors, which the units sweep).
using Assets.Scripts.GameLogic;
using Cyvilin.Assets;
using Cyvilin.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The achievements and the scene's sound of scripted effects (a bomb's explosion), unless
        /// another part of the scene made them.
        /// </summary>
        static partial void BuildOnSite(GameManager gm, Transform canvas)
        {
            // The achievements the units count on site (injured taken to hospital).
            if (Object.FindObjectOfType<AchievementManager>() == null)
                new GameObject("Achievements").AddComponent<AchievementManager>();
            if (Object.FindObjectOfType<ScenarioEventBehaviour>() == null)
            {
                GameObject effects = new GameObject("ScenarioEvents");
                effects.AddComponent<ScenarioEventBehaviour>().audioSource = effects.AddComponent<AudioSource>();
            }
        }

        /// <summary>The on-site prefabs: a unit's badge and a search area of 2 x 2 sectors.</summary>
        static partial void OnSitePrefabs(PrefabsSet set, GameObject holder)
        {
            Fill(Prefab(set, holder, "OnSiteVehicle").AddComponent<OnSiteVehicle>());
            Transform onSite = holder.transform.Find("OnSiteDetailsPanel");
            if (onSite != null)
                onSite.GetComponent<OnSiteDetailsPanel>().vehiclesPanel = Child(onSite, "Units").transform;

            GameObject area = Prefab(set, holder, "SearchArea");
            for (int i = 0; i < 4; i++)
            {
                GameObject sector = Child(area.transform, "Sector", typeof(BoxCollider2D), typeof(Image), typeof(Animator));
                sector.GetComponent<RectTransform>().sizeDelta = new Vector2(10f, 10f);
                sector.transform.localPosition = new Vector3(i % 2 * 10f - 10f, i / 2 * -10f + 10f, 0f);
                sector.GetComponent<Animator>().enabled = false;
                Child(sector.transform, "Collider").AddComponent<SearchCollider>();
            }
        }
    }
}
