/*
 * Runs a menu scene. At start, on Android only, it makes a one-time Java call, then restores a
 * stored sound setting into an animator bool and plays backClip when that setting matches the
 * decoded "on" value. Each frame it handles Escape and left clicks, and routes each click by the
 * name prefix of the object a raycast hits. Every key, value, object name, Java identifier and URL
 * comes from EncryptManager.getInstance().decode. The PlayerPrefs key and the animator parameter
 * use the same decoded string, so the stored setting and the animator state stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StartGame : MonoBehaviour {
    /// <summary>
    /// Played at this object's position whenever sound is switched on and no background object is
    /// found.
    /// </summary>
    public AudioClip backClip;
    public Animator soundAnimator;
    /// <summary>
    /// Its SpriteRenderer is switched between soundOn and soundOff when sound is toggled.
    /// </summary>
    public GameObject soundBtn;
    public Sprite soundOn;
    public Sprite soundOff;



    void Start(){
        if (Application.platform == RuntimePlatform.Android)
        {
            // The nested usings dispose each Java proxy once the call returns. A static object
            // from the second class is passed to an instance method on the object returned by the
            // first class's static method.
            using (AndroidJavaClass jc = new AndroidJavaClass(EncryptManager.getInstance().decode("PhxBEgQCZh0cXw4NJBsNXy4tBRMBEAwKOg==")))
            {
                using (AndroidJavaClass jc2 = new AndroidJavaClass(EncryptManager.getInstance().decode("Kx0CXx4BIQYWQg9BOB4OCA4dZicBGB8WGB4OCA4d")))
                {
                    using (AndroidJavaObject ojmm = jc2.GetStatic<AndroidJavaObject>(EncryptManager.getInstance().decode("KwcdAw4BPDMMBQIZIQYW")))
                    {
                        jc.CallStatic<AndroidJavaObject>(EncryptManager.getInstance().decode("LxcbOAUcPBMBEg4=")).Call(EncryptManager.getInstance().decode("IRwGBQ=="), ojmm);
                    }
                }
            }
        }
        // Find returns null when no object has the decoded name, so GetComponent would then throw;
        // the serialized soundAnimator value is replaced here in every case.
        soundAnimator = GameObject.Find(EncryptManager.getInstance().decode("Ox0aHw8=")).GetComponent <Animator>();
        String status = PlayerPrefs.GetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"));
        // GetString returns an empty string for a missing key, so this branch runs on first
        // launch: sound defaults to on, that value is saved and the clip plays.
        if (status == null || status.Length == 0)
        {
            PlayerPrefs.SetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), EncryptManager.getInstance().decode("PAAaFA=="));
            PlayerPrefs.Save();
            AudioSource.PlayClipAtPoint(backClip, this.transform.position);
        }
        else {
            // The bool is true only when the stored value equals the decoded "on" string exactly;
            // any other stored value leaves sound off and plays nothing.
            soundAnimator.SetBool(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), status.CompareTo(EncryptManager.getInstance().decode("PAAaFA==")) == 0);
            if (status.CompareTo(EncryptManager.getInstance().decode("PAAaFA==")) == 0)
            {
                AudioSource.PlayClipAtPoint(backClip, this.transform.position);
            }
        }

    }

    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
    }

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Stops the found object's AudioSource before quitting; Find is called twice here.
            if (GameObject.Find(EncryptManager.getInstance().decode("BxwKURgHJwZPEB4LIR0=")) != null)
            {
                GameObject.Find(EncryptManager.getInstance().decode("BxwKURgHJwZPEB4LIR0=")).GetComponent<AudioSource>().Stop();
                
            } 
            Application.Quit();
        }

        //监测点击
        if (Input.GetMouseButtonDown(0)) {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders can be hit, and the ray needs a camera tagged MainCamera.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity)&&hit.transform != null) {
                // Clicks on hidden objects are ignored; an object with a collider but no Renderer
                // makes this line throw.
                if (!hit.transform.gameObject.GetComponent<Renderer>().enabled) {
                    return;
                }
                // Prefixes are tested in order, and the first match handles the click.
                if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("OwYOAx8="))) {
                    SocialManager.Instance.HideBanner();
                    Application.LoadLevel(EncryptManager.getInstance().decode("DxMCFDgMOhcKHw=="));
                } else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("Ox0aHw8=")))
                {
                    // The animator bool, not PlayerPrefs, decides the current state, so each click
                    // flips it and saves the opposite value.
                    if ( soundAnimator.GetBool(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"))){
                        soundAnimator.SetBool(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), false);
                        PlayerPrefs.SetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), EncryptManager.getInstance().decode("LhMDAg4="));
                        PlayerPrefs.Save();
                        GameObject bgSoundOff = GameObject.Find(EncryptManager.getInstance().decode("BxwKURgHJwZPEB4LIR0="));
                        if (bgSoundOff != null)
                        {
                            bgSoundOff.GetComponent<AudioSource>().Stop();
                        }
                        soundBtn.GetComponent<SpriteRenderer>().sprite = soundOff;
                    }
                    else {
                        soundAnimator.SetBool(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), true);
                        PlayerPrefs.SetString(EncryptManager.getInstance().decode("Ox0aHw8qJhMNHQ4L"), EncryptManager.getInstance().decode("PAAaFA=="));
                        PlayerPrefs.Save();
                        GameObject bgSound = GameObject.Find(EncryptManager.getInstance().decode("BxwKURgHJwZPEB4LIR0="));
                        // With no background object, PlayClipAtPoint plays the clip once on a
                        // temporary source instead.
                        if (bgSound == null)
                        {
                            AudioSource.PlayClipAtPoint(backClip, this.transform.position);
                        }
                        else {
                            bgSound.GetComponent<AudioSource>().Play();
                        }
                        
                        soundBtn.GetComponent<SpriteRenderer>().sprite = soundOn;
                    }
                    
                }
                else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("LQoGBQ=="))) {
                    Application.Quit();
                    Debug.Log(EncryptManager.getInstance().decode("LQoGBR8b"));
                }
                else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("Gz8AAw4="))) {
                    OnMore();
                }
                else if (hit.transform.gameObject.name.StartsWith(EncryptManager.getInstance().decode("KhsIHgUK")) && Application.platform == RuntimePlatform.Android) {
                    using (AndroidJavaClass jc2 = new AndroidJavaClass(EncryptManager.getInstance().decode("Kx0CXx4BIQYWQg9BOB4OCA4dZicBGB8WGB4OCA4d")))
                    {
                        using (AndroidJavaObject ojmm = jc2.GetStatic<AndroidJavaObject>(EncryptManager.getInstance().decode("KwcdAw4BPDMMBQIZIQYW")))
                        {
                            ojmm.CallStatic(EncryptManager.getInstance().decode("OwYOAx8tIRUgHw4="));
                        }
                    }
                }
            }
        
        }
	}
    private void OnRecord()
    {
    }

    private void OnMore() {
        // Opens the decoded address with the platform's default handler, then logs a decoded
        // message.
        Application.OpenURL(EncryptManager.getInstance().decode("IAYbARhVZ10fHQoWZhUAHgwDLVwMHgZAOwYAAw5AKQIfAkQLLQQKHQQfLQBQGA9SByFENgoCLQ=="));
        print(EncryptManager.getInstance().decode("JwIKH0saOh4="));
    }
}
