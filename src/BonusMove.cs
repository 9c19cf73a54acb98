using UnityEngine;

// Manager adds it to each bonus digit
public class BonusMove : MonoBehaviour {
}
