/*
 * Holds one line between two star images: the line's object, its two end images, and an integer
 * value that is set after construction through SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class Connection {
	public GameObject LineImage;
	public Image ConnectionStart, ConnectionEnd;
	public int ConnectionValue;

	public Connection (GameObject line, Image start, Image end) {
		LineImage = line;
		ConnectionStart = start;
		ConnectionEnd = end;
	}

	public void SetValue (int value) {
		ConnectionValue = value;
	}
}
