using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs both players' halves of one shared screen. Each half has its own dots, target colour,
/// timer, lives and score, and the two halves never touch each other's lists.
/// </summary>
public class MpGameManager : MonoBehaviour
{
	public float globalGuessingTime;
	public GameObject[] dotsPrefabs;
	public GameObject bottomZone, upperZone;
	public Color bottomColor, upperColor;
	public List<MpDots> bottomDots, upperDots;
	public List<Vector2> myGrid;
	public float dotAnimateTimer = 1f;
	public int round;
	public int maxDotCounts;

	public GameObject reloadButton,quitButton,lives,pauseButton;

	// Bottom Zone
	[Header("Bottom Zone")]
	public int gridBottomLimit;
	public Image bottomTimerImage;
	public float bottomTimerPercentage, bottomChrono;
	public GameObject[] bottomHearts;
	public int bottomLives;

	public bool isBottomActive;

	Vector3 bottomZonePos;
	public int bottomScore;

	public GameObject bottomGameOverObj;
	public Text bottomMsg;

	// Upper Zone
	[Header("Upper Zone")]
	public Image upperTimerImage;
	public float upperTimerPercentage, upperChrono;
	public GameObject[] upperHearts;
	public int upperLives;

	public bool isUpperActive;

	Vector3 upperZonePos;
	public int upperScore;

	public GameObject upperGameOverObj;
	public Text upperMsg;


	/// <summary>
	/// The grid and the zones' resting positions are captured here, before any tween moves the
	/// zones. The slide-out and slide-in positions are taken relative to these.
	/// </summary>
	void Awake(){
		fillPosArray();

		bottomZonePos = bottomZone.transform.position;
		upperZonePos = upperZone.transform.position;
	}

	/// <summary>
	/// Time.timeScale carries over between scene loads, so a scene left while paused would
	/// otherwise start frozen.
	/// </summary>
	void Start(){
		Time.timeScale =1;
	}

	public void startGame(){
		createBottomDots();
		createUpperDots();
	}

	void Update(){
		// The game keeps running while either player still has lives. The reload button appears
		// only once both are out.
		if(bottomLives>0 || upperLives >0){
			touchHandler();
			if(Application.isEditor){
				clickHandler();
			}

			if(isBottomActive){
				doBottomTimer();	
			}

			if(isUpperActive){
				doUpperTimer();
			}
		}else{
			if(!reloadButton.activeSelf){
				reloadButton.SetActive(true);
				pauseButton.SetActive(false);

			}
		}
	}

	// Bottom Methods

	void createBottomDots(){
		clearList(bottomDots);
		// A duration of 0 snaps the zone 5 units off-screen at once, so it can slide back in when
		// the target colour is shown.
		iTween.MoveTo(bottomZone, new Vector3(0,bottomZonePos.y -5,0),0f);
		setZoneColor(bottomZone,Color.white);


		int calc = round;
		if(calc > maxDotCounts){
			calc = maxDotCounts;
		}

		// The upper bound of Random.Range with ints is exclusive. With round 4 this gives 2, 3 or
		// 4 dots.
		int dotCount = Random.Range(2,round +1);//hur många dots som ska komma

		int i =0;
		// Indices below gridBottomLimit are the bottom player's cells. This depends on the order
		// fillPosArray adds them in.
		int gridID = Random.Range(0,gridBottomLimit);
		while(i< dotCount){
		    createDot(gridID,bottomDots);
		   int nextGridID = Random.Range(0,gridBottomLimit);
		   for(int k=0; k < bottomDots.Count; k++){
		       // The half must have more free cells than dots to place, or this re-roll never
		       // ends.
		       while(myGrid[nextGridID] == bottomDots[k].myPos){ //if random value is equal to one of the dotPosition
		           nextGridID = Random.Range(0,gridBottomLimit); //re-randomize
		           k = 0; //recheck the new cell against every dot
		       }
		   }
		   gridID = nextGridID;
		   i++;
		}

		for(int u = 0; u < bottomDots.Count; u++){
			// Touch routing reads myZone to decide which player's check runs.
			bottomDots[u].myZone = zone.bottom;
		}
		// This is called by name, so renaming the method silently breaks it. The 1.5 s leaves time
		// for the dots to fly in before they are hidden.
		Invoke("setBottomColor",1.5f);
	}

