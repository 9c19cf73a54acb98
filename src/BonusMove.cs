using UnityEngine;

public class BonusMove : MonoBehaviour {

	// iTween calls this when the bonus digit has floated up
	void bonusEnd () {
		Destroy(gameObject);
	}
}
