/*
 * Rotates the object by speed degrees per second in LateUpdate, either every frame or only on
 * frames when its x position moved more than treshhold since the previous frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class Rotator : MonoBehaviour {

public Vector3 speed;

public float treshhold; 
public bool AlwaysRotate;

Transform tr;

 Vector3 lastPos;
private void Awake() {
   // GetComponentInParent checks this object first, so tr is this object's own Transform.
   tr = GetComponentInParent<Transform>(); 
}
void Start () {
  lastPos = tr.position;
}

void LateUpdate(){
 if(AlwaysRotate){
transform.Rotate( Time.deltaTime*speed);
 } else {
     if(posHasChanged()){
        transform.Rotate( Time.deltaTime *speed);
     } 
 }
 // lastPos is updated every frame, so movement is compared frame to frame and not summed.
 lastPos = tr.position;
}

bool posHasChanged(){
    if ( Mathf.Abs((tr.position - lastPos).x)>treshhold  ) {
       return true;
    }
    return false;
}
}
