/*
 * Scrolls the camera right during play at a speed that rises every second. It then pulls the
 * camera along so the player stays within 5 units of it horizontally and vertically, and never
 * lowers it below y 1.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour {

    public Controls playerControls;
    float speedIncrementOverTime;
    
    float m_speed;
    Transform myTrans;
    Transform playerBody;
    
    float m_distCharToCam;
    float m_distCharToCam2;
    void Start ()
    {
        myTrans = transform;
        playerBody = playerControls.animator.transform;

        m_distCharToCam = 5;
        m_distCharToCam2 = 5;
        m_speed = 13; 
        speedIncrementOverTime = 0.3f;

        // Speed starts at 13 units per second and gains 0.3 for each second of play, reaching 16
        // after 10 seconds.
        InvokeRepeating("MoveForward", 0, 1);
    }

    void MoveForward ()
    {
        if(GameManager.s_state != GameManager.STATE_PLAY)
        {
            return;
        }
        m_speed += speedIncrementOverTime;
    }

    void Update () 
    {
        if(GameManager.s_state != GameManager.STATE_PLAY)
            {
                return;
            }
        
        // Move camera to direction
        myTrans.position = Vector3.MoveTowards(myTrans.position, myTrans.position + myTrans.right, Time.deltaTime * m_speed);
        
        
        //check camera right
        float playerDistFromViewCam = myTrans.position.x - playerBody.position.x;
        
        // If the player is more than 5 units ahead, the camera jumps to keep exactly 5; camera x 0
        // and player x 7 give a new camera x of 2.
        if(playerDistFromViewCam < -m_distCharToCam)
        {
            myTrans.position = new Vector3(myTrans.position.x - (playerDistFromViewCam + m_distCharToCam), myTrans.position.y, myTrans.position.z);
        }
        
        
        float playerDistFromViewCamY = myTrans.position.y - playerBody.position.y;
        
        if(playerDistFromViewCamY < -(m_distCharToCam))
        {
            myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y - (playerDistFromViewCamY + m_distCharToCam), myTrans.position.z);
        }
        else if(playerDistFromViewCamY > m_distCharToCam2)
        {
            // Camera y 10 and player y 2 give 7, leaving the player 5 below; results under 1 are
            // raised to 1.
            float usedValue = (myTrans.position.y - (playerDistFromViewCamY - m_distCharToCam2));
            if(usedValue < 1)
            {
                usedValue = 1;
            }
            myTrans.position = new Vector3(myTrans.position.x, usedValue, myTrans.position.z);
        }
        
    }

}
