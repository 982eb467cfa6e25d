/*
 * Gathers every protest, support and event pin, sorts them by vertical position and reorders their
 * siblings so lower pins are drawn over higher ones; Protests.DropPin calls Order after placing a
 * pin.
 */
using UnityEngine;
using System;

public class OrderPins : MonoBehaviour {

	public static OrderPins instance;

	public GameObject[] markers;
	public float[] markerPosition;
	public int minIndex;

	void Awake () {
		instance = this;
	}

	public void Order () {
		GameObject[] protestMarkers = GameObject.FindGameObjectsWithTag("ProtestPin");
		GameObject[] supportMarkers = GameObject.FindGameObjectsWithTag("Pin");
		GameObject[] eventMarkers = GameObject.FindGameObjectsWithTag("Event");
		
		markers = new GameObject[protestMarkers.Length + supportMarkers.Length + eventMarkers.Length];

		protestMarkers.CopyTo(markers, 0);
		supportMarkers.CopyTo(markers, protestMarkers.Length);
		eventMarkers.CopyTo(markers, protestMarkers.Length + supportMarkers.Length);

		markerPosition = new float[markers.Length];
		minIndex = 999;

		for (int i = 0; i < markerPosition.Length; i++) {
			markerPosition[i] = markers[i].transform.position.y;
			if (markers[i].transform.GetSiblingIndex() <= minIndex) {
				minIndex = markers[i].transform.GetSiblingIndex();
			}
		}

		// Sorts markers in step with their y keys, ascending; y values 50, -20, 10 become -20, 10,
		// 50, so the loop below moves 50 to the end first and -20 last, leaving -20 on top.
		Array.Sort(markerPosition, markers);

		for (int i = markers.Length - 1; i > -1; i--) {
			markers[i].transform.SetAsLastSibling();
			markers[i].name = i.ToString();
		}
	}
}
