/*
 * Moves a CharacterController back and forth across the XZ plane inside a box centred on x = 0 and
 * on the starting z, and turns it to face where it is going. Start caches the transform,
 * controller and starting z, and Update relies on them. Each frame Update flips the sign of moveX
 * or moveY when the object passes a bound or, through OnTriggerEnter, touches a "stageObj"
 * collider. It then moves by a constant speed and calls FaceMovementDirection. moveY drives the z
 * axis, not y.
 */
using UnityEngine;

[System.Serializable]
public class ConHuman : MonoBehaviour {

    public float speed = 1.0f;                                // プレイヤーのスピード

    private Transform thisTransform;                    // 自分（プレイヤー）のコンポーネントの情報
    public CharacterController character;               // プレイヤーキャラコンポーネント
    private Vector3 velocity;                           // 実際にプレイヤーを移動させるベクトル

    public float moveX = 5.0f;
    public float moveY = 0.0f;
    public int moveLimitX = 25;
    public int moveLimitZ = 5;
    private int offsetZ;

    // 障害物に当たったとき
    public virtual void  OnTriggerEnter ( Collider col  ){
        // Flipping both signs reverses the object along its current path.
        if ( col.tag == "stageObj" ){
            moveX *= -1;
            moveY *= -1;
        }
    }

    // Use this for initialization
    public virtual void  Start (){
        thisTransform = (Transform) GetComponent( typeof(Transform) );
        character = (CharacterController) GetComponent( typeof(CharacterController) );
        // The cast truncates the starting z, so a start at z = 2.7 centres the z band on 2.
        offsetZ = (int)thisTransform.position.z;
    }

	// Update is called once per frame
	public virtual void  Update (){
		// 初期化
		Vector3 velo = new Vector3( moveX, 0, moveY );
		Vector3 pos;

        if (thisTransform.position.x > moveLimitX)
        {
                moveX *= -1;
                pos = thisTransform.position;
                // The object is snapped one unit inside the bound, so with moveLimitX 25 it is
                // placed at x = 24.
                pos.x = moveLimitX - 1;
                thisTransform.position = pos;
        }
        else if (thisTransform.position.x < (-1 * moveLimitX))
        {
                moveX *= -1;
                pos = thisTransform.position;
                pos.x = (-1 * moveLimitX) + 1;
                thisTransform.position = pos;
        }
        if (thisTransform.position.z > moveLimitZ + offsetZ)
        {
                moveY *= -1;
                pos = thisTransform.position;
                pos.z = moveLimitZ - 1 + offsetZ;
                thisTransform.position = pos;
        }
        else if (thisTransform.position.z < (-1 * moveLimitZ) + offsetZ)
        {
                moveY *= -1;
                pos = thisTransform.position;
                pos.z = (-1 * moveLimitZ) + 1 + offsetZ;
                thisTransform.position = pos;
        }

		// 移動系
		velo.y = 0;
		// Normalizing keeps only the direction; if moveX and moveY are both zero the vector stays
		// zero and the object does not move.
		velo.Normalize();
		
		Vector2 xyAbs = new Vector2( Mathf.Abs(moveX), Mathf.Abs(moveY) );
		// Speed is speed times the larger of |moveX| and |moveY|, so moveX 5 and moveY 0 give
		// (1,0,0) × 1 × 5 = 5 units per second.
		velo *= speed * ( xyAbs.x <= xyAbs.y ? xyAbs.y : xyAbs.x );
		
		velo += velocity;
		velo *= Time.deltaTime;
		
		character.Move( velo );
		
		// The extra velocity is cleared once the controller reports ground contact.
		if ( character.isGrounded ) velocity = Vector3.zero;
		
		// プレイヤーの向く方向を、自分が移動する向きにする
		FaceMovementDirection();
	}

	// プレイヤーの向きを移動方向に変える
	public virtual void  FaceMovementDirection (){
		Vector3 horizontalVelocity = character.velocity;
		horizontalVelocity.y = 0;
		
		// The 0.1 threshold skips turning when there is almost no horizontal motion, which also
		// avoids normalizing a zero vector.
		if ( horizontalVelocity.magnitude > 0.1f ) thisTransform.forward = horizontalVelocity.normalized;
	}

}
