/*
 * Holds the single shared copy of the player's progress and moves it between memory and
 * PlayerPrefs. Awake fills the 120×120 building and obstacle grids with -1 and zero lifetimes,
 * snapshots that empty state, then loads either the regular save or, when the prestidge_load flag
 * is 1, a partial reset load. NewSave copies the live fields into newData and serializes it under
 * NEW_SAVE_KEY. NewLoad reads it back and rebuilds the grids from the stored building list. Cloud
 * sync goes through PrepareBuildingsForCloud and LoadBuildingsFromCloud, which convert between
 * Building components and plain BuildingSerializable records.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PrefsSerializer;

public class GameData : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it stays null until this component has awoken; the cloud methods below also
	/// reach the building list through it.
	/// </summary>
	public static GameData data = null; //locally accessible data instance (singleton)

	//actual data
	public int offersInt = 0;
	/// <summary>
	/// Building type per cell, indexed by the stored x+60 and y+60; -1 marks an empty cell once
	/// Awake has run.
	/// </summary>
	public int[,] buildingPos = new int[120,120];
	public double[,] buildingLifeTime = new double[120,120];
	public int[] unlockedTechs = new int[42];
	public int[] unlockedAreas=new int[9];
	public int[,] obstaclesPositions = new int[120, 120];
	public bool bannerShow=true;
	public List<Building> buildingsScripts;

	/// <summary>
	/// Snapshots of the freshly cleared grids (all -1 and 0), taken in Awake before any load;
	/// ResetBuildingPos clones them back.
	/// </summary>
	double[,] resBuildingLifeTime;
	int[,] resBuildingPos;

	public const string NEW_SAVE_KEY = "newData";
	public NewPlayerData newData;

	public static bool dataLoaded;

	void Awake () {
		//set up singleton instance
		data = this;

		for (int i = 0; i < 120; i++){
			for (int j = 0; j < 120; j++){
				buildingPos[i,j] = -1;
				buildingLifeTime[i,j] = 0;
				obstaclesPositions[i, j] = -1;
			}
		}
				
		// Must run after the clearing loop and before loading, otherwise the snapshot would hold
		// loaded buildings instead of an empty map.
		resBuildingPos = (int[,])buildingPos.Clone();
		resBuildingLifeTime = (double[,])buildingLifeTime.Clone();
		
		// A stored flag of 1 takes the reset path, which restores only banner, obstacles and
		// areas; any other value, or no key, does a full load.
		if (PlayerPrefs.GetInt("prestidge_load", 0) == 1){//wczytajemy stan z resetu
			ResetLoad();
		}else{
			NewLoad ();
		}
	}

	public void ResetBuildingPos(){
		// Clones rather than assigns, so later writes into the live grids never alter the snapshot
		// and a second reset still starts empty.
		buildingPos = (int[,])resBuildingPos.Clone();
		buildingLifeTime = (double[,])resBuildingLifeTime.Clone();
	}

	public void NewSave(){
		//fill in player data struct from local data
		newData.unlockedTechs = unlockedTechs;
		newData.unlockedAreas = unlockedAreas;
		newData.bannerShow = bannerShow;
		newData.offersInt = offersInt;
		newData.obstaclesPositions = obstaclesPositions;

		PrefsSerializer.Serializer.SavetoPlayerPrefs<NewPlayerData>(NEW_SAVE_KEY, newData);
	}

	public void NewLoad(){
		if (PlayerPrefs.HasKey(NEW_SAVE_KEY)){
			//load player data struct and fill in local data with it
			newData = PrefsSerializer.Serializer.LoadfromPlayerPrefs<NewPlayerData>(NEW_SAVE_KEY);

			// Rebuilds the grids before the other fields are copied; a stored x or y outside
			// -60..59 would index past the 120-wide arrays.
			PopulateBuildings(newData);

			unlockedTechs = newData.unlockedTechs;
			unlockedAreas = newData.unlockedAreas;
			bannerShow = newData.bannerShow;
			offersInt = newData.offersInt;

			// Saves without obstacle data keep the -1-filled grid set up in Awake.
			if (newData.obstaclesPositions != null) {
				obstaclesPositions = newData.obstaclesPositions;
			}

			
		}

		// Set even when no save exists, in which case every field keeps the value it had after
		// Awake.
		dataLoaded = true;

		//jeśli wczytana wersja poszerza tablicę to chcemy żeby nie zostało -1 zamiast 0

		if (unlockedTechs.Length == 27 || unlockedTechs.Length == 31) {
			int[] buffTechs = unlockedTechs;
			unlockedTechs = new int[32];
			for (int i = 0; i < 32; i++) {
				if (buffTechs.Length > i) {
					unlockedTechs[i] = buffTechs[i];
				}else{
					unlockedTechs[i] = 0;
				}
			}
		}
		
		if (unlockedTechs.Length == 32) {
			int[] buffTechs = unlockedTechs;
			unlockedTechs = new int[42];
			for (int i = 0; i < 42; i++) {
				if (buffTechs.Length > i) {
					unlockedTechs[i] = buffTechs[i];
				}else{
					unlockedTechs[i] = 0;
				}
			}
		}
	}

	public void ResetLoad(){
		if (PlayerPrefs.HasKey(NEW_SAVE_KEY)){
			//load player data struct and fill in local data with it
			NewPlayerData oldData = PrefsSerializer.Serializer.LoadfromPlayerPrefs<NewPlayerData>(NEW_SAVE_KEY);
	
			bannerShow = oldData.bannerShow;
			newData.bannerShow = oldData.bannerShow;
	
			newData.obstaclesPositions = oldData.obstaclesPositions;
	
			// Areas come from the purchase manager rather than the old save, except index 8, which
			// falls back to the old save's value when the purchased entry is 0 or less.
			newData.unlockedAreas = FindObjectOfType<MyIAPManager>().purchasedMaps;
			
			if(newData.unlockedAreas[8] <= 0){
				newData.unlockedAreas[8] = oldData.unlockedAreas[8];
			}
	
			unlockedAreas = newData.unlockedAreas;
		}
		dataLoaded = true;

		//jeśli wczytana wersja poszerza tablicę to chcemy żeby nie zostało -1 zamiast 0
		if (unlockedTechs.Length == 27 || unlockedTechs.Length == 31) {
			int[] buffTechs = unlockedTechs;
			unlockedTechs = new int[32];
			for (int i = 0; i < 32; i++) {
				if (buffTechs.Length > i) {
					unlockedTechs[i] = buffTechs[i];
				}else{
					unlockedTechs[i] = 0;
				}
			}
		}

		if (unlockedTechs.Length == 32) {
			int[] buffTechs = unlockedTechs;
			unlockedTechs = new int[42];
			for (int i = 0; i < 42; i++) {
				if (buffTechs.Length > i) {
					unlockedTechs[i] = buffTechs[i];
				}else{
					unlockedTechs[i] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Starts from the empty snapshot so buildings from an earlier load don't linger, then writes
	/// the type and lifetime of each stored record into its cell.
	/// </summary>
	void PopulateBuildings(NewPlayerData nData){
		ResetBuildingPos();

		for (int i = 0; i < nData.buildingsSerializable.Count; i++){
			buildingPos[nData.buildingsSerializable[i].x+60,nData.buildingsSerializable[i].y+60] = nData.buildingsSerializable[i].buildingType;
			buildingLifeTime[nData.buildingsSerializable[i].x+60,nData.buildingsSerializable[i].y+60] = nData.buildingsSerializable[i].lifetime;
		}
	}

	public void LoadBuildingsFromCloud(List<BuildingSerializable> buildings_serializable){

		ResetBuildingPos();
		// The list is cleared first; each record then gets a new Building component added to this
		// GameObject and configured through SetUp.
		data.buildingsScripts.Clear();

		Debug.Log ("Odczytujemy budynki z buildingserializable do buildingscript. Count: " + buildings_serializable.Count);

		foreach(BuildingSerializable bd in buildings_serializable){
			Building new_script = gameObject.AddComponent<Building>();
			new_script.SetUp (bd.lifetime, bd.buildingType, bd.x, bd.y);
			data.buildingsScripts.Add (new_script);
		}
	}

	/// <summary>
	/// Inverse of LoadBuildingsFromCloud: copies lifetime, type and coordinates from every Building
	/// in buildingsScripts into fresh records.
	/// </summary>
	public List<BuildingSerializable> PrepareBuildingsForCloud(){
		List<BuildingSerializable> to_return = new List<BuildingSerializable>();

		Debug.Log ("Zapisujemy budynki z buildingscript do buildingserializable. Count: " + data.buildingsScripts.Count);

		foreach(Building bd in data.buildingsScripts){
			to_return.Add( new BuildingSerializable{lifetime = bd.lifetime, buildingType = bd.buildingType, x = bd.x,	y = bd.y}			);
		}
		return to_return;
	}
}

/// <summary>
/// Player data struct to serialize and save to disk or cloud.
/// </summary>
[Serializable]
class PlayerData {
	public int offersInt = 0;
	public int[,] buildingPos = new int[120,120];
	public double[,] buildingLifeTime = new double[120,120];
	public int[] unlockedTechs = new int[42];
	public int[] unlockedAreas=new int[9];
	public int[,] obstaclesPositions = new int[120, 120];
	public bool bannerShow = true;
}

/// <summary>
/// Record that NewSave serializes under NEW_SAVE_KEY; buildings are kept as a list of coordinate
/// records rather than the full grids that PlayerData carries.
/// </summary>
[Serializable]
public class NewPlayerData {
	public int offersInt = 0;
	public List<BuildingSerializable> buildingsSerializable = new List<BuildingSerializable>();
	public int[] unlockedTechs = new int[42];
	public int[] unlockedAreas=new int[9];
	public int[,] obstaclesPositions = new int[120, 120];
	public bool bannerShow = true;
}

[Serializable]
public class BuildingSerializable {
	public int buildingType;
	public double lifetime;
	/// <summary>
	/// Coordinates are stored unshifted; PopulateBuildings adds 60 to each to index the grids.
	/// </summary>
	public int x;
	public int y;
}
