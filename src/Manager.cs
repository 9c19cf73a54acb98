/*
 * Runs a falling-block game on a 22×12 grid of GameObject cells whose outer ring holds one shared
 * placeholder. Each piece is an orientation id from 1 to 19 with four cell values: each value
 * places a block v/4 rows below and v%4 columns right of the anchor curI,curJ. Moves change the
 * anchor, test it with canMove, and then either redraw through resetPosition or undo the change. A
 * repeating invoke and Control call goDown, goLeft, goRight and goCircle. goDown locks a blocked
 * piece into gridObjects, clears full rows, scores and spawns the next piece.
 */
using UnityEngine;
using System.Collections;

public class Manager : MonoBehaviour {
	/// <summary>
	/// Cell size in pixels; divided by pixelPerUnit it gives 0.36 world units per cell in
	/// GetPosition.
	/// </summary>
	public const float unitW=36;
	public const float unitH=36;
	
	public const float numW=12;
	public const float numH=22;
	public const float pixelPerUnit=100;
	/// <summary>
	/// Spawn anchor row and column. Rows count upward, so row 20 is near the top of the 22-row
	/// grid.
	/// </summary>
	public const int initI=20;
	public const int initJ=6;
	
	/// <summary>
	/// Anchor for the preview piece before StartNewItem recentres it. nextI is also the row that
	/// GetPosition maps to the origin object's height.
	/// </summary>
	public const int nextI=11;
	public const int nextJ=13;
	
	public AudioClip startGameClip;
	public AudioClip gameOverClip;
	public AudioClip rotageClip;
	public AudioClip moveClip;
	public AudioClip levelUpClip;
	public AudioClip pauseClip;
	public AudioClip unPauseClip;
	public AudioClip clearClip;
	public AudioClip lockClip;
	
	public GameObject[] items;
	public int[] levelValues;
	public GameObject gameOver;
	
	private GameObject[] scoreGO;
	private GameObject[] bestGO;
	private GameObject[] bonusGO;
	
	public GameObject[] gameObjectNumbers;
	
	
	
	private int curPrefabId;
	public int curObjectId;

	/// <summary>
	/// Indexed [row, column]; a non-null entry means occupied. Border cells hold the placeholder
	/// from initValue, and inner cells hold locked blocks.
	/// </summary>
	private GameObject[,] gridObjects=new GameObject[(int)numH,(int)numW];
	/// <summary>
	/// The four pooled blocks of the falling piece, in the same order as its cell values.
	/// </summary>
	private GameObject[] curObjects=new GameObject[4];
	/// <summary>
	/// Stays -1 until the first spawn, which then draws both the current id and the next id.
	/// </summary>
	private int nextObjectId=-1;
	
	private GameObject[] nextTetris=new GameObject[4];
	
	public float speed;
	
	private int curI;
	private int curJ;
	
	private static Manager instance;
	
	//score
	private int score=0;
	private int level=0;
	
	//ratio portrait
	private float ratio;
	
	//control button active
	public bool isPaused;
	
	public GameObject partical;
	
	public bool isEndGame=true;
	public bool isEndDown=true;
	public bool isEndLeft=true;
	public bool isEndRight=true;
	public bool isEndCircle=true;
	
	private int numClearedRows;
	
	void Start (){
		
		// start draw view
		showScore();
		showBest();
		
		// Sounds play only when the stored preference string equals the decoded comparison value.
		if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
			AudioSource.PlayClipAtPoint(startGameClip, transform.position);
		}
		
		// Screen ratio relative to 320×480. A 640×960 screen gives 1 and a 768×1024 screen gives
		// 1.125. GetPosition scales horizontal spacing by this value.
		ratio=(float)(480 * Screen.width)/(float)(320*Screen.height);
		
		// start 
		StartNewItem();
		// Starts the repeating step every speed seconds. goDown cancels and restarts it after each
		// step, so a changed speed takes effect.
		InvokeRepeating(EncryptManager.getInstance().decode("Lx0rHhwB"), speed, speed);
		
