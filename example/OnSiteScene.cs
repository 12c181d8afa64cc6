// The Game scene's on-site part: the units' badges on an incident's on-site panel and the
// achievements.
using Cyvilin.Assets;
using Cyvilin.Managers;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The achievements the units count on site, unless the menu left them.</summary>
        static partial void BuildOnSite(GameManager gm, Transform canvas)
        {
            if (Object.FindObjectOfType<AchievementManager>() == null)
                new GameObject("Achievements").AddComponent<AchievementManager>();
        }

        /// <summary>The on-site prefabs: a unit's badge.</summary>
        static partial void OnSitePrefabs(PrefabsSet set, GameObject holder)
        {
            Fill(Prefab(set, holder, "OnSiteVehicle").AddComponent<OnSiteVehicle>());
            Transform onSite = holder.transform.Find("OnSiteDetailsPanel");
            if (onSite != null)
                onSite.GetComponent<OnSiteDetailsPanel>().vehiclesPanel = Child(onSite, "Units").transform;
            // A card's fight marks show only when something happens.
            Transform card = holder.transform.Find("OnSiteElementUI");
            if (card != null)
                foreach (string mark in new[] { "hit", "vest", "shot" })
                    card.Find(mark).gameObject.SetActive(false);
        }
    }
}