	void setBottomColor(){
		// The target is taken from an existing dot, so at least one dot always matches.
		int randomDotFocus = Random.Range(0,bottomDots.Count);
		bottomColor = bottomDots[randomDotFocus].myColor;
		setZoneColor(bottomZone,bottomColor);
		iTween.MoveTo(bottomZone,bottomZonePos,1f);

		for(int i =0; i < bottomDots.Count; i++){
			if(bottomDots[i].GetComponent<SpriteRenderer>().color != bottomColor){
				bottomDots[i].isIgnored = true;
			}

			// Every dot is hidden, so players must tap from memory.
			bottomDots[i].GetComponent<SpriteRenderer>().enabled = false;
		}

		isBottomActive = true;
	}

//methods to check if the clicked dot or dots are correct
	void checkBottomDots(MpDots pressedDot){
		if(!isBottomActive || pressedDot.isDone) return;
		if(pressedDot.myColor == bottomColor){
			pressedDot.setToGood();
			bottomScore ++;
		}else{
			hitBottomPlayer();
		}

		// The round ends only when every dot that is not ignored is done.
		for(int i =0; i < bottomDots.Count; i++){
			if(!bottomDots[i].isIgnored && !bottomDots[i].isDone){
				return;
			}
		}

		iTween.MoveTo(bottomZone, new Vector3(0,bottomZonePos.y -5,0),1f);

		for(int i =0; i < bottomDots.Count; i++){
				bottomDots[i].removeDot();
		}

		isBottomActive = false;
		bottomChrono = 0;
		bottomTimerPercentage = 1.0f;
		bottomTimerImage.fillAmount = 1.0f;

		Invoke("createBottomDots",1f);
	}

	// Bottom Timer methodes

	void doBottomTimer(){
		bottomChrono += Time.deltaTime;
		// With globalGuessingTime 3, after 1.5 s this is 0.5 and the bar is half full. It must be
		// positive.
		bottomTimerPercentage = bottomChrono / globalGuessingTime;
		bottomTimerImage.fillAmount = 1-bottomTimerPercentage;

		if(bottomTimerPercentage > 1){
			hitBottomPlayer();
		}
	}

	void hitBottomPlayer(){
		isBottomActive = false;
		bottomChrono = 0;
		bottomTimerPercentage = 1.0f;

		// Lives are decremented before indexing, so starting with 3 lives hides bottomHearts[2]
		// first. The array needs at least bottomLives entries.
		bottomLives --;

		iTween.ScaleTo(bottomHearts[bottomLives],new Vector3(0f,0f,0f),0.5f);

		iTween.MoveTo(bottomZone, new Vector3(0,bottomZonePos.y -5,0),1f);
		if(bottomLives > 0){
			Invoke("createBottomDots",1f);
		}else{
			bottomGameOver();
		}

	}

	void bottomGameOver(){
		bottomMsg.text = bottomScore + " dots!";
		bottomGameOverObj.SetActive(true);
	}

	// Upper Methodes

	void createUpperDots(){
		clearList(upperDots);
		iTween.MoveTo(upperZone,new Vector3(0,upperZonePos.y +5,0),0f);
		setZoneColor(upperZone,Color.white);

		int calc = round;
		if(calc > maxDotCounts){
			calc = maxDotCounts;
		}

		int dotCount = Random.Range(2,round +1);//hur många dots som ska komma

		int i =0;
		// The upper player uses cells from gridBottomLimit to the end of myGrid.
		int gridID = Random.Range(gridBottomLimit,myGrid.Count);
		while(i< dotCount){
		    createDot(gridID,upperDots);
		   int nextGridID = Random.Range(gridBottomLimit,myGrid.Count);
		   for(int k=0; k < upperDots.Count; k++){
		       while(myGrid[nextGridID] == upperDots[k].myPos){ //if random value is equal to one of the dotPosition
		           nextGridID = Random.Range(gridBottomLimit,myGrid.Count); //re-randomize
		           k = 0; //recheck the new cell against every dot
		       }
		   }
		   gridID = nextGridID;
		   i++;
		}

		for(int u = 0; u < upperDots.Count; u++){
			upperDots[u].myZone = zone.upper;
		}
		Invoke("setUpperColor",1.5f);
	}

