/*
 * Loads a city map as a coroutine and builds the in-scene road map and route graph from it. The
 * background textures load first, then one forward-only XmlReader walks the file's sections in a
 * fixed order (city header, waynodes, ways, pois), reading attributes by position. The bounds,
 * scale factors, node array, ways and POI groups are kept in fields that later lookups, drawing
 * and the route graph read. Parsing errors go to report, which logs the error, shows an error
 * popup whose action returns to the menu, and sends an analytics event.
 */
using Pathfinding;
using UnityEngine;
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Vectrosity;
using Cyvilin.Managers;
using Cyvilin.General;
using Cyvilin.Assets;
using Cyvilin.Map;

public class CityData : MonoBehaviour {
 	
 
	
 
	[SerializeField]
	public MapBase map;
	
	/// <summary>
	/// Parsed from the city element; roadLevel and cityLevel are then overwritten from the waynodes
	/// element when those attributes are present.
	/// </summary>
	public CityHeaderData cityHeaderData = new CityHeaderData ();
	 
	/// <summary>
	/// Map bounds in degrees: x is longitude and y is latitude. They are read in the order ymin,
	/// xmin, xmax, ymax.
	/// </summary>
	public double xmin;
	public double ymin;
	public double xmax;
	public double ymax;
	/// <summary>
	/// Scene units per degree. They map the longitude range onto 0..198 and the latitude range onto
	/// 0..200. For example, a 0.5° longitude span gives 99 / 0.5 * 2 = 396.
	/// </summary>
	public double lonFactor;
	public double latFactor;
	
	/// <summary>
	/// Indexed by node id, not by file order, so connections and ways can look nodes up directly.
	/// </summary>
	public WayNode[] wayNodes;
	public Way[] ways;
	
	public Dictionary<string,List<MapPoint>> POIs = new Dictionary<string, List<MapPoint>> ();
	
	[SerializeField]
	private SpriteRenderer bigBcg;
	public RoadGraph roadGraph;
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	private float tdebug;
	/// <summary>
	/// Set by loadTextures to 5000 / background width. It stays 1 when there is no background
	/// texture.
	/// </summary>
	private float txScale = 1;
	
	internal int getCityLevel ()
	{
		Debug.Log ("-> CITY LEVEL=" + cityHeaderData.cityLevel);
		return cityHeaderData.cityLevel;
	}
	
	/// <summary>
	/// Each yield return null lets a frame pass, so the loader popup can show between stages. A
	/// missing file is reported and ends the coroutine before anything is read. The finally block
	/// closes the reader even when parsing throws.
	/// </summary>
	public IEnumerator LoadMapOpt ()
	{
		yield return null;
		this.tdebug = Time.realtimeSinceStartup;
		float loadStart = Time.realtimeSinceStartup;
		
		Debug.Log ("Loading map data...\n ");
		
		XmlReader reader = null;
		String path = Application.persistentDataPath + "/Maps/" + Preferences.cityID + ".xml";
		if (File.Exists (path)) {
			reader = new XmlTextReader (path);
		} else {
			report (new Exception ("No such file! Try to redownload the map! " + path));
			yield break;
		}
		
		Debug.LogWarning ("City loading file data time : " + (Time.realtimeSinceStartup - this.tdebug));
		Singleton<TipManager>.instance.displayLoaderWithTip (LocalizationEditor.LEManager.Get ("popup.loader.loading.map.graphics"), true);
		yield return null;
		this.tdebug = Time.realtimeSinceStartup;
		// This must finish before parsing, because the scaling of this transform and of bigBcg
		// uses the txScale that it sets.
		yield return StartCoroutine (loadTextures ());
		
		Singleton<TipManager>.instance.displayLoaderWithTip (LocalizationEditor.LEManager.Get ("popup.loader.loading.map.data"), true);
		yield return null;
		this.tdebug = Time.realtimeSinceStartup;
		try {
			LoadMapOptWrapped (reader);
			
			Debug.LogWarning ("City loading time total: " + (Time.realtimeSinceStartup - loadStart));
			
			map.gameObject.SetActive (false);
		} finally {
			reader.Close ();
		}
	}
	
