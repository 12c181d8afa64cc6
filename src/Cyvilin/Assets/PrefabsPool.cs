/*
 * Holds inactive copies of prefabs in one stack per name, parented under this object's transform.
 * On Awake it pre-fills InitialPool copies for every pooled item in the linked database's sources.
 * SetAmount grows or shrinks a stack toward a target count. A stack that empties is removed from
 * the dictionary and handed back to stackPool for reuse, so an absent key means zero stored
 * copies.
 */
using Cyvilin.General;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cyvilin.Assets
{
    public class PrefabsPool : MonoBehaviour
	{
		public PrefabsDatabase DatabaseToInitialize;

		public readonly Dictionary<string, Stack<GameObject>> objects = new Dictionary<string, Stack<GameObject>>();

        private SimplePool<Stack<GameObject>> stackPool = new SimplePool<Stack<GameObject>>( null );

		private void Awake()
		{
            StartLoading();
		}

		public void StartLoading( params object[] args )
		{
		    if ( DatabaseToInitialize == null )
		    {
		        Debug.LogError( "Pool not initialized, but still usable" );
		        return;
		    }

		    foreach ( var source in DatabaseToInitialize.PrefabsSources )
		    {
		        if ( !source )
		        {
		            continue;
		        }

		        foreach ( var prefab in source.Prefabs )
		        {
		            if ( prefab.IsPooled )
		            {
		                SetAmount( prefab.Prefab, prefab.InitialPool );
		            }
		        }
		    }
		}

		/// <summary>
		/// Example: with 2 stored, amount 5 instantiates 3 more; with 2 stored, amount 0 pops and
		/// destroys both. Exceptions are logged rather than thrown.
		/// </summary>
		public void SetAmount ( GameObject obj, int amount )
		{
			try 
			{
				if ( !obj )
				{
					return;
				}

				var objectsCount = GetObjectCount( obj.name );

				if ( objectsCount < amount )
				{
					for ( var i = 0; i < amount - objectsCount; i++ )
					{
						var newObj = UnityEngine.Object.Instantiate( obj );

                        // Copies share the source's name so they land in the same stack.
                        newObj.name = obj.name;
						newObj.SetActive( false );

						AddToPool( newObj );
					}
				}
				else
				{
					for ( var i = 0; i < objectsCount - amount; i++ )
					{
						var newObj = GetFromPool( obj.name );

						UnityEngine.Object.Destroy( newObj );
					}
				}
			}
			catch ( Exception e ) 
			{
				Debug.LogError( "Missing object with amount " + amount );
				Debug.LogException( e, this );
			}
		}

		public void AddToPool ( GameObject obj )
		{
			if ( objects.ContainsKey( obj.name ) )
			{
				objects[obj.name].Push( obj );
			}
			else
			{
			    var stack = stackPool.GetObject();
				stack.Push( obj );

				objects.Add( obj.name, stack );
			}

			// Keeps stored copies grouped under the pool in the hierarchy.
			obj.transform.SetParent( this.transform );
		}

		/// <summary>
		/// Pops the most recently stored copy. Returns null when none are stored under that name.
		/// </summary>
		public GameObject GetFromPool ( string prefabName )
		{
			if ( objects.ContainsKey( prefabName ) )
			{
				var result = objects[prefabName].Pop();

				// Removing the empty stack keeps GetObjectCount and ContainsKey in agreement that
				// nothing is stored.
				if ( objects[prefabName].Count == 0 )
				{
				    stackPool.ReturnObject( objects[prefabName] );
					objects.Remove( prefabName );
				}

				return result;
			}

		    return null;
		}
		
		public int GetObjectCount( string prefabName )
		{
			if ( objects.ContainsKey( prefabName ) )
			{
				return objects[prefabName].Count;
			}

		    return 0;
		}
	}
}