		initValue();
	}
	
	public static Manager Instance(){
		if(instance==null){
			// Cached after the first lookup of the named scene object, so that object must exist
			// on the first call.
			instance=GameObject.Find(EncryptManager.getInstance().decode("DxMCFDgMOhcKHw==")).GetComponent<Manager>();
		}
		return instance;
	}
	
	private Manager(){
	}
	
	public void StartNewItem(){

		curI=initI;
		curJ=initJ;
		
		//random
		if(nextObjectId==-1){
			// Unity's integer Random.Range excludes the upper bound, giving ids 1 to 19.
			curObjectId=Random.Range(1,20);
			nextObjectId=Random.Range(1,20);
		}
		else{
			curObjectId=nextObjectId;
			nextObjectId=Random.Range(1,20);
		}
		
		
		int minNextI=1000;
		int maxNextI=0;
		
		int minNextJ=1000;
		int maxNextJ=0;
		
		for(int i=0;i<4;i++){
			int temp=GetTetrisValue(curObjectId)[i];
			int tempNext=GetTetrisValue(nextObjectId)[i];
			
			// Example: id 3 {0,1,2,6} at anchor (20,6) fills (20,6), (20,7), (20,8) and (19,8).
			int gridI=curI-(temp/4);
			int gridJ=curJ+(temp%4);
			
			int nexI=nextI-(tempNext/4);
			int nexJ=nextJ+(tempNext%4);
			
			if(nexI<minNextI){
				minNextI=nexI;
			}
			if(nexI>maxNextI){
				maxNextI=nexI;
			}
			
			if(nexJ<minNextJ){
				minNextJ=nexJ;
			}
			
			if(nexJ>maxNextJ){
				maxNextJ=nexJ;
			}
			
			curObjects[i]=PoolManager.Pools[EncryptManager.getInstance().decode("OwMaEBkKGB0AHQ==")].Spawn(items[GetCurPrefabId(curObjectId)].transform, GetPosition(gridI,gridJ), Quaternion.identity).gameObject;
			
			// The block is spawned before this check. A filled spawn cell therefore ends the game
			// and returns before the rest of the preview is drawn.
			if(gridObjects[gridI,gridJ]!=null){
				
				EndGame();
				
				return ;
			}
			
			if(nextTetris[i]!=null){
				PoolManager.Pools[EncryptManager.getInstance().decode("OwMaEBkKGB0AHQ==")].Despawn(nextTetris[i].transform);
			}
			
			nextTetris[i]=PoolManager.Pools[EncryptManager.getInstance().decode("OwMaEBkKGB0AHQ==")].Spawn(items[GetCurPrefabId(nextObjectId)].transform, GetPosition(nexI,nexJ), Quaternion.identity).gameObject;
		}

		// Centre of the preview's bounding box. Each preview block is then moved by the offset
		// from this centre to the named anchor object, so every shape sits centred there.
		Vector3 center=(GetPosition(minNextI,minNextJ)+GetPosition(maxNextI,maxNextJ))/2;
		for(int i=0;i<4;i++){
			nextTetris[i].transform.position+=GameObject.Find(EncryptManager.getInstance().decode("Kh0XLgkdIREE")).transform.position-center;
		}
	}
	
	private void resetPosition(){
		int[] values=GetTetrisValue(curObjectId);
		for(int i=0;i<4;i++){
			int temp=values[i];
			int gridI=curI-(temp/4);
			int gridJ=curJ+(temp%4);
			
			curObjects[i].transform.position=GetPosition(gridI,gridJ);
		}
	}
	
	private Vector3 GetPosition(int i,int j){
		// Column offset is ((j-6)*0.36+0.18)*ratio and row offset is (i-11)*0.36+0.18, both
		// measured from the named origin object. For example, cell (11,6) lands 0.18*ratio right
		// and 0.18 up.
		return GameObject.Find(EncryptManager.getInstance().decode("KhMMGgwdJwcBFTQbKRADFA==")).transform.position+new Vector3(((j-initJ)*unitW/pixelPerUnit+0.18f)*ratio,(i-nextI)*unitH/pixelPerUnit+0.18f,0);
	}
	
	/// <summary>
	/// Orientation ids fall into seven groups, one per prefab in items; any other id gives -1.
	/// </summary>
	private int GetCurPrefabId(int id){
		switch(id){
		case 1 :
		case 2 :
			return 0;
		case 3 :
		case 4 :
		case 5 :
		case 6 :
			return 1;
		case 7 :
		case 8 :
		case 9 :
		case 10 :
			return 2;
		case 11 :
			return 3;
		case 12 :
		case 13 :
		case 14 :
		case 15 :
			return 4;
		case 16 :
		case 17 :
			return 5;
		case 18 :
		case 19 :
			return 6;
		}
		return -1;
	}
	
	/// <summary>
	/// Returns the next orientation in the same group, cycling back to the first: 3→4→5→6→3, while
	/// 11 maps to itself.
	/// </summary>
	private int GetNextObjectId(int id){
		switch(id){
		case 1 :
			return 2;
		case 2 :
			return 1;
		case 3 :
			return 4;
		case 4 :
			return 5;
		case 5 :
			return 6;
		case 6 :
			return 3;
		case 7 :
			return 8;
		case 8 :
			return 9;
		case 9 :
			return 10;
		case 10 :
			return 7;
		case 11 :
			return 11;
		case 12 :
			return 13;
		case 13 :
			return 14;
		case 14 :
			return 15;
		case 15 :
			return 12;
		case 16 :
			return 17;
		case 17 :
			return 16;
		case 18 :
			return 19;
		case 19 :
			return 18;
		default :
			return -1;
		}
	}
	
	/// <summary>
	/// Four cell values per orientation, read as in StartNewItem; unknown ids give null.
	/// </summary>
	private int[] GetTetrisValue(int id){
		switch(id){
		case 1 :
			return new int[]{0,4,8,12};
		case 2 :
			return new int[]{0,1,2,3};
		case 3 :
			return new int[]{0,1,2,6};
		case 4 :
			return new int[]{1,5,8,9};
		case 5 :
			return new int[]{0,4,5,6};
		case 6 :
			return new int[]{0,1,4,8};
		case 7 :
			return new int[]{2,4,5,6};
		case 8 :
			return new int[]{0,4,8,9};
		case 9 :
			return new int[]{0,1,2,4};
		case 10 :
			return new int[]{0,1,5,9};
		case 11 :
			return new int[]{0,1,4,5};
		case 12 :
			return new int[]{0,1,2,5};
		case 13 :
			return new int[]{1,4,5,9};
		case 14 :
			return new int[]{1,4,5,6};
		case 15 :
			return new int[]{0,4,5,8};
		case 16 :
			return new int[]{1,4,5,8};
		case 17 :
			return new int[]{0,1,5,6};
		case 18 :
			return new int[]{1,2,4,5};
		case 19 :
			return new int[]{0,4,5,9};
		}
		return null;
	}
	
	/// <summary>
	/// Loads the stored best score and saves the current score instead when it is higher. The
	/// digits are then redrawn the same way as in showScore.
	/// </summary>
	private void showBest(){
		ArrayList gValues=new ArrayList();
		
		int gValue=PlayerPrefs.GetInt(EncryptManager.getInstance().decode("KhccBQ=="));
		
		if(gValue<score){
			gValue=score;
			PlayerPrefs.SetInt(EncryptManager.getInstance().decode("KhccBQ=="),gValue);
		}
		if(gValue==0){
			gValues.Add(0);
		}
		else{
			// Digits are collected least significant first; for example, 305 gives [5,0,3].
			while(gValue>0){
				gValues.Add(gValue%10);
				gValue=gValue/10;
			}
		}
		
		if(bestGO!=null && bestGO.Length>=1){
			foreach(GameObject num in bestGO){
				Destroy(num);
			}
		}
		
		bestGO=new GameObject[gValues.Count];
		// The ones digit sits at the anchor, and each further digit is placed left by the total
		// width so far. Afterwards all digits shift right by a quarter of that width.
		bestGO[0]=Instantiate(gameObjectNumbers[(int)gValues[0]],GameObject.Find(EncryptManager.getInstance().decode("Kh0XLgkKOwY=")).transform.position,Quaternion.identity) as GameObject; 
		float width=bestGO[0].GetComponent<Renderer>().bounds.size.x;
		for(int size=1;size<gValues.Count;size++){
			bestGO[size]=Instantiate(gameObjectNumbers[(int)gValues[size]],GameObject.Find(EncryptManager.getInstance().decode("Kh0XLgkKOwY=")).transform.position+new Vector3(-width,0,0),Quaternion.identity) as GameObject;
			width+=bestGO[size].GetComponent<Renderer>().bounds.size.x;
		}
		
		for(int size=0;size<bestGO.Length;size++){
			bestGO[size].transform.position+=new Vector3(width/4,0,0);
		}
	}
	
	private void showScore(){
		ArrayList gValues=new ArrayList();
		int gValue=score;
		if(gValue==0){
			gValues.Add(0);
		}
		else{
			while(gValue>0){
				gValues.Add(gValue%10);
				gValue=gValue/10;
			}
		}
		
		
		if(scoreGO!=null && scoreGO.Length>=1){
			foreach(GameObject num in scoreGO){
				Destroy(num);
			}
		}
		
		scoreGO=new GameObject[gValues.Count];
		scoreGO[0]=Instantiate(gameObjectNumbers[(int)gValues[0]],GameObject.Find(EncryptManager.getInstance().decode("Kh0XLhgMJwAK")).transform.position,Quaternion.identity) as GameObject; 
		float width=scoreGO[0].GetComponent<Renderer>().bounds.size.x;
		for(int size=1;size<gValues.Count;size++){
			scoreGO[size]=Instantiate(gameObjectNumbers[(int)gValues[size]],GameObject.Find(EncryptManager.getInstance().decode("Kh0XLhgMJwAK")).transform.position+new Vector3(-width,0,0),Quaternion.identity) as GameObject;
			width+=scoreGO[size].GetComponent<Renderer>().bounds.size.x;
		}
		
		for(int size=0;size<scoreGO.Length;size++){
			scoreGO[size].transform.position+=new Vector3(width/4,0,0);
		}
	}
	
	
	private void showBonus(int bonus,Vector3 bonusPos){
		ArrayList gValues=new ArrayList();
		
		while(bonus>0){
			gValues.Add(bonus%10);
			bonus=bonus/10;
		}
		
		// Index 10 of gameObjectNumbers is appended after the digits, so it is drawn leftmost in
		// the bonus.
		gValues.Add(10);
		bonusGO=new GameObject[gValues.Count];
		 
		bonusGO[0]=Instantiate(gameObjectNumbers[(int)gValues[0]],bonusPos,Quaternion.identity) as GameObject; 
		float width=bonusGO[0].GetComponent<Renderer>().bounds.size.x;
		for(int size=1;size<gValues.Count;size++){
			bonusGO[size]=Instantiate(gameObjectNumbers[(int)gValues[size]],bonusPos+new Vector3(-width,0,0),Quaternion.identity) as GameObject;
			width+=bonusGO[size].GetComponent<Renderer>().bounds.size.x;
		}
		
		for(int size=0;size<bonusGO.Length;size++){
			bonusGO[size].transform.position+=new Vector3(width/4,0,0);
			// Each glyph gets a BonusMove component and an iTween MoveBy animation whose option
			// names come from decoded strings.
			bonusGO[size].AddComponent<BonusMove>();
			iTween.MoveBy(bonusGO[size], iTween.Hash(EncryptManager.getInstance().decode("MQ=="),1,EncryptManager.getInstance().decode("PBsCFA=="),2,EncryptManager.getInstance().decode("LBcDEBI="),0,EncryptManager.getInstance().decode("JxwMHgYfJBcbFA=="),EncryptManager.getInstance().decode("Kh0BBBgqJhY=")));
		}

	}
	
	private void initValue(){
		// One shared empty object marks the first and last rows and columns. canMove then treats
		// walls and floor as occupied without any bounds checks.
		GameObject dummy=new GameObject();
		for(int i=0;i<numW;i++){
			gridObjects[0,i]=dummy;
			gridObjects[(int)numH-1,i]=dummy;
		}
		for(int i=0;i<numH;i++){
			gridObjects[i,0]=dummy;
			gridObjects[i,(int)numW-1]=dummy;
		}
	}
	
	void Update () {	
	}
	
	/// <summary>
	/// Tests the current anchor and orientation. Callers change curI or curJ first and undo the
	/// change on false.
	/// </summary>
	private bool canMove(){
		int[] values=GetTetrisValue(curObjectId);
		for(int i=0;i<4;i++){
			int temp=values[i];
			int gridI=curI-(temp/4);
			int gridJ=curJ+(temp%4);
			if(gridObjects[gridI,gridJ]!=null){
				return false;
			}
		}
		return true;
	}
	
	public void goDown(){
		if(isPaused || isEndGame){
			return;
		}
		// Moves first and tests afterwards. On failure the step is undone and the piece locks at
		// its last free position.
		curI--;
		if(canMove()){
			if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
				AudioSource.PlayClipAtPoint(moveClip, transform.position);
			}
			resetPosition();
		}
		else{
			curI++;
			int[] values=GetTetrisValue(curObjectId);
			for(int i=0;i<4;i++){
				int temp=values[i];
				int gridI=curI-(temp/4);
				int gridJ=curJ+(temp%4);
				gridObjects[gridI,gridJ]=curObjects[i];
			}
			
			if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
				AudioSource.PlayClipAtPoint(lockClip, transform.position);
			}
			clearFullRows();
			isEndDown=true;
			// Tells Control to ignore a down press still held over from this piece.
			Control.isNew=true;
			StartNewItem();
		}
		// Restarts the step timer, so the next automatic drop waits a full period after any drop.
		CancelInvoke();
		InvokeRepeating(EncryptManager.getInstance().decode("Lx0rHhwB"), speed, speed);
	}
	
	private void EndGame(){
		// The game-over object is placed at grid row 10, column 6, nudged 0.17 left.
		Instantiate(gameOver,GetPosition(10,initJ)+new Vector3(-0.17f,0,0),Quaternion.identity);
		isEndGame=true;
		if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
			AudioSource.PlayClipAtPoint(gameOverClip, transform.position);
		}
		SocialManager.Instance.ShowInterstitialAds();
		SocialManager.Instance.RequestInterstitial();
	}
	
	private void clearFullRows(){
		int i=1;
		int count=0;
		Vector3 bonusPos=Vector3.zero;
		// Scans rows 1 to 20. After a clear, i is not advanced, because the row above has just
		// moved into row i and must be checked as well.
		while(i<=initI){
			// GameObject converts to bool here as a not-null check, so a row counts as full when
			// columns 1 to 10 are all occupied.
			if(!(gridObjects[i,1] && gridObjects[i,2] && gridObjects[i,3] && gridObjects[i,4] 
				&& gridObjects[i,5] && gridObjects[i,6] && gridObjects[i,7] && gridObjects[i,8] 
					&& gridObjects[i,9] && gridObjects[i,10])){
				i++;
				continue;
			}
			count++;
			numClearedRows++;
			
			for(int j=1;j<=10;j++){
				GameObject go=gridObjects[i,j];
				// Column 5's position becomes the bonus display spot, and every second column
				// spawns a particle effect.
				if(j==5){
					bonusPos=go.transform.position; 
				}
				if(j%2==0){
					Instantiate(partical,go.transform.position,Quaternion.identity);
				}
				
				PoolManager.Pools[EncryptManager.getInstance().decode("OwMaEBkKGB0AHQ==")].Despawn(go.transform);
				gridObjects[i,j]=null;
			}
			
			// Moves every row from i+1 up to row 20 down by one, updating both the grid entries
			// and the block positions.
			for(int k=i;k<=numH-3;k++){
				for(int j=1;j<=10;j++){
					if(gridObjects[k+1,j]!=null){
						gridObjects[k+1,j].transform.position=GetPosition(k,j);
						gridObjects[k,j]=gridObjects[k+1,j];
						gridObjects[k+1,j]=null;
					}
				}
			}
			

			if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
				AudioSource.PlayClipAtPoint(clearClip, transform.position);
			}
		}
		
		if(count>0){
			// Score grows with the square of the rows cleared in one lock: 1 row gives 1, 2 give
			// 4, 4 give 16.
			int bonus=count*count;
			score=score+bonus;
			drawScore();
			showBonus(bonus,bonusPos);
		}
	}
	
	private void drawScore(){
		showScore();
		countLevel();
	}
	
	private void countLevel(){
		for(int i=0;i<levelValues.Length-1;i++){
			// Finds the band levelValues[i] ≤ cleared < levelValues[i+1]. For example,
			// {0,10,20,30} with 12 rows cleared gives level 2 and speed 0.8. Past the last
			// threshold no band matches, and level stays unchanged.
			if(numClearedRows >= levelValues[i] && numClearedRows < levelValues[i+1]){
				level=i+1;
				break;
			}
		}
		
		speed=1-level*0.1f;
		
		
		
		showBest();
	}
	
	public void goRight(){
		curJ++;
		if(canMove()){
			resetPosition();
		}
		else{
			curJ--;
		}
		// The move sound plays even when the move was blocked and undone.
		if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
			AudioSource.PlayClipAtPoint(moveClip, transform.position);
		}
	}
	
	public void goLeft(){
		curJ--;
		if(canMove()){
			resetPosition();
		}
		else{
			curJ++;
		}
		if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
			AudioSource.PlayClipAtPoint(moveClip, transform.position);
		}
	}
	
	/// <summary>
	/// Rotates by switching to the next orientation id. If that shape collides, the anchor steps
	/// one column left; if the current shape fits there, rotation is retried from the new spot, and
	/// otherwise the step is undone.
	/// </summary>
	public void goCircle(){
		int id=GetNextObjectId(curObjectId);
		int[] values=GetTetrisValue(id);
		
		for(int i=0;i<4;i++){
			int temp=values[i];
			int gridI=curI-(temp/4);
			int gridJ=curJ+(temp%4);
			if(gridObjects[gridI,gridJ]!=null){
				curJ--;
				if(canMove()){
					resetPosition();
					goCircle();
				}
				else{
					curJ++;
				}
				return;
			}
		}
		
		curObjectId=GetNextObjectId(curObjectId);
		
		int[] vls=GetTetrisValue(curObjectId);
		int maxJ=curJ;
		int minI=curI;
		
		for(int i=0;i<4;i++){
			int temp=vls[i];
			int gridI=curI-(temp/4);
			int gridJ=curJ+(temp%4);
			if(maxJ<gridJ){
				maxJ=gridJ;
			}
			if(minI>gridI){
				minI=gridI;
			}
		}
		
		// Shifts the anchor so the rightmost cell ends in column 10; for example, maxJ 11 gives
		// curJ-1.
		if(maxJ>=numW-1){
			curJ=curJ+(int)numW-maxJ-2;
		}
		// A cell at row 0 or below lifts the anchor so the lowest cell lands on row 1.
		if(minI<=0){
			curI=curI-minI+1;
		}
		
		resetPosition();
		if(PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L")).CompareTo(EncryptManager.getInstance().decode("PAAaFA=="))==0){
			AudioSource.PlayClipAtPoint(rotageClip, transform.position);
		}
	}
}
