/*
 * Registers prefabs under their GameObject names, reading them from the PrefabsSet components in
 * PrefabsSources or from direct AddToDatabase calls. It then hands out live copies. Spawn reuses
 * an inactive copy from Pool when the item is pooled and one is stored, and otherwise instantiates
 * a new one. Despawn puts a copy back into Pool or destroys it. Spawned copies keep the prefab's
 * exact name, because Despawn finds an entry through obj.name.
 */
using Cyvilin.General;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cyvilin.Assets
{
    public class PrefabsDatabase : Singleton<PrefabsDatabase>
	{
		public PrefabsPool Pool;

		public List<PrefabsSet> PrefabsSources = new List<PrefabsSet>();

		/// <summary>
		/// Keyed by Prefab.name. When two prefabs share a name, the first one added wins and the
		/// later one is logged and rejected.
		/// </summary>
		private readonly Dictionary<string, PrefabSetItem> dictionary = new Dictionary<string, PrefabSetItem>();

		private bool isInitalized = false;

		protected override void InitializeSingleton()
		{
			Debug.Log("PrefabsDatabase InitializeSingleton");
			StartLoading();
		}

		/// <summary>
		/// The new item keeps the field defaults: IsPooled false and both pool sizes 0. Its copies
		/// are therefore always instantiated and destroyed, never pooled.
		/// </summary>
		public void AddToDatabase(GameObject obj)
		{
			PrefabSetItem item = new PrefabSetItem(obj);
			AddToDictionary(item);
		}

	    public void AddToDatabase( List<GameObject> prefabsList )
	    {
	        foreach ( var prefab  in prefabsList )
	        {
                AddToDatabase( prefab );
	        }
	    }

		public void StartLoading( params object[] args )
		{
            Initialize();
		}

		/// <summary>
		/// Runs only once, because the flag is set at the end. Entries added later through
		/// AddToDatabase are not affected by the flag.
		/// </summary>
		private void Initialize ()
		{
		    if ( isInitalized )
		    {
		        return;
		    }

			foreach ( var source in PrefabsSources )
			{
				// Uses Unity's implicit bool, so unassigned and destroyed sources are both
				// skipped.
				if ( !source )
				{
					Debug.LogError( "Missing source in prefab sources. Ignoring" );
					continue;
				}

				foreach ( var prefab in source.Prefabs )
				{
				    if ( prefab != null )
				    {
				        AddToDictionary( prefab );
				    }
				}
			}

		    isInitalized = true;
		}

		private void AddToDictionary ( PrefabSetItem item )
		{
			if ( item == null )
			{
				return;
			}

		    if ( item.Prefab != null )
		    {
		        if ( !dictionary.ContainsKey( item.Prefab.name ) )
		        {
		            AddItem( item );
		        }
		        else
		        {
		            Debug.LogError( "Trying to add second game object with name " + item.Prefab.name + " to PrefabsDatabase!" );
		        }
		    }
		    else
		    {
		        Debug.LogWarning( "Trying to add empty GameObject to PrefabsDatabase! " );
		    }

		}

		private void AddItem ( PrefabSetItem item )
		{
			dictionary.Add( item.Prefab.name, item );

			if ( !dictionary.ContainsKey( item.Prefab.name ) )
			{
				dictionary.Add( item.Prefab.name, item );
			}
		}

		/// <summary>
		/// Logs an error on a miss. Because of this, Despawn of an object with an unknown name also
		/// logs before destroying it.
		/// </summary>
		private PrefabSetItem GetItem ( string prefabId )
		{
			if ( dictionary.ContainsKey( prefabId ) )
			{
				return dictionary[prefabId];
			}

			Debug.LogError( "No object with name " + prefabId + " in PrefabsDatabase." );

			return null;
		}

		public bool Exists ( string prefabId )
		{
			return dictionary.ContainsKey( prefabId );
		}

		public GameObject GetPrefabTemplate ( string prefabId )
		{
			var item = GetItem( prefabId );

			return ( item == null ) ? null : item.Prefab;
		}

		/// <summary>
		/// Returns the component on the prefab asset itself, not on a spawned copy, and logs when
		/// the prefab lacks it.
		/// </summary>
		public T GetPrefabTemplate<T> ( string prefabId ) where T : Component
		{
			var gameObject = GetPrefabTemplate( prefabId );

			if ( gameObject != null )
			{
				T component = gameObject.GetComponent<T>();

				if ( component != null )
				{
					return component;
				}

				Debug.LogError( "Prefab " + gameObject.name + " with defId " + prefabId + " doesn't contain component " + typeof( T ) );
			}

			return null;
		}

		public void PreparePool(string prefabId, int count)
		{
			var item = GetItem(prefabId);

			Pool.SetAmount(item.Prefab, count);
		}

		/// <summary>
		/// Trims stored copies back to each item's MaxPool. For example, 5 stored with MaxPool 3
		/// makes SetAmount destroy 2.
		/// </summary>
		public void CleanupPool()
		{
			foreach ( var record in dictionary )
			{
				var item = record.Value;

				if ( item.IsPooled && Pool.GetObjectCount( item.Prefab.name ) > item.MaxPool )
				{
					Pool.SetAmount( item.Prefab, item.MaxPool );
				}
			}
		}

		public GameObject Spawn ( string prefabId )
		{
			var prefabItem	= GetItem( prefabId );

			if ( prefabItem == null )
			{
			    return null;
			}

			GameObject result = null;

		    // If the pool has no stored copy, GetFromPool returns null and the branch below
		    // instantiates one instead.
		    if ( prefabItem.IsPooled )
		    {
                result = instance.Pool.GetFromPool( prefabItem.Prefab.name );	
            }

			if ( result == null )
			{
				result			= UnityEngine.Object.Instantiate( prefabItem.Prefab );
				// Instantiate appends "(Clone)" to the name. Resetting it keeps Despawn and the
				// pool keys matching the prefab.
				result.name		= prefabItem.Prefab.name;
			}

			result.SetActive( true );

			return result;
		}

		public void Despawn ( GameObject obj )
		{
			if ( !obj )
			{
				return;
			}

			PrefabSetItem item = GetItem( obj.name );

			if ( item != null )
			{
				var pool	= Pool;
				var name	= item.Prefab.name;

				// Copies are kept only below the cap. With MaxPool 3 and 3 already stored, the 4th
				// is destroyed.
				if ( item.IsPooled && pool.GetObjectCount( name ) < item.MaxPool )
				{
					// Deactivated before storing so pooled copies stay inert until Spawn
					// reactivates them.
					obj.SetActive( false );

					pool.AddToPool( obj );

					return;
				}
			}

			UnityEngine.Object.Destroy( obj );
		}
	}
}
