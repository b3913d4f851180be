/*
 * Scales a health bar's x to the current share of the starting health and turns it toward the main
 * camera each physics step; e.g. 40 of 100 gives x scale 0.4. The HealthManager sits two levels
 * up, on the grandparent, and the bar destroys itself once health reaches zero.
 */
using UnityEngine;

public class EnemyHealthBarScript : MonoBehaviour {

    public GameObject mainCam;
    public int maxHealth;
	public int health;
    public Transform myTransform;
    public HealthManager hm;
    public Vector3 healthScale;



    // Use this for initialization
    void Start () {
        myTransform = GetComponent<Transform>();
        hm = transform.parent.transform.parent.GetComponent<HealthManager>();
        maxHealth = hm.health;
        health = hm.health;
        mainCam = GameObject.FindGameObjectWithTag("MainCamera");
    }
	
	void FixedUpdate () {

		if (health > 0)
		{
            health = hm.health;
            healthScale = new Vector3((float)health / maxHealth , 1, 1);
            myTransform.localScale = healthScale;

            myTransform.LookAt(mainCam.transform);
        }
		else
		{
			Destroy (gameObject);
		}
	}
}