	public void quit ()
	{
		StartCoroutine (Singleton<GameManager>.instance.menuCoroutine ());
	}
	
	/// <summary>
	/// Sections are found with ReadToFollowing and attributes are read by position with
	/// MoveToNextAttribute. Reordering sections or attributes in the file shifts every value that
	/// follows.
	/// </summary>
	public void LoadMapOptWrapped (XmlReader reader)
	{
		this.tdebug = Time.realtimeSinceStartup;           

		reader.ReadToFollowing ("city");
		// The header is parsed from its own subtree, so its parser cannot read past the city
		// element.
		XmlReader sub = reader.ReadSubtree ();
		this.cityHeaderData.parseFromSubtree (sub);

		
		reader.ReadToFollowing ("waynodes");
		
		// Expected attribute order: node count, ymin, xmin, xmax, ymax, then road_level and
		// z_city_level. Each of the last two is applied only when the attribute at that position
		// carries that name.
		reader.MoveToFirstAttribute ();
		int n = int.Parse (reader.Value);
		wayNodes = new WayNode[n];
		

		reader.MoveToNextAttribute ();
		ymin = Double.Parse (reader.Value);

		reader.MoveToNextAttribute ();
		xmin = Double.Parse (reader.Value);

		reader.MoveToNextAttribute ();
		xmax = Double.Parse (reader.Value);

		reader.MoveToNextAttribute ();
		ymax = Double.Parse (reader.Value);

 
		
			reader.MoveToNextAttribute ();
		if (reader.Name == "road_level") {
			this.cityHeaderData.roadLevel = int.Parse (reader.Value);
		}

		reader.MoveToNextAttribute ();
		if (reader.Name == "z_city_level") {
			this.cityHeaderData.cityLevel = int.Parse (reader.Value);
		}
		Debug.Log ("CITY LEVEL=" + this.cityHeaderData.cityLevel);

		
		float scale = 2;
		lonFactor = 99 / (xmax - xmin) * scale;
		latFactor = 100 / (ymax - ymin) * scale;
		
		Debug.Log ("xw :  " + (xmax - xmin) + " yw: " + (ymax - ymin));
		Debug.Log ("lonFactor :  " + lonFactor + " latFactor: " + latFactor);
		
		Vector3 scaleV = transform.localScale;
		// The map transform grows by scale * txScale, and bigBcg by txScale only. With a 2500 px
		// background this gives 4 and 2.
		transform.localScale = new Vector3 (scaleV.x * scale * txScale, scaleV.y * scale * txScale, 1);
 		
		scaleV = bigBcg.transform.localScale;
		bigBcg.transform.localScale = new Vector3 (scaleV.x * txScale, scaleV.y * txScale, 1);
		
		////////////// FOR DEBUGGING - WHEN MAP LDING PROCESS IS CALLED MANUALY  
		if (TileManager.instance != null && TileManager.instance.gameObject.activeInHierarchy) {
			StartMap.instance.startAt (xmin, ymax);
		}
		
		try {
			// Every node is created before reading, so a connection can point to a node that
			// appears later in the file.
			for (int i = 0; i < n; i++) {
				wayNodes [i] = new WayNode (); 
			}
			int count = 0;
			// Exactly n node elements are read. Each one fills the slot given by its id attribute.
			while (count < n) {
				count++;
				reader.ReadToFollowing ("node");
							 	
				reader.MoveToFirstAttribute ();
				int id = int.Parse (reader.Value);
				if (id >= wayNodes.Length) {
					Debug.LogError ("waynode id problem: " + id);
				}
				WayNode wayNode = wayNodes [id];
				wayNode.id = id;

				

				reader.MoveToNextAttribute ();
				wayNode.lat = float.Parse (reader.Value);
				

				reader.MoveToNextAttribute ();
				wayNode.lon = float.Parse (reader.Value);
				   
				    
			    
				reader.MoveToNextAttribute ();
				int m = int.Parse (reader.Value);
				wayNode.neighbours = new WayConnection[m];
				for (int j = 0; j < m; j++) {                         
					WayConnection conn = new WayConnection ();
					
					reader.ReadToFollowing ("conn");
					
					reader.MoveToFirstAttribute ();
					conn.cost = uint.Parse (reader.Value);

					reader.MoveToNextAttribute ();
					// When the attribute after cost is "ow", the cost is tripled and the target
					// index is read from the next attribute. A cost of 10 becomes 30.
					if(reader.Value == "ow"){
 						conn.cost *=3;
						reader.MoveToNextAttribute ();
					}
 					
					int toIdx = int.Parse (reader.Value);
					if (toIdx >= wayNodes.Length) {
						Debug.LogError ("Wrong conn from " + id + "to: " + toIdx);
						// A skipped connection leaves a null entry in neighbours, which
						// getThickestRoad and RoadGraph pass over.
						continue;
					}
					conn.to = wayNodes [toIdx];
					wayNode.neighbours [j] = conn;
					
					
					
				}
				
				wayNodes [wayNode.id] = wayNode;          
			}
		} catch (Exception e) {
			// Any parse error ends node loading for the rest of the section. It is reported, and
			// loading then goes on to the ways.
			report (e);
		}
		
		Debug.LogWarning ("Loading nodes data time : " + (Time.realtimeSinceStartup - this.tdebug));
		this.tdebug = Time.realtimeSinceStartup;               
		///////////////////////////////////////////////////
		// reading ways ///////////////////////////////////
		///////////////////////////////////////////////////
				
		reader.ReadToFollowing ("ways");
		reader.MoveToFirstAttribute (); 
		
		int wayIndex = 0;
		int wayCount = int.Parse (reader.Value);
		
		ways = new Way[wayCount];
		
		Debug.Log ("Loading ways...\n " + wayCount);

		for (; wayIndex < wayCount; wayIndex++) {
			Way way = new Way ();
			ways [wayIndex] = way;
			reader.ReadToFollowing ("way");
					
			reader.MoveToFirstAttribute ();			
			// An optional leading id attribute is skipped, so lanes is always read next.
			if (reader.Name == "id") {
				reader.MoveToNextAttribute ();
			}
			
			try {
				
				try {
					way.lanes = int.Parse (reader.Value);
				} catch (Exception) {
					// A missing or non-numeric lanes value counts as one lane.
					way.lanes = 1;
				}
				
				reader.MoveToNextAttribute ();
				
				way.name = reader.Value;
							
				reader.MoveToNextAttribute ();
				int number = int.Parse (reader.Value);
				way.nodes = new WayNode[number];
				

				for (int j = 0; j < number; j++) {
					int wayNodeId = 0;
					try {
						reader.ReadToFollowing ("nd");
						
						reader.MoveToFirstAttribute ();
						
						wayNodeId = int.Parse (reader.Value);												
						
						way.nodes [j] = wayNodes [wayNodeId];
						

						// belongsTo ends up as the last way that lists the node. lanesHere keeps
						// the largest lane count among all ways through it: a node on a 2-lane and
						// a 4-lane way gets 4.
						wayNodes [wayNodeId].belongsTo = way;
						if (way.lanes > way.nodes [j].lanesHere) {
							way.nodes [j].lanesHere = way.lanes;
						}
						
					} catch (Exception e) {
						// A failed nd leaves that slot of way.nodes null, and reading goes on with
						// the next node.
						report (e);
					}
				}
			} catch (Exception e) {
				report (e);
			}
		}
		
		
		
		Debug.LogWarning ("Loading ways data time : " + (Time.realtimeSinceStartup - this.tdebug));
		this.tdebug = Time.realtimeSinceStartup;
		
		if (Preferences.drawRoads) {
			wayIndex = 0;
			for (; wayIndex < wayCount; wayIndex++) {
				
				Way way = ways [wayIndex];
				   
				// One line renderer is spawned per way, sized by its node count.
				int sizeOfLine = way.nodes.Length;
				
				RoadScript script = GetNewRoadLine (sizeOfLine);
				
				int positionIndex = 0;
				foreach (WayNode node in way.nodes) {
					if (node != null) {
					
						// Converts degrees to map units: lon 0.25° east of xmin with lonFactor 396
						// gives x = 99.
						double lon = node.lon;
						lon -= xmin;
						lon *= lonFactor;
					
						double lat = node.lat;
						lat -= ymin;
						lat *= (latFactor);
					
						script.line.SetPosition (positionIndex, new Vector3 ((float)(lon), (float)(lat), 0));
						positionIndex++;
					}
				}
 
				// Each end of the line gets its width from the widest road meeting the first and last
				// node read. Four lanes give 0.4. A way without any node read keeps the default width.
				WayNode first = Array.Find (way.nodes, wn => wn != null);
				if (first != null)
					script.line.SetWidth (getThickestRoad (first) * 0.1f, getThickestRoad (Array.FindLast (way.nodes, wn => wn != null)) * 0.1f);
			}
		}
		
		Debug.LogWarning ("Drawing ways time : " + (Time.realtimeSinceStartup - this.tdebug));
		this.tdebug = Time.realtimeSinceStartup;
		
		/////////////////////////////////////////////////////////
		// initializing the graph
		///////////////////////////////////////////////////////// 

		
		NavGraph graph = GetComponent<AstarPath> ().data.AddGraph (typeof(RoadGraph));
		(graph as RoadGraph).cityData = this;
		// cityData is set before Scan so the graph can reach the loaded data while scanning.
		AstarPath.active.Scan (graph);
		
		////////////////////////////////
		// POIs reading 
		///////////////////////////////
		reader.ReadToFollowing ("pois");
		reader.MoveToFirstAttribute ();		
		// Attribute order: the group count on pois; the member count, then the name on each group;
		// and id, lat, lon, name, wayidx on each poi.
		int ngroups = int.Parse (reader.Value);
		
		for (int idxGroup = 0; idxGroup < ngroups; idxGroup++) {
			reader.ReadToFollowing ("group");
			reader.MoveToFirstAttribute ();		

			int nmember = int.Parse (reader.Value);

			reader.MoveToNextAttribute ();		

			String groupName = reader.Value;
			
			List<MapPoint> groupMembers = new List<MapPoint> ();

			// Dictionary.Add throws if two groups share a name.
			POIs.Add (groupName, groupMembers);

			for (int inm = 0; inm < nmember; inm++) {
				reader.ReadToFollowing ("poi");
				MapPoint member = new MapPoint ();
				reader.MoveToFirstAttribute ();	
				member.id = int.Parse (reader.Value);

				reader.MoveToNextAttribute ();	
				member.lat = float.Parse (reader.Value);

				reader.MoveToNextAttribute ();
				member.lon = float.Parse (reader.Value);

				reader.MoveToNextAttribute ();
				member.name = reader.Value;  
  
				reader.MoveToNextAttribute ();	
				try {
					member.wayidx = int.Parse (reader.Value);
				} catch (Exception) {
					Debug.LogWarning ("incorrect wayid:" + reader.Value);
					// -1 marks a POI whose way index was not an integer.
					member.wayidx = -1;
				}
 
				groupMembers.Add (member);
			}
		}

		
		Debug.LogWarning ("Loading " + ngroups + " POIs groups time : " + (Time.realtimeSinceStartup - this.tdebug));
		this.tdebug = Time.realtimeSinceStartup;
		reader.Close ();
	}
	