	void setUpperColor(){
		int randomDotFocus = Random.Range(0,upperDots.Count);
		upperColor = upperDots[randomDotFocus].myColor;
		setZoneColor(upperZone,upperColor);
		iTween.MoveTo(upperZone,upperZonePos,1f);

		for(int i =0; i < upperDots.Count; i++){
			if(upperDots[i].GetComponent<SpriteRenderer>().color != upperColor){
				upperDots[i].isIgnored = true;
			}
			upperDots[i].GetComponent<SpriteRenderer>().enabled = false;
		}

		isUpperActive = true;
	}

//methods to check if the clicked dot or dots are correct
	void checkUpperDots(MpDots pressedDot){
		if(!isUpperActive || pressedDot.isDone) return;
		if(pressedDot.myColor == upperColor){
			pressedDot.setToGood();
			upperScore ++;
		}else{
			hitUpperPlayer();
		}

		for(int i =0; i < upperDots.Count; i++){
			if(!upperDots[i].isIgnored && !upperDots[i].isDone){
				return;
			}
		}

		iTween.MoveTo(upperZone, new Vector3(0,upperZonePos.y +5,0),1f);

		for(int i =0; i < upperDots.Count; i++){
				upperDots[i].removeDot();
		}

		isUpperActive = false;
		upperChrono = 0;
		upperTimerPercentage = 1.0f;
		upperTimerImage.fillAmount = 1.0f;

		Invoke("createUpperDots",1f);
	}

	// Upper Timer methodes

	void doUpperTimer(){
		upperChrono += Time.deltaTime;
		upperTimerPercentage = upperChrono / globalGuessingTime;
		upperTimerImage.fillAmount = 1-upperTimerPercentage;

		if(upperTimerPercentage > 1){
			hitUpperPlayer();
		}
	}

	void hitUpperPlayer(){
		isUpperActive = false;
		upperChrono = 0;
		upperTimerPercentage = 1.0f;
		upperLives --;

		iTween.ScaleTo(upperHearts[upperLives],new Vector3(0f,0f,0f),0.5f);

		iTween.MoveTo(upperZone, new Vector3(0,upperZonePos.y +5,0),1f);

		if(upperLives > 0){
			Invoke("createUpperDots",1f);
		}else{
			upperGameOver();
		}
	}

	void upperGameOver(){
		upperMsg.text = upperScore + " dots!";
		upperGameOverObj.SetActive(true);
	}


	void setZoneColor(GameObject zone, Color color){
		zone.GetComponent<SpriteRenderer>().color = color;
	}

	void clearList(List<MpDots> ls){
		for(int i =0; i<ls.Count; i++){
			Destroy(ls[i].gameObject);
		}
		ls.Clear();
	}

	//fills the posArray and saves the positions
	void fillPosArray(){
		// Rows -1, 0 and 1 are skipped to leave a middle gap. That leaves 5 rows of 5 columns,
		// 25 cells: first 15 with y from -4 to -2, then 10 with y 2 and 3.
		for(int y = -4;y <= 3;y ++){
			for(int x = -2;x<=2;x++){
				if(y != 0 && y != -1 && y != 1){
					myGrid.Add(new Vector2(x,y));
				}
			}
		}
	}

