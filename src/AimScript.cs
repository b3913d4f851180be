/*
 * Faces Target once at start, then every frame in LateUpdate, after the Animator has posed the
 * skeleton, points the chest bone at Target and adds the Offset rotation on top.
 */
using UnityEngine;

public class AimScript : MonoBehaviour {

  public Transform Target;
  public Vector3 Offset;
  public GameObject camera;
  public Animator anim;
  public Transform spine;

	void Start () {
		transform.LookAt(Target.position);	
        anim = GetComponent<Animator>();
        spine = anim.GetBoneTransform(HumanBodyBones.Chest);
	}


    void LateUpdate ()
    {
        spine.LookAt(Target.position);
        spine.rotation = spine.rotation * Quaternion.Euler(Offset);
	}

}