	/// <summary>
	/// Linear scan for the nearest node that belongs to a way, measured in raw degrees. Only nodes
	/// closer than 100000 count.
	/// </summary>
	public string getWayNameFor (double lat, double lon)
	{
		WayNode closest = null;
		double minDist = 100000;
		foreach (WayNode n in wayNodes) {
			double cdist = dist (lat, lon, n);
			if (cdist < minDist && n.belongsTo != null) {
				minDist = cdist;
				closest = n;
			}
		}
		return closest.belongsTo.name;
	}
	
	private double dist (double lat, double lon, WayNode v)
	{
		// Planar distance on degree values, with no correction for latitude.
		return Math.Sqrt (Math.Pow (lat - v.lat, 2) + Math.Pow (lon - v.lon, 2));
	}
	
	/// <summary>
	/// Loads the small background onto this object's SpriteRenderer and the large one onto bigBcg.
	/// Both sprites are pivoted at their lower-left corner, so they line up with map coordinates
	/// starting at (0,0). A null texture leaves that renderer unchanged.
	/// </summary>
	private IEnumerator loadTextures ()
	{
		Texture2D tex = TextureLoader.LoadJPG (Application.persistentDataPath + "/Maps/" + Preferences.cityID + "BCG.png");
		Debug.LogWarning ("Loading city texture time : " + (Time.realtimeSinceStartup - this.tdebug));
		yield return null;
		this.tdebug = Time.realtimeSinceStartup;
		if (tex != null) {
			Rect r = new Rect (0, 0, tex.width, tex.height);
			
			// Normalises the background to 5000 px of width: a 2500 px texture gives 2.
			txScale = 5000f / tex.width;


   			
			
			Sprite s = Sprite.Create (tex, r, new Vector2 (0, 0));
			Debug.LogWarning ("Loading sprite time : " + (Time.realtimeSinceStartup - this.tdebug));
			yield return null;
			GetComponent<SpriteRenderer> ().sprite = s;
		}
		
		tex = TextureLoader.LoadJPG (Application.persistentDataPath + "/Maps/" + Preferences.cityID + "BCGbig.png");
		yield return null;
		if (tex != null) { 
			Rect r = new Rect (0, 0, tex.width, tex.height);
			Sprite s = Sprite.Create (tex, r, new Vector2 (0, 0));
			bigBcg.sprite = s;
		}
		yield return null;
	}
	
