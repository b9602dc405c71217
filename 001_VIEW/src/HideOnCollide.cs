/*
 * Hides the HideSkinnedMeshes of colliders inside this trigger and shows them again on exit or
 * when they go stale. Enter hides a collider and adds it with count 0, and Stay resets the count.
 * FixedUpdate raises counts below threshold and removes those at or above it. A collider with no
 * Stay call between two FixedUpdates is therefore dropped.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideOnCollide : MonoBehaviour
{
	Dictionary<Collider, int> currentObjects = new Dictionary<Collider, int>();

	public static readonly int threshold = 1;
	
	
	void FixedUpdate() {
		// Keys are collected first because the dictionary cannot change while it is being
		// enumerated.
		List<Collider> removeCandidates = new List<Collider>();
		List<Collider> notRemove = new List<Collider>();
		
		foreach (KeyValuePair<Collider, int> keyPair in currentObjects) {
			if (keyPair.Value >= threshold) {
				removeCandidates.Add(keyPair.Key);
			} else {
				notRemove.Add(keyPair.Key);
			}
		}
		
		foreach (Collider collider in notRemove) {
			currentObjects[collider]++;
		}
		foreach (Collider collider in removeCandidates) {
			RemoveCollider(collider);
		}
	}
	

	void OnTriggerEnter(Collider other)
	{
		var mesh = other.gameObject.GetComponent<HideSkinnedMeshes>();
		if(mesh != null) {
			mesh.Hide(this);
		}

        if (!currentObjects.ContainsKey(other))
        {
            currentObjects.Add(other, 0);
        }
	}
	
	void OnTriggerStay(Collider other)
	{
        if (currentObjects.ContainsKey(other)) {
		    currentObjects[other] = 0;
        }
	}

	void OnTriggerExit(Collider other)
	{
		RemoveCollider(other);
	}
	
	void RemoveCollider(Collider other) {
		// A destroyed collider compares equal to null, so it is removed without calling Show.
		var mesh = other != null ? other.gameObject.GetComponent<HideSkinnedMeshes>() : null;
		if(mesh != null) {
			mesh.Show(this);
		}

        if (currentObjects.ContainsKey(other))
        {
            currentObjects.Remove(other);
		}
	}

}
