/*
 * Records one star's image, whether it can be dragged, its connections and three counts; the
 * constructor copies avaliable into both avaliable and Capacity, and capacity goes into
 * maxCapacity.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class Star {
	public Image StarImage;
	public int avaliable, Capacity, maxCapacity;
	public bool isDraggable;
	public List<Connection> connections;

	public Star (Image starImage, int avaliable, int capacity, bool isDraggable) {
		StarImage = starImage;
		this.avaliable = avaliable;
		Capacity = avaliable;
		maxCapacity = capacity;
		this.isDraggable = isDraggable;
		connections = new List<Connection> ();
	}
}
