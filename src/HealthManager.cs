using UnityEngine;

public class HealthManager : MonoBehaviour {

    public int maxHealth;
    public int health;

    // Use this for initialization
    void Start () {
        // Starting health defines the maximum.
        maxHealth = health;
	}

}
