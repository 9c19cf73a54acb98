/*
 * Builds the game's touch and mouse controls by raycasting screen points into the scene and
 * matching the hit object's name prefix to a button. Held touches drive Manager's move methods at
 * a limited repeat rate, and releases clear that delay. Single clicks toggle pause or leave the
 * scene. Per-button timers and release flags carry across frames. The static isNew flag is shared
 * with Manager.goDown.
 */
using UnityEngine;

public class Control : MonoBehaviour
{

	/// <summary>
	/// Start looks this up by name, so any value set in the Inspector is replaced. Its boolean
	/// parameter holds the pause state that the tap handler toggles.
	/// </summary>
	public Animator prAnimator;
	public GameObject pauseBtn;
	
	public Sprite spritePause;
	public Sprite spritePlay;
	
	/// <summary>
	/// Seconds since each button last fired. Update adds Time.deltaTime to all four every frame,
	/// and a fire resets only its own counter.
	/// </summary>
	private float deltaTimeLeft;
	private float deltaTimeRight;
	private float deltaTimeCircle;
	private float deltaTimeDown;
	
	/// <summary>
	/// Set when a touch is released over the matching button, so the next press fires at once
	/// instead of waiting for its delay. Cleared when that button fires.
	/// </summary>
	private bool isUpLeft;
	private bool isUpRight;
	private bool isUpCircle;
	private bool isUpDown;
	
	/// <summary>
	/// Manager.goDown sets this when a piece locks. While it is true, held presses on the down
	/// button are ignored until a release over that button clears it.
	/// </summary>
	public static bool isNew=false;
	
	void Start ()
	{
		prAnimator=GameObject.Find(EncryptManager.getInstance().decode("OBMaAg4wOhccBAYK")).GetComponent<Animator>();
	}
	
	void Update ()
	{
		deltaTimeLeft+=Time.deltaTime;
		deltaTimeRight+=Time.deltaTime;
		deltaTimeCircle+=Time.deltaTime;
		deltaTimeDown+=Time.deltaTime;
		
		// Escape loads the same level as the exit button handled further down.
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.LoadLevel(EncryptManager.getInstance().decode("BRMGHzgMOhcKHw=="));
		}
	
		// Held-button repeat: while the primary button is down, each current touch is raycast, and
		// any button it hits may fire once its own delay has passed. Left and right repeat every
		// 0.2 s and rotate every 0.3 s. The down threshold is tiny, so down fires on almost every
		// frame it is held.
		if(Input.GetMouseButton(0)){
			RaycastHit hit ;
			for(int i=0;i<Input.touches.Length;i++){
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches[i].position.x,Input.touches[i].position.y));
				if(Physics.Raycast(ray,out hit,Mathf.Infinity)){
					if(hit.transform != null){
						// A hit on an object whose Renderer is disabled returns from Update
						// entirely. This skips the remaining touches and the release and tap
						// checks for this frame.
						if(!hit.transform.gameObject.GetComponent<Renderer>().enabled) return;
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("LB0YHw=="))){
							if(deltaTimeDown >= 1e-19 || isUpDown){
								if(!isNew){
									deltaTimeDown=0;
									isUpDown=false;
									Manager.Instance().goDown();
								}
							}
						}
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("JBcJBQ=="))){
							if(deltaTimeLeft >= 0.2 || isUpLeft){
								deltaTimeLeft=0;
								isUpLeft=false;
								
								Manager.Instance().goLeft();
							}
						}
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("OhsIGR8="))){
							if(deltaTimeRight >= 0.2 || isUpRight){
								deltaTimeRight=0;
								isUpRight=false;
								
								Manager.Instance().goRight();
							}
						}
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KxsdEgcK"))){
							if(deltaTimeCircle >= 0.3 || isUpCircle){
								deltaTimeCircle=0;
								isUpCircle=false;
								
								Manager.Instance().goCircle();
							}
						}
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KhMMGgwdJwcBFTQbKRADFA=="))){
							// This acts only while Manager reports the game ended. It clears the
							// flag and loads a level, then returns so nothing later in the frame
							// runs.
							if(Manager.Instance().isEndGame){
								Manager.Instance().isEndGame=false;
								Application.LoadLevel(EncryptManager.getInstance().decode("DxMCFDgMOhcKHw=="));
								return;
							}
						}
					}
				}
			}
		}
		// Release pass: marks each button under the touches so its next press is not delayed. A
		// release over the down button also clears isNew.
		if(Input.GetMouseButtonUp(0)){
			RaycastHit hit ;
			for(int i=0;i<Input.touches.Length;i++){
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.touches[i].position.x,Input.touches[i].position.y));
				if(Physics.Raycast(ray,out hit,Mathf.Infinity)){
					if(hit.transform != null){
						if(!hit.transform.gameObject.GetComponent<Renderer>().enabled) return;
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("LB0YHw=="))){
							isUpDown=true;
							isNew=false;
						}
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("JBcJBQ=="))){
							isUpLeft=true;
						}
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("OhsIGR8="))){
							isUpRight=true;
						}
						
						if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KxsdEgcK"))){
							isUpCircle=true;
						}
					}
				}
			}
		}
		
		// Single taps use the mouse position rather than touches. They handle the pause toggle and
		// the exit button once per press.
		if(Input.GetMouseButtonDown(0)){
			RaycastHit hit ;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit,Mathf.Infinity)){
				if(hit.transform != null){
					if(!hit.transform.gameObject.GetComponent<Renderer>().enabled) return;
					
					if(hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("OBMaAg4wOhccBAYK"))){
						//pause
						if(prAnimator.GetBool(EncryptManager.getInstance().decode("IQE/EB4cLRY="))){
							prAnimator.SetBool(EncryptManager.getInstance().decode("IQE/EB4cLRY="),false);
							Manager.Instance().isPaused=false;
							AudioSource.PlayClipAtPoint(Manager.Instance().unPauseClip,transform.position);
							pauseBtn.GetComponent<SpriteRenderer>().sprite=spritePause;
						}
						else{
							prAnimator.SetBool(EncryptManager.getInstance().decode("IQE/EB4cLRY="),true);
							Manager.Instance().isPaused=true;
							AudioSource.PlayClipAtPoint(Manager.Instance().pauseClip,transform.position);
							// Pausing shows an interstitial, requests the next one and swaps the
							// button to the play sprite.
							SocialManager.Instance.ShowInterstitialAds();
							SocialManager.Instance.RequestInterstitial();
							pauseBtn.GetComponent<SpriteRenderer>().sprite=spritePlay;
						}
					}
					else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("LQoGBQ=="))){
						SocialManager.Instance.ShowInterstitialAds();
						SocialManager.Instance.RequestInterstitial();
						Application.LoadLevel(EncryptManager.getInstance().decode("BRMGHzgMOhcKHw=="));
						SocialManager.Instance.ShowBanner();
					}
				}
			}
		}
	}
}
