/*
 * Describes one prefab with its pooling settings. PrefabsSet is a component listing such items,
 * which PrefabsDatabase and PrefabsPool both read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Cyvilin.Assets
{
    [Serializable]
	public class PrefabSetItem
	{
		public GameObject Prefab;

		/// <summary>
		/// Display text, for example "Tree (Pooled : initial 2, max 5)", or "EMPTY" without a
		/// prefab.
		/// </summary>
		public string Name
		{
			get
			{
			    if ( Prefab != null )
			    {
			        var poolInfo = " (Pooled : initial {0}, max {1})";

			        return Prefab.name + ( !IsPooled ? string.Empty : string.Format( poolInfo, InitialPool, MaxPool ) );
			    }

			    return "EMPTY";
			}
		}

		public bool IsPooled;
		public int InitialPool;
		public int MaxPool;

		public PrefabSetItem ( GameObject prefab )
		{
			Prefab	= prefab;
		}
	}

	public class PrefabsSet : MonoBehaviour
	{
		public List<PrefabSetItem> Prefabs = new List<PrefabSetItem>();
	}
}