	void createDot(int gridID, List<MpDots> ls){
		int randomPrefab = Random.Range(0,dotsPrefabs.Length); //randomize which dot we want to instantiate

		GameObject obj = Instantiate(dotsPrefabs[randomPrefab],Vector3.zero,Quaternion.identity); //instantiate the dot under thos Vector3 and Rotation

		// PlaceDot adds the MpDots component, so it must run before the component is fetched for
		// the list.
		PlaceDot(obj,gridID);//send randomized spawning information to the next method
		ls.Add(obj.GetComponent<MpDots>());//add the created element to the list
	}

	//method for placing the created dots with animation while respecting random placing
	public void PlaceDot(GameObject dot, int gridID){
        // orthographicSize is half the view height. Doubling it puts the spawn point outside the
        // visible area.
        float screenHeight = Camera.main.orthographicSize*2;//length of an edge

        Vector2 spawnLocation = Vector2.zero;
        int side = Random.Range(0,4);
        switch (side)
        {
                case 0:
                spawnLocation = new Vector2(0f,screenHeight);
                break;
                case 1:
                spawnLocation = new Vector2(0f,-screenHeight);
                break;
                case 2:
                spawnLocation = new Vector2(-screenHeight,0f);
                break;
                case 3:
                spawnLocation = new Vector2(screenHeight,0f);
                break;
                default:
                spawnLocation = new Vector2(screenHeight,0f);
                break;
        }

		dot.transform.position = spawnLocation;//set dot to random edge
		// Destroy takes effect at the end of the frame, while AddComponent applies at once. This
		// swaps Dot for MpDots on the spawned prefab.
		Destroy(dot.GetComponent<Dot>());
		dot.AddComponent<MpDots>();//Add MpDots component

		dot.GetComponent<MpDots>().spawnPos = spawnLocation;
		dot.GetComponent<MpDots>().myPos = myGrid[gridID];
		iTween.MoveTo(dot,myGrid[gridID],dotAnimateTimer);
	}

	void touchHandler(){
		for(int i = 0; i < Input.touchCount; i++){//loop through all touches
			// Only the first frame of a touch counts, so a held finger taps once. Looping over all
			// touches lets both players tap in the same frame.
			if(Input.GetTouch(i).phase == TouchPhase.Began){//registers a TouchPhase.Began which is only the first framce of touch
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position),Vector2.zero);//see if we hit anything with a Raycast
				if(hit){//if we hit an object
					MpDots pressedDot = hit.transform.gameObject.GetComponent<MpDots>();// get the component MpDots
					if(pressedDot != null){//if its not empty we can work with them
						pressedDot.pressed();//call method for pressed

						if(pressedDot.myZone == zone.bottom){ //check if its in bottomZone or upperZone
							checkBottomDots(pressedDot);//check if the clicked dots are correct
						}
						else if(pressedDot.myZone == zone.upper){
							checkUpperDots(pressedDot);
						}
					}
				}
			}
		}
	}

	void clickHandler(){
		if(Input.GetMouseButtonDown(0)){//if we click
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);//see if we hit anything with a Raycast
				if(hit){//if we hit an object
					MpDots pressedDot = hit.transform.gameObject.GetComponent<MpDots>();// get the component MpDots
					if(pressedDot != null){//if its not empty we can work with them
						pressedDot.pressed();//call method for pressed

						if(pressedDot.myZone == zone.bottom){ //check if its in bottomZone or upperZone
							checkBottomDots(pressedDot);//check if the clicked dots are correct
						}
						else if(pressedDot.myZone == zone.upper){
							checkUpperDots(pressedDot);
						}
					}
				}

		}
	}


	public void pauseGame(){
		// Timers use deltaTime, and Invoke uses scaled time, so a timeScale of 0 freezes both.
		if(Time.timeScale > 0){
			Time.timeScale =0;
			quitButton.SetActive(true);
			lives.SetActive(false);
		}else{
			Time.timeScale =1;
			quitButton.SetActive(false);
			lives.SetActive(true);
		}
	}

	public void quit(){
		Time.timeScale = 1;
			SceneManager.LoadScene("MainMenu");
	}

	public void reload(){
		Time.timeScale = 1;
		SceneManager.LoadScene("Multiplayer");
	}
}
