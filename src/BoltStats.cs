/*
 * A pooled pickup that LevelManager places on platforms. GetMe counts the pickup, detaches the
 * bolt and starts MoveOffScreen. One second later BackToParent adds the bolt to PlayerStats,
 * reattaches it and clears isBeingUsed. The coroutine sees that on its next pass and calls
 * ResetMe, which returns the bolt to its original parent's position and frees it for reuse.
 */
using UnityEngine;
using System.Collections;

public class BoltStats : MonoBehaviour 
{
	/// <summary>
	/// Incremented on every pickup; nothing in this class resets it.
	/// </summary>
	public static int s_eggGetCount = 0;
    Transform m_origParent;
    Transform m_myTrans;
    public bool isBeingUsed;
    public bool isGotten;
	void Start ()
    {
        isBeingUsed = false;
        m_myTrans = transform;
        m_origParent = m_myTrans.parent;
    }
    public void ResetMe ()
    { 
        StopCoroutine("MoveOffScreen");
        isGotten = false;
        isBeingUsed = false;
        m_myTrans.parent = m_origParent;
        m_myTrans.position = m_origParent.position;
    }

    public void GetMe ()
    {
        AchievementListener.instance.AddAchievementValue(1, AchievementListener.eAchievementCheckers.ACH_BOLTS); 
        isGotten = true;
        s_eggGetCount ++;
        SoundManager.PlayCollectMoneySfx();

        m_myTrans.parent = null;
        Invoke("BackToParent", 1);
        StartCoroutine("MoveOffScreen");
    }

    void BackToParent ()
    {
        PlayerStats.AddBolt();
        m_myTrans.parent = m_origParent;
        isBeingUsed = false;
    }

    /// <summary>
    /// The step limit each frame is fixedDeltaTime * 100 / timer, so the bolt speeds up as timer
    /// shrinks; with fixedDeltaTime 0.02, the first step is about 0.67 units (2 / 2.98).
    /// </summary>
    IEnumerator MoveOffScreen ()
    {
        var camTrans = Camera.main.transform;
        float timer = 3;
        while(true)
        {
            if(!isBeingUsed)
            {
                ResetMe();
                break;
            }
            if(!isGotten)
            {
                ResetMe();
                break;
            }
            yield return new WaitForEndOfFrame();
            timer -= Time.fixedDeltaTime;
            if(timer == 0)
            {
                break;
            }
            //move towards the top left of the screen
            m_myTrans.position = Vector3.MoveTowards(m_myTrans.position, camTrans.position + (camTrans.up * 40) + (camTrans.right * -30),  Time.fixedDeltaTime * 100 / timer);
        }
        ResetMe();
    }
}