	internal void report (Exception e)
	{
		Debug.LogError ("Error while loading map:" + e + "\n" + e.StackTrace);
		// The popup's action is quit, which returns to the menu.
		Singleton<PopUpManager>.instance.displayPopUp (LocalizationEditor.LEManager.Get ("popup.message.error_map"), quit, true);
		GoogleAnalyticsV3.getInstance ().LogEvent ("MAPERROR", Preferences.cityID, e + "\n" + e.StackTrace, 0);
	}

	internal bool isInBorders (double lat, double lon)
	{
		// Strict comparisons: a point exactly on the border counts as outside.
		return lon > xmin && lon < xmax && lat < ymax && lat > ymin;
	}
	
	/// <summary>
	/// Returns the most lanes at this node or at any node it connects to. It is used to set road
	/// end widths at 0.1 per lane.
	/// </summary>
	private int getThickestRoad (WayNode wn)
	{
		int maxLanes = wn.lanesHere;
		
		// Null entries (connections skipped while loading) are passed over.
		foreach (WayConnection conn in wn.neighbours)
			if (conn != null && conn.to.lanesHere > maxLanes) {
				maxLanes = conn.to.lanesHere;
			}
		return maxLanes;
	}
	 
	public RoadScript GetNewRoadLine (int size)
	{		
		return GetNewLine (size, "RoadLine"); 
	}

	public RoadScript GetNewPathLine (int size)
	{
		return GetNewLine (size, "PathLine"); 
	}
	
	/// <summary>
	/// Unlike GetNewLine, this uses a VectorObject2D line and parents it under PathsNode.
	/// </summary>
	public RoadScript GetNewNewPathLine (int size)
	{
		GameObject lineObject = Singleton<PrefabsDatabase>.instance.Spawn ("PathLineNew");

		PathLineNew pathLine = lineObject.GetComponent<PathLineNew> ();

		pathLine.newline = lineObject.GetComponent< VectorObject2D> ();
		lineObject.transform.SetParent (map.PathsNode);
		pathLine.setRoadSize (size);
 		return pathLine;
	}

	public RoadScript GetNewLine (int size, String prefabName)
	{
		GameObject go = Singleton<PrefabsDatabase>.instance.Spawn (prefabName);
		RoadScript script = go.GetComponent<RoadScript> ();

		go.transform.parent = map.OtherNode;
		// The LineRenderer is assigned before setRoadSize, so sizing has a line to act on.
		script.line = script.GetComponent<LineRenderer> (); 

		script.setRoadSize (size);

		return script;

	}


	 
}
