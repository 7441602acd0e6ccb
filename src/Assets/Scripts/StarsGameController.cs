using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using GoogleMobileAds.Api;


public class StarsGameController : MonoBehaviour {
	public Camera camera;
	public GameObject levelCompletePanel,Fader;
	public Canvas canvas;
	public bool ConnectAll,DontCross;
	public UnityEngine.GameObject Prefab,Parent;
	GameObject line;
	List<GameObject> lines;
	List<GameObject> hintLines;
	List<GameObject> removeLines;
	public static string collisions = string.Empty;
	public Image[] starsImages,starsFrames;
	Star[] Stars;
	List<Connection> Connections;
	Image DragFrom;
	int DragIndex;
	public float LineHeight,lineDestroySpeed;
	bool Dragging,StarIsAnimating, FirstCreation = true, ShowHintAvaliable = true;
	int AnimatingIndex;
	public Sprite Filled, Empty, Avaliable, Unavaliable, UnDraggable, LevelStarEmpty, LevelStarFilled;
	public static bool NextAvaliable;
	public string NextLevelName;
	bool IsRealistic;
	public List<string> Pairs;
	List<float> hintLengths, realLengths;
	Color32 color;
	bool LevelCompleted,Hint;
	InterstitialAd interstitialAd;
	public static bool lvlCompleteAnimationStart;
	// Use this for initialization
	void Start () {
        lvlCompleteAnimationStart = false;
        RequestInterstitialAd();
		if(PlayerPrefs.GetInt ("Type", 1) == 1){
			IsRealistic = false;
		}
		else if(PlayerPrefs.GetInt ("Type", 1) == 2){
			IsRealistic = true;
		}
		lines = new List<GameObject> ();
		hintLines = new List<GameObject> ();
		removeLines = new List<GameObject> ();
		Connections = new List<Connection>();



		Stars = new Star[starsImages.Length];


		if(!IsRealistic){
			color = starsFrames[0].GetComponent<Image>().color;
		}

		for (int i = 0; i < starsImages.Length; i++) {  

			int capacity = 0, avaliable = 0;
			bool isDraggable = true;
			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image> ().sprite.name == Filled.name) {
					avaliable++;
					capacity++;
				}
				if (child.GetComponent<Image> ().sprite.name == Empty.name) {
					capacity++;
				}
				if (child.GetComponent<Image> ().sprite.name == UnDraggable.name) {
					isDraggable = false;
				}
			}
			Stars [i] = new Star (starsFrames[i], avaliable, capacity,isDraggable);
		}
		DragIndex = -1;
	}
	// Update is called once per frame
	void Update () {
		if (!LevelCompleted) { 
			WorkWithAnimation ();
			WorkWithDragging ();
			if (!Dragging) {
				CheckWin ();

			}
			RemoveLines ();
		}
		if (Hint) {
			DrawHintLines ();
			HideLines (); 
		} else {
			DestroyHintLines ();
			if (realLengths != null)
				ShowLines (); 
		}
		PostCheckCollisions ();

	}
	void CheckWin(){
		bool win = false;
		if (IsRealistic) {
			win = CheckConnections () && CheckFilled ();
		} else {
			win = CheckFilled ();
		}
		if (win) {
			if (IsRealistic) { 
				if (!PlayerPrefs.GetString ("Completedr").Contains (PlayerPrefs.GetString ("CurrentLevel"))) {
					PlayerPrefs.SetInt ("RealCount", PlayerPrefs.GetInt ("RealCount") + 1);
					PlayerPrefs.SetString ("Completedr", PlayerPrefs.GetString ("Completedr") + PlayerPrefs.GetString ("CurrentLevel"));
				}
				if(!PlayerPrefs.GetString("Avaliabler").Contains(NextLevelName) && !NextLevelName.Equals("no")){
					PlayerPrefs.SetString("Avaliabler", PlayerPrefs.GetString("Avaliabler")+NextLevelName);
				}

			} else { 
				if (!PlayerPrefs.GetString ("Completed").Contains (PlayerPrefs.GetString ("CurrentLevel"))) {
					PlayerPrefs.SetInt ("SimpleCount", PlayerPrefs.GetInt ("SimpleCount") + 1);
					PlayerPrefs.SetString ("Completed", PlayerPrefs.GetString ("Completed") + PlayerPrefs.GetString ("CurrentLevel"));
				}
				if(!PlayerPrefs.GetString("Avaliable").Contains(NextLevelName) && !NextLevelName.Equals("no")){
					PlayerPrefs.SetString("Avaliable", PlayerPrefs.GetString("Avaliable")+NextLevelName);
				}
			}
			LevelCompleted = true;
			LaunchLevelCompleteMenu ();
		}

	}
	void UpdateAvaliable(){
		for (int i = 0; i < starsFrames.Length; i++) {  
			int Availables = Stars[i].avaliable;
			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image> ().sprite.name == Avaliable.name || child.GetComponent<Image> ().sprite.name == Unavaliable.name) {
					child.GetComponent<Image> ().sprite = Unavaliable;
				}
			}
			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image> ().sprite.name == Unavaliable.name) {
					if (Availables > 0) {
						child.GetComponent<Image> ().sprite = Avaliable;
					}
					Availables--;
				}
			}
		}

	}
	void UpdateCapacity(){

		for (int i = 0; i < starsFrames.Length; i++) {  
			int Capacity = Stars[i].Capacity;
			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image> ().sprite.name == Filled.name || child.GetComponent<Image> ().sprite.name == Empty.name) {
					child.GetComponent<Image> ().sprite = Empty;
				}
			}

			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image> ().sprite.name == Empty.name) {
					if (Capacity > 0) {
						child.GetComponent<Image> ().sprite = Filled;
					}
					Capacity--;
				}
			}
		}

	}
		
	void RemoveConnection(GameObject Line,int Firstindex){
		List<Connection> RemoveList = new List<Connection>();

		Connection OneRemove = null;
		for (int i = 0; i < Stars.Length; i++) {
			for (int j = 0; j < Stars[i].connections.Count; j++) {
				if (Stars[i].connections[j].LineImage == Line) {
					OneRemove = Stars[i].connections[j];
					if(!RemoveList.Contains(Connections[j])){
						RemoveList.Add(OneRemove);
					}

				}
			}
		}
		if (OneRemove != null) {
			int ConnectionCounter = 0, ConnectionCounterInside = 0;
			List<Connection> ToRemove = new List<Connection>();
			bool Done = false;
			while (!Done) {
				if (ConnectionCounter == 0) {
					for (int i = 0; i < Connections.Count; i++) {
						if (OneRemove.ConnectionEnd == Connections [i].ConnectionStart  && !RemoveList.Contains(Connections[i])) {
							ToRemove.Add (Connections [i]);
							RemoveList.Add (Connections [i]);
							ConnectionCounterInside++;
						}
					}
				} else {
					List<Connection> AddList = new List<Connection>();
					for (int i = 0; i < ToRemove.Count; i++) {
						for (int j = 0; j < Connections.Count; j++) {
							if (ToRemove[i].ConnectionEnd == Connections [j].ConnectionStart && !RemoveList.Contains(Connections[j])) {
								AddList.Add(Connections[j]);
								ConnectionCounterInside++;

							}
						}
					}
					ToRemove = new List<Connection>();
					for (int i = 0; i < AddList.Count; i++) {
						ToRemove.Add (AddList [i]);
						RemoveList.Add (AddList [i]);
					}
				}
				if (ConnectionCounterInside == 0) {
					Done = true;
				}

				ConnectionCounterInside = 0;


				ConnectionCounter++;
			}


			for (int i = 0; i < RemoveList.Count; i++) {
				for (int j = 0; j < lines.Count; j++) {
					if (RemoveList [i].LineImage == lines [j]) {
						removeLines.Add (lines [j]);
						lines.RemoveAt (j);
						if (realLengths != null) realLengths.RemoveAt (j);
					}
				}
			}
		}
		for (int i = 0; i < RemoveList.Count; i++) {
			for (int j = 0; j < Stars.Length; j++) {
				if (Stars [j].connections.Contains (RemoveList [i])) {
					if (Stars [j].StarImage == RemoveList [i].ConnectionStart) {
						Stars [j].avaliable += RemoveList [i].ConnectionValue;
						Stars [j].connections.Remove (RemoveList [i]);
					} else if (Stars [j].StarImage == RemoveList [i].ConnectionEnd) {
						Stars [j].avaliable -= RemoveList [i].ConnectionValue;
						Stars [j].Capacity -= RemoveList [i].ConnectionValue;
						Stars [j].connections.Remove (RemoveList [i]);
					}
				}
			}
		}
		for (int i = 0; i < RemoveList.Count; i++) {
			Connections.Remove (RemoveList [i]);
		}






		UpdateAvaliable ();
		UpdateCapacity ();
	}


		
	void UpdateConnections(Star start,Image end){
		Connection NeedVal = null;
		Star EndStar = null;
		for (int i = 0; i < Connections.Count; i++) {
			if (Connections [i].ConnectionStart == end) {
				NeedVal = Connections [i];
				for (int j = 0; j < Stars.Length; j++) {
					if (Stars [j].StarImage == Connections [i].ConnectionEnd) {
						EndStar = Stars [j];
						if (Stars [j].Capacity < Stars [j].maxCapacity) {
							if (start.avaliable >= Stars [j].maxCapacity - Stars [j].Capacity) {
								Connections [i].SetValue (Connections [i].ConnectionValue + Stars [j].maxCapacity - Stars [j].Capacity);
								for (int t = 0; t < Stars.Length; t++) {
									if (Connections [i].ConnectionStart == Stars [t].StarImage) {
										for (int f = 0; f < Stars [t].connections.Count; f++) {
											if (Stars [t].connections [f].ConnectionStart == Connections [i].ConnectionStart && Stars [t].connections [f].ConnectionEnd == Connections [i].ConnectionEnd) {
												Stars[t].avaliable -= Stars [j].maxCapacity - Stars [j].Capacity;
											}
										}
									}
								}
								Stars [j].avaliable += Stars [j].maxCapacity - Stars [j].Capacity;
								Stars [j].Capacity = Stars [j].maxCapacity;
							} else {
								for (int t = 0; t < Stars.Length; t++) {
									if (Connections [i].ConnectionStart == Stars [t].StarImage && Connections [i].ConnectionEnd == Stars [j].StarImage) {
										for (int f = 0; f < Stars [t].connections.Count; f++) {
											if (Stars [t].connections [f].ConnectionStart == Connections [i].ConnectionStart && Stars [t].connections [f].ConnectionEnd == Connections [i].ConnectionEnd) {
												Connections [i].SetValue (Connections [i].ConnectionValue + Stars [t].avaliable);
												Stars [j].Capacity += Stars [t].avaliable;
												Stars [j].avaliable += Stars [t].avaliable;
												Stars [t].avaliable = 0;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		for (int i = 0; i < Stars.Length; i++) {
			for (int j = 0; j < Stars[i].connections.Count; j++) {
				for (int k = 0; k < Connections.Count; k++) {
					if (Stars [i].connections [j].ConnectionStart == Connections [k].ConnectionStart && Stars [i].connections [j].ConnectionEnd == Connections [k].ConnectionEnd) {
						Stars[i].connections[j].SetValue (Connections [k].ConnectionValue);
					}
				}
			}
		}
		bool UpdateNext = false;
		if (NeedVal != null && EndStar != null) {
			for (int i = 0; i < Connections.Count; i++) {
				if (Connections [i].ConnectionStart == NeedVal.ConnectionEnd) {
					for (int j = 0; j < Stars.Length; j++) {
						if (Stars [j].StarImage == Connections [i].ConnectionEnd && Stars[j].Capacity < Stars[j].maxCapacity) {
							UpdateNext = true;
						}
					}
				}
			}
		}
		if (UpdateNext) {
			UpdateConnections (EndStar, EndStar.StarImage);
		}
	}

	void WorkWithDragging(){
		if (Input.GetMouseButtonDown (0) && (!Dragging )) { 
			
			bool RemLine = false;

			if (lines.Count != 0) {
				for (int i = 0; i < lines.Count; i++) {
					if (RectTransformUtility.RectangleContainsScreenPoint (lines [i].GetComponent<RectTransform> (), Input.mousePosition)) {
						RemoveConnection (lines [i],i);
						RemLine = true;

					}
				}
			}
			if(!RemLine) {

				for (int i = 0; i < starsFrames.Length; i++) {
					if (RectTransformUtility.RectangleContainsScreenPoint (starsFrames [i].GetComponent<RectTransform> (), Input.mousePosition)) {
						starsImages [i].GetComponent<Animation> ().Play ("Pressed");

						DragIndex = i;
						if (Stars [i].Capacity > 0 && Stars [i].avaliable > 0 && Stars[i].isDraggable) {
							DragFrom = starsFrames [i];
							Dragging = true;
						}
					}
				}
			}
		}else if (Input.GetMouseButtonUp(0)){
			
			bool OverStar = false;
			for (int i = 0; i < starsFrames.Length; i++) {
				if (RectTransformUtility.RectangleContainsScreenPoint (starsFrames [i].GetComponent<RectTransform> (), Input.mousePosition)) 
				{
					OverStar = true;
					if (starsFrames [i] == DragFrom) {
						Destroy (line);

					}else if (DragFrom != null && starsFrames[i] != null) {
						if (Stars [i].Capacity != Stars [i].maxCapacity) {
							
							DrawLine (new Vector2 (DragFrom.GetComponent<RectTransform> ().localPosition.x, DragFrom.GetComponent<RectTransform> ().localPosition.y), new Vector2 (starsFrames [i].GetComponent<RectTransform> ().localPosition.x, starsFrames [i].GetComponent<RectTransform> ().localPosition.y),1);
							bool Contain = false;
							for (int k = 0; k < lines.Count; k++) {
								if (lines [k].GetComponent<RectTransform> ().localPosition == line.GetComponent<RectTransform> ().localPosition && 
									lines [k].GetComponent<RectTransform> ().sizeDelta == line.GetComponent<RectTransform> ().sizeDelta && 
									lines [k].GetComponent<RectTransform> ().localRotation == line.GetComponent<RectTransform> ().localRotation) {
									Contain = true;
								}
							}
							//Дополнительная проверка 
							if (!Contain) {
								bool ToEqual = false;
								Connection NewCon = new Connection (line, starsFrames [DragIndex], starsFrames [i]);
								for (int k = 0; k < Stars [DragIndex].connections.Count; k++) {
									if (Stars [DragIndex].connections [k].ConnectionStart == Stars [i].StarImage) {
										for (int j = 0; j < Stars [i].connections.Count; j++) {
											if (Stars [i].connections [j].ConnectionEnd == Stars [DragIndex].StarImage) {
												ToEqual = true;
											}
										}
									} else if (Stars [DragIndex].connections [k].ConnectionEnd == Stars [i].StarImage) {
										for (int j = 0; j < Stars [i].connections.Count; j++) {
											if (Stars [i].connections [j].ConnectionStart == Stars [DragIndex].StarImage) {
												ToEqual = true;
											}
										}
									}
								}
								if (!ToEqual) {
									bool CrossSum = false;
									for (int j = 0; j < starsFrames.Length; j++) {
										if (j != DragIndex && j != i) {
											if (!CheckCollisions (starsFrames [j].gameObject.name)) {
												CrossSum = true;
											}
										}
									}
									if (!CrossSum) {
										lines.Add (line);
										if (realLengths != null) realLengths.Add (line.GetComponent<BoxCollider2D> ().size.x);
										int GetVal = 0;
										if (Stars [DragIndex].avaliable >= Stars [i].maxCapacity - Stars [i].Capacity) {
											NewCon.SetValue (Stars [i].maxCapacity - Stars [i].Capacity);
											Stars [DragIndex].avaliable -= Stars [i].maxCapacity - Stars [i].Capacity;
											GetVal = Stars [i].maxCapacity - Stars [i].Capacity;
											Stars [i].avaliable += Stars [i].maxCapacity - Stars [i].Capacity;
											Stars [i].Capacity = Stars [i].maxCapacity;
										} else {
											NewCon.SetValue (Stars [DragIndex].avaliable);
											GetVal = Stars [DragIndex].avaliable;
											Stars [i].Capacity += Stars [DragIndex].avaliable;
											Stars [i].avaliable += Stars [DragIndex].avaliable;
											Stars [DragIndex].avaliable = 0;
										}
										Stars [DragIndex].connections.Add (NewCon);
										Stars [i].connections.Add (NewCon);
										Connections.Add (NewCon);

										UpdateConnections (Stars [i], Stars [i].StarImage);

										UpdateCapacity ();
										UpdateAvaliable ();
										line = null;
										DragFrom = null;
									} else {
										Destroy (line);
										line = null;
										DragFrom = null;
									}
								} else {
									Destroy (line);
									line = null;
									DragFrom = null;
								}
							} else {
								Destroy (line);
								line = null;
								DragFrom = null;
							}
						} else {
							Destroy (line);
						}
						starsImages [i].GetComponent<Animation> ().Play ("Unselected");
						StarIsAnimating = false;
					}

				}
			}
			if (!OverStar) {
				Destroy (line);
			}
			DragFrom = null;
			Dragging = false;
			FirstCreation = true;
			if (DragIndex >= 0) {
				starsImages [DragIndex].GetComponent<Animation>().Play ("Unselected");
			}
			DragIndex = -1;
			collisions = string.Empty;
		} 
		if(Dragging && DragFrom!=null){
			Vector2 localMousePosition;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.GetComponent<RectTransform>(), Input.mousePosition, canvas.GetComponent<Camera>(), out localMousePosition);
			DrawLine (new Vector2 (DragFrom.GetComponent<RectTransform> ().localPosition.x, DragFrom.GetComponent<RectTransform> ().localPosition.y), localMousePosition,1);

		}
	}
	void WorkWithAnimation(){
		if (!StarIsAnimating) {
			for (int i = 0; i < starsFrames.Length; i++) {
				if (RectTransformUtility.RectangleContainsScreenPoint (starsFrames [i].GetComponent<RectTransform> (), Input.mousePosition) && starsFrames[i] != DragFrom && Dragging) {
					starsImages [i].GetComponent<Animation> ().Play ("Pressed");
					AnimatingIndex = i;
					StarIsAnimating = true;
				}
			}
		} else if(StarIsAnimating){
			bool hovered = false;
			for (int i = 0; i < starsFrames.Length; i++) {
				if (RectTransformUtility.RectangleContainsScreenPoint (starsFrames [i].GetComponent<RectTransform> (), Input.mousePosition) && i == AnimatingIndex && starsFrames[i] != DragFrom) {
					hovered = true;
				}
			}
			if (!hovered) {
				starsImages [AnimatingIndex].GetComponent<Animation> ().Play ("Unselected");
				StarIsAnimating = false;
			}
		}
	}

	void DrawLine(Vector2 from, Vector2 point, int type){
		
		var thirdPoint = new Vector2 ();

		thirdPoint.x = from.x;
		thirdPoint.y = point.y;


		Vector3[] Points = new Vector3[2];
		Points [0] = new Vector3 (from.x, from.y, 0);
		Points [1] = new Vector3 (point.x, point.y, 0);

		Vector3 LinePosition = new Vector3 ((Points [0].x + Points [1].x) / 2, (Points [0].y + Points [1].y) / 2, 0);
		float length = Mathf.Sqrt (Mathf.Pow (Points [1].x - Points [0].x, 2) + Mathf.Pow (Points [1].y - Points [0].y, 2));
		float kat = Mathf.Sqrt (Mathf.Pow (thirdPoint.x - Points [1].x, 2) + Mathf.Pow (thirdPoint.y - Points [1].y, 2));
		if (FirstCreation){
			line = Instantiate (Prefab);
			FirstCreation = false;
		}

		line.transform.SetParent (Parent.transform, false);


		line.GetComponent<RectTransform> ().localPosition = LinePosition;
		if (type == 2) {
			line.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, LineHeight);
		} else if (type == 1) {
			line.GetComponent<RectTransform> ().sizeDelta = new Vector2 (length - starsFrames [0].GetComponent<RectTransform> ().sizeDelta.x, LineHeight);
		}
		if (Points [0].y >= Points [1].y && Points [0].x <= Points [1].x || Points [0].y <= Points [1].y && Points [0].x >= Points [1].x) {
			line.GetComponent<RectTransform> ().rotation = Quaternion.EulerAngles (0, 0, -Mathf.Acos (kat / length));
		} else {
			line.GetComponent<RectTransform> ().rotation = Quaternion.EulerAngles (0, 0, Mathf.Acos (kat / length));
		}

		line.GetComponent<BoxCollider2D> ().size = new Vector2 (length - starsFrames[0].GetComponent<RectTransform> ().sizeDelta.x, LineHeight);

		if(!IsRealistic){
			line.GetComponent<Image>().color = color;
		}


	}
	bool CheckCollisions(string name){
		List<string> splited = collisions.Split (' ').ToList();
		return splited.Where (x => x.Equals (name)).ToList().Count == 0;

	}

	void PostCheckCollisions(){

		for (int i = 0; i < lines.Count; i++) {
			List<Image> result = starsFrames.Where (x => x.GetComponent<CircleCollider2D> ().IsTouching (lines [i].GetComponent<BoxCollider2D> ())).ToList();
			if (result.Count > 2) {
				RemoveConnection (lines [i], i);
			}
		}
	}

	void RemoveLines(){
		if (removeLines.Count > 0) {
			removeLines [removeLines.Count-1].GetComponent<RectTransform> ().sizeDelta = new Vector2 (removeLines [removeLines.Count-1].GetComponent<RectTransform> ().sizeDelta.x - lineDestroySpeed*1.5f, removeLines [removeLines.Count-1].GetComponent<RectTransform> ().sizeDelta.y);
			if (removeLines [removeLines.Count-1].GetComponent<RectTransform> ().sizeDelta.x <= 1) {
				Destroy (removeLines [removeLines.Count-1]);
				removeLines.RemoveAt (removeLines.Count-1);
			}
		}
			
	}

	bool CheckFilled(){
		bool win = true;
		for (int i = 0; i < starsFrames.Length; i++) {
			foreach (Transform child in starsFrames[i].transform) {
				if (child.GetComponent<Image>().sprite.name == Empty.name) {
					win = false;
				}
			}
		}
		return win;
	}

	bool CheckConnections(){
		bool isEqual = false;
		if (Connections.Count == Pairs.Count) {
			for (int i = 0; i < Connections.Count; i++) {
				isEqual = false;
				for (int j = 0; j < Pairs.Count; j++) {
					if (Pairs [j].Contains (Connections [i].ConnectionStart.gameObject.name) && Pairs [j].Contains (Connections [i].ConnectionEnd.gameObject.name)) {
						isEqual = true;
					}
				}
				if (!isEqual) {
					return false;
				}
			}
		}
		return isEqual;
	}

	void LaunchLevelCompleteMenu(){
        lvlCompleteAnimationStart = true;
		if (!NextLevelName.Equals ("no")) {
			NextAvaliable = true;
		} else {
			NextAvaliable = false;
		}
		foreach (Transform child in levelCompletePanel.transform) {
			foreach (Transform second in child) {
				if (second.gameObject.name.Equals ("Connectall")) {
					foreach (Transform third in second) {
						third.gameObject.GetComponent<Image> ().sprite = LevelStarFilled;
					}
				}

			}
		}
		StartCoroutine (startLevelMenu ());


	}

	IEnumerator startLevelMenu(){
		gameObject.GetComponent<Animation> ().Play ("ScaleDown");
		if (PlayerPrefs.GetInt ("Ads", 1) == 1 & PlayerPrefs.GetInt ("FreeAds", 1) == 1) {
			ShowInterstitial ();
		}
		yield return new WaitForSeconds (3f);
		Parent.GetComponent<Animation> ().Play ("Highlighted");
		levelCompletePanel.GetComponent<Animation> ().Play ("Pressed");
	}

	public void ShowHint(GameObject btn){
		if (ShowHintAvaliable) {
			ShowHintAvaliable = false;
			Hint = true;
			hintLengths = new List<float> ();
			btn.GetComponent<Animation>().Play("Pressed");
			foreach (Image star in starsFrames) {
				foreach (Transform child in star.transform) {
					if (starsImages.Contains (child.GetComponent<Image> ()) == false) {
						child.gameObject.SetActive (false);
					}
				}
			}

			realLengths = new List<float> ();
			lines.ForEach (x => {
				realLengths.Add (x.GetComponent<BoxCollider2D> ().size.x);
			});
			for (int i = 0; i < Pairs.Count; i++) {
				Vector2 firstStarpos = new Vector2 ();
				Vector2 secondStarpos = new Vector2 ();
				var firstStarName = string.Empty;
				foreach (Image star in starsFrames) {
					if (Pairs [i].Contains (star.gameObject.name)) {
						firstStarpos = new Vector2 (star.GetComponent<RectTransform> ().localPosition.x, star.GetComponent<RectTransform> ().localPosition.y);
						firstStarName = star.gameObject.name;
						foreach (Image star2 in starsFrames) {
							if (Pairs [i].Contains (star2.gameObject.name) && !(star2.gameObject.name.Equals (firstStarName))) {
								secondStarpos = new Vector2 (star2.GetComponent<RectTransform> ().localPosition.x, star2.GetComponent<RectTransform> ().localPosition.y);
							}
						}
					}
				}
				hintLengths.Add(Mathf.Sqrt (Mathf.Pow (secondStarpos.x - firstStarpos.x, 2) + Mathf.Pow (secondStarpos.y - firstStarpos.y, 2)) - starsFrames [0].GetComponent<RectTransform> ().sizeDelta.x);
				DrawLine (firstStarpos, secondStarpos, 2);
				hintLines.Add (line);
				line = null;
				FirstCreation = true;
			}
		}

	}
	public void HideHint(GameObject btn){
		if (!ShowHintAvaliable) {
			btn.GetComponent<Animation>().Play("Unselected");
			foreach (Image star in starsFrames) {
				foreach (Transform child in star.transform) {
					if (starsImages.Contains (child.GetComponent<Image> ()) == false) {
						child.gameObject.SetActive (true);
					}
				}
			}
			Hint = false;
		}
	}
	void DrawHintLines(){
		hintLines.ForEach (x => {
			x.GetComponent<RectTransform> ().sizeDelta = (x.GetComponent<RectTransform> ().sizeDelta.x >= hintLengths [hintLines.IndexOf (x)]) ? new Vector2 (hintLengths [hintLines.IndexOf (x)], LineHeight) : new Vector2 (x.GetComponent<RectTransform> ().sizeDelta.x + lineDestroySpeed*1f, LineHeight);
		});
	}
	void DestroyHintLines(){
		hintLines.Where (x => x.GetComponent<RectTransform> ().sizeDelta.x <= 1).ToList ().ForEach (x => {
			Destroy (x);
			hintLines.Remove(x);
		});
		hintLines.Where (x => x.GetComponent<RectTransform> ().sizeDelta.x > 1f).ToList ().ForEach (x => {
			x.GetComponent<RectTransform> ().sizeDelta = new Vector2 (x.GetComponent<RectTransform> ().sizeDelta.x - lineDestroySpeed*1f, LineHeight);
		});
		if (hintLines.Count == 0) {
			ShowHintAvaliable = true;
		}
	}
	void HideLines(){
		lines.Where (x => x.GetComponent<RectTransform> ().sizeDelta.x <= 1).ToList ().ForEach (x => {
			x.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, LineHeight);
		});
		lines.Where (x => x.GetComponent<RectTransform> ().sizeDelta.x > 1).ToList ().ForEach (x => {
			x.GetComponent<RectTransform> ().sizeDelta = new Vector2 (x.GetComponent<RectTransform> ().sizeDelta.x - lineDestroySpeed*1f, LineHeight);
		});
	}
	void ShowLines(){
		
		lines.ForEach (x => {
			x.GetComponent<RectTransform> ().sizeDelta = (x.GetComponent<RectTransform> ().sizeDelta.x >= realLengths [lines.IndexOf (x)]) ? new Vector2 (realLengths [lines.IndexOf (x)], LineHeight) : new Vector2 (x.GetComponent<RectTransform> ().sizeDelta.x + lineDestroySpeed*1f, LineHeight);
		});
		if (lines.Where (x => x.GetComponent<RectTransform> ().sizeDelta.x == realLengths [lines.IndexOf (x)]).ToList ().Count == realLengths.Count) {
			realLengths = null;
		}
	}

    private void RequestInterstitialAd()
    {
        #if UNITY_ANDROID
                string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
        #elif UNITY_IPHONE
                 string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
        #else
                 string adUnitId = "unexpected_platform";
        #endif

        // Initialize an InterstitialAd.
        this.interstitialAd = new InterstitialAd(adUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitialAd.LoadAd(request);
    }

    private void ShowInterstitial()
    {
        if (this.interstitialAd.IsLoaded())
        {
            this.interstitialAd.Show();
        }
        RequestInterstitialAd();
    }
    void OnDestroy() {
        if (interstitialAd != null)
        {
            interstitialAd.Destroy();
        }
        lvlCompleteAnimationStart = false;
    }

}
