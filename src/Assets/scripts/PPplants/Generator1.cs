/*
 * Generator that turns heat received from plants into power and explodes when overfilled, with
 * generatorSize selecting which stats apply. Plants call AddHeat, which adds to capacity and
 * remembers each distinct sender. A coroutine started in Start converts up to that size's
 * heatConversion per second into power through StatsManager.AddPower. After each conversion
 * UpdateLifeBar scales the heat bar by capacity over heatCapacitance and calls Explode when
 * capacity exceeds it. Heat that arrives faster than it is converted therefore builds up until the
 * generator is destroyed.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class Generator1 : Building {

	public string generatorSize;
	/// <summary>
	/// Heat waiting to be converted; grows in AddHeat and shrinks in ConvertHeatToPower.
	/// </summary>
	double capacity;
	public GameObject heatBar;
	public GameObject explosion;

	float capacitybarTimer;
	Vector2 barPosition;
	Vector2 barScale;

	/// <summary>
	/// Distinct objects that have sent heat; it is created in Start, so it is null for any AddHeat
	/// call before that.
	/// </summary>
	List<GameObject> actualHeatProducers;

	void Start(){
		actualHeatProducers = new List<GameObject>();
		StartCoroutine(ConvertHeatToPower());
		TouchEvents.OnTouch += OnTouch;
	}

	void OnDestroy(){
		TouchEvents.OnTouch -= OnTouch;
	}

	public void AddHeat(double heat, GameObject heatProducer){
		capacity += heat;

		// A call before Start only reports a debug event to GameAnalytics; the heat itself has
		// already been added above.
		if (actualHeatProducers == null) {
			GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Debug, "Generator actualHeatProducers == null");			
		} else {
			if (!actualHeatProducers.Contains(heatProducer)) {
				actualHeatProducers.Add(heatProducer);
			}
		}
	}

	void OnTouch(Touch touch, Collider2D hit, bool touchMoved, bool canTouch){
		if (touch.phase == TouchPhase.Ended && canTouch){
			if (hit && hit == gameObject.GetComponent<Collider2D>()){
				if (!touchMoved){
					if (!Reactor.GUI.Instance.buildMode && !Reactor.GUI.Instance.deleteMode){
					// Drops producers destroyed since they last sent heat, so the count shown
					// covers only those still present.
					actualHeatProducers.RemoveAll(producer => producer == null);
					switch (generatorSize)
					{
					case "SmallGenerator":
						InfoWindow.Instance.ShowGenWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_SMALL_GENERATOR"),StatsManager.Instance.smallGenerator.heatConversion, actualHeatProducers.Count, transform.position);
						break;
					case "MediumGenerator":
						InfoWindow.Instance.ShowGenWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_MEDIUM_GENERATOR"), StatsManager.Instance.mediumGenerator.heatConversion, actualHeatProducers.Count, transform.position);
						break;
					case "BigGenerator":
						InfoWindow.Instance.ShowGenWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_BIG_GENERATOR"), StatsManager.Instance.bigGenerator.heatConversion, actualHeatProducers.Count, transform.position);
						break;
					case "TheBiggestGenerator":
						InfoWindow.Instance.ShowGenWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_THEBIGGEST_GENERATOR"), StatsManager.Instance.theBiggestGenerator.heatConversion, actualHeatProducers.Count, transform.position);
						break;
					case "UltraGenerator":
						InfoWindow.Instance.ShowGenWindow(StatsManager.languageManager.GetTextValue("STRING_PLANTS_ULTRA_GENERATOR"), StatsManager.Instance.ultraGenerator.heatConversion, actualHeatProducers.Count, transform.position);
						break;	
					default:
						break;
					}
					}
			}
		}	
	}	
}
	
	IEnumerator ConvertHeatToPower(){
		while (true){
				if (capacity > 0){
					switch (generatorSize)
					{
					case "SmallGenerator":
							// Converts at most heatConversion per second; e.g. with a conversion
							// of 5, capacity 12 yields 5 and leaves 7, while capacity 3 yields 3
							// and leaves 0.
							if (capacity > StatsManager.Instance.smallGenerator.heatConversion){
								StatsManager.Instance.AddPower(StatsManager.Instance.smallGenerator.heatConversion);
								capacity -= StatsManager.Instance.smallGenerator.heatConversion;
							}
							else{
								StatsManager.Instance.AddPower(capacity);
								capacity -= capacity;
							}
							break;
						case "MediumGenerator":
							if (capacity > StatsManager.Instance.mediumGenerator.heatConversion){
								StatsManager.Instance.AddPower(StatsManager.Instance.mediumGenerator.heatConversion);
								capacity -= StatsManager.Instance.mediumGenerator.heatConversion;
							}
							else{
								StatsManager.Instance.AddPower(capacity);
								capacity -= capacity;
							}
							break;
						case "BigGenerator":
							if (capacity > StatsManager.Instance.bigGenerator.heatConversion){
								StatsManager.Instance.AddPower(StatsManager.Instance.bigGenerator.heatConversion);
								capacity -= StatsManager.Instance.bigGenerator.heatConversion;
							}
							else{
								StatsManager.Instance.AddPower(capacity);
								capacity -= capacity;
							}
							break;
						case "TheBiggestGenerator":
							if (capacity > StatsManager.Instance.theBiggestGenerator.heatConversion){
								StatsManager.Instance.AddPower(StatsManager.Instance.theBiggestGenerator.heatConversion);
								capacity -= StatsManager.Instance.theBiggestGenerator.heatConversion;
							}
							else{
								StatsManager.Instance.AddPower(capacity);
								capacity -= capacity;
							}
							break;
						case "UltraGenerator":
							if (capacity > StatsManager.Instance.ultraGenerator.heatConversion){
								StatsManager.Instance.AddPower(StatsManager.Instance.ultraGenerator.heatConversion);
								capacity -= StatsManager.Instance.ultraGenerator.heatConversion;
							}else{
								StatsManager.Instance.AddPower(capacity);
								capacity -= capacity;
							}
							break;
						default:
							break;
						}
					}
					// Runs every second even with no heat, and after conversion, so the overflow
					// check sees only the heat left over.
					UpdateLifeBar();
				yield return new WaitForSeconds(1);
		}
	}

	void UpdateLifeBar(){
		switch (generatorSize){
		case "SmallGenerator":
			// Ratio of stored to maximum heat, used below as the bar's fill; an unknown
			// generatorSize leaves the previous ratio and never explodes.
			capacitybarTimer = (float)capacity / (float)StatsManager.Instance.smallGenerator.heatCapacitance;
			if (capacity > StatsManager.Instance.smallGenerator.heatCapacitance){
				Explode ();
			}
			break;
		case "MediumGenerator":
			capacitybarTimer = (float)capacity / (float)StatsManager.Instance.mediumGenerator.heatCapacitance;
			if (capacity > StatsManager.Instance.mediumGenerator.heatCapacitance){
				Explode ();
			}
			break;
		case "BigGenerator":
			capacitybarTimer = (float)capacity / (float)StatsManager.Instance.bigGenerator.heatCapacitance;
			if (capacity > StatsManager.Instance.bigGenerator.heatCapacitance){
				Explode ();
			}
			break;
		case "TheBiggestGenerator":
			capacitybarTimer = (float)capacity / (float)StatsManager.Instance.theBiggestGenerator.heatCapacitance;
			if (capacity > StatsManager.Instance.theBiggestGenerator.heatCapacitance){
				Explode ();
			}
			break;
		case "UltraGenerator":
			capacitybarTimer = (float)capacity / (float)StatsManager.Instance.ultraGenerator.heatCapacitance;
			if (capacity > StatsManager.Instance.ultraGenerator.heatCapacitance){
				Explode ();
			}
			break;
		}
		// Lerp clamps the fill to 0..1: 0 puts the bar at x -12.5 with zero width, 1 at x 0 with
		// full width, and 0.5 at x -6.25 with width 0.5.
		barPosition = Vector2.Lerp(new Vector2(-12.5f,-12.8f), new Vector2(0,-12.8f), capacitybarTimer);
		barScale = Vector2.Lerp(new Vector2(0,1), new Vector2(1,1), capacitybarTimer);
		heatBar.transform.localPosition = barPosition;
		heatBar.transform.localScale = barScale;
	}
	void Explode(){
		// Removes this object's Building entry from the saved list so PrepareBuildingsForCloud no
		// longer includes it, then spawns the explosion and destroys the object, whose OnDestroy
		// unsubscribes from touches.
		if (GetComponent<Building>() != null) {
			GameData.data.buildingsScripts.Remove(GetComponent<Building>());
		}
		Instantiate(explosion, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
}
