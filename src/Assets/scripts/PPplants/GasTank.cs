/*
 * Building subclass whose only coroutine waits one second and ends.
 */
using UnityEngine;
using System.Collections;

public class GasTank : Building {
	
	
	IEnumerator AddResources(){

		yield return new WaitForSeconds(1);
	}
}
