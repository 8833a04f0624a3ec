/*
 * Keeps three endless layers of pooled platforms ahead of the camera. During play, each Update
 * takes at most one platform per layer that has fallen far enough behind the camera and moves it
 * to the right edge of that layer's last placed platform. It resets the bolts that platform
 * carried and scatters free bolts from a shared pool onto it. CheckGetBolts then collects any
 * placed bolt near the player. Players below level 5 or 10 lose the upper layers and part of the
 * bolt pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour 
{
	public GameObject bolt;
    public List<GameObject> groundPlatforms = new List<GameObject>();
    public List<GameObject> levitatingPlatforms = new List<GameObject>();
    public List<GameObject> levitatingPlatforms2 = new List<GameObject>();
    public List<BoltStats> bolts = new List<BoltStats>();
    
    
    Transform player;
    Transform m_cameraTrans;
    
    float m_origY;
    
    /// <summary>
    /// The rightmost platform of each layer; Awake takes the last list entry as the start, so every
    /// list must be non-empty before Awake, even the lists it clears afterwards.
    /// </summary>
    GameObject m_lastGroundPlatform;
    GameObject m_lastLevitatingPlatform;
    GameObject m_lastLevitatingPlatform2;
    
    /// <summary>
    /// Clones the template bolt 20 times as its siblings; the template itself is not in the pool.
    /// </summary>
    void CreateBolts ()
    {
    	for (int i = 0; i < 20; i++)
		{
			var go = Instantiate(bolt) as GameObject;
			bolts.Add(go.GetComponent <BoltStats>());
			go.transform.parent = bolt.transform.parent;
			go.name = "bolt"+i;
		}
    }
	void Awake ()
    {
        m_lastGroundPlatform = groundPlatforms[groundPlatforms.Count - 1];
        m_lastLevitatingPlatform = levitatingPlatforms[levitatingPlatforms.Count - 1];
        m_lastLevitatingPlatform2 = levitatingPlatforms2[levitatingPlatforms2.Count - 1];
        
        m_origY = m_lastGroundPlatform.transform.position.y;
        m_cameraTrans = Camera.main.transform;
        			
        bool noLevitating = false;
        if(PlayerStats.s_level < 5)
        {
        	noLevitating = true;
        }
        bool noLevitating2 = false;
        if(PlayerStats.s_level < 10)
        {
        	noLevitating2 = true;
        }
        
        CreateBolts();

        // Each disabled layer drops 5 bolts from the pool list: below level 5 both layers go and
        // 10 of 20 remain, levels 5 to 9 keep 15, and level 10 and up keep all 20. Dropped bolts
        // stay in the scene but are never placed or checked.
        if(noLevitating)
        {
        	levitatingPlatforms.Clear();
        	bolts.RemoveRange(0, 5);
        }
        if(noLevitating2)
        {
        	levitatingPlatforms2.Clear();
        	bolts.RemoveRange(0, 5);
        }
        
	}
	
	/// <summary>
	/// Tints the background by clothes index 0 to 5; any other index leaves the colour as it is.
	/// </summary>
	void ChangeBgColor ()
	{
		var bg = transform.FindChild("gameholder").FindChild("bg1").FindChild("bg").GetComponent <SpriteRenderer>();
		switch (PlayerStats.s_currentClothes) 
		{
			case 0:
				bg.color = Color.white;
			break;
				
			case 1:
				bg.color = new Color(1f, 0.85f, 0);
			break;
		
			case 2:
				bg.color = new Color(0, 1f, 1);
			break;
		
			case 3:
				bg.color = new Color(0, 1f, 0.3f);
			break;
		
			case 4:
				bg.color = new Color(1f, 0.3f, 0.3f);
			break;
		
			case 5:
				bg.color = new Color(0.25f, 0.25f, 0.25f);
			break;
		}
	}
	void Start ()
	{
		player = GameObject.FindWithTag ("Player").transform.GetChild (0).transform;
		
		ChangeBgColor();
	}
    /// <summary>
    /// A ground platform more than 40 units left of the camera moves to the right bound of the
    /// current tail and becomes the new tail; the break limits this to one platform per frame.
    /// </summary>
    void UpdateGround ()
    {

        foreach (GameObject go in groundPlatforms)
        {
            if ((go.transform.position.x - m_cameraTrans.position.x) < -40)
            {
                float x = m_lastGroundPlatform.GetComponent<SpriteRenderer>().bounds.max.x;
				// Integer Random.Range excludes its upper bound, so this is a 50% chance of a
				// raised platform between y -13 and -7 instead of the base height.
				bool isHighPlatform = (Random.Range(0, 2) == 0);
				go.transform.position = new Vector3(x, isHighPlatform ? Random.Range(-13f, -7f) : m_origY, go.transform.position.z);
                m_lastGroundPlatform = go;
                RemoveOldBolts(go);
                AddBolts(go, 10, 5);

                break;
            }
        }
    }
    void UpdateLevitate ()
    {
        foreach (GameObject go in levitatingPlatforms)
        {
            if ((go.transform.position.x - m_cameraTrans.position.x) < -30)
            {
				
                float x = m_lastLevitatingPlatform.GetComponent<SpriteRenderer>().bounds.max.x;
				
				bool isLeveling = (Random.Range(0, 2) == 0);
				// Half the time the platform abuts the tail; otherwise a gap of 40 to 50 units is
				// left.
				float prevX = x + ( isLeveling ? 0 : Random.Range(40f, 50f)); 
                float y = Random.Range(1f, 5f);
                
                go.transform.position = new Vector3(prevX, y, go.transform.position.z);

                m_lastLevitatingPlatform = go;
                
                RemoveOldBolts(go);
                AddBolts(go, 5, 3);
                break;

            }
        }
    }
    
    void UpdateLevitate2 ()
    {
        foreach (GameObject go in levitatingPlatforms2)
        {
            if ((go.transform.position.x - m_cameraTrans.position.x) < -30)
            {
                float x = m_lastLevitatingPlatform2.GetComponent<SpriteRenderer>().bounds.max.x;
				
				bool isLeveling = (Random.Range(0, 2) == 0);
				float prevX = x + ( isLeveling ? 0 : Random.Range(40f, 50f)); 
                float y = Random.Range(12f, 17f);

                go.transform.position = new Vector3(prevX, y, go.transform.position.z);

                m_lastLevitatingPlatform2 = go;

                RemoveOldBolts(go);
                // A chance of 2 picks each free bolt one time in two.
                AddBolts(go, 2, 3);
                break;

            }
        }
    }
    /// <summary>
    /// ResetMe moves each bolt off the platform, so the next bolt shifts to child 0, and the count
    /// is read once before the loop. Every child is assumed to carry BoltStats.
    /// </summary>
    void RemoveOldBolts (GameObject p_go)
    {
        for (int i = 0, count = p_go.transform.childCount; i < count; i ++)
        {
            p_go.transform.GetChild(0).GetComponent <BoltStats>().ResetMe();
        }
    }
    /// <summary>
    /// Each free bolt is picked with a 1 in p_chance chance (1 in 10 on ground) and placed at a
    /// random x at least 1 unit inside the platform's bounds, p_height above it; after each
    /// placement there is a 50% chance to stop.
    /// </summary>
    void AddBolts (GameObject p_go, int p_chance, float p_height)
    {
        foreach (BoltStats child in bolts)
        {
            if (child.isBeingUsed)
            {
                continue;
            }
            else if(Random.Range(0, p_chance) == 0)
            {
                var bounds = p_go.renderer.bounds;
                child.transform.position = new Vector3(Random.Range(bounds.min.x + 1, bounds.max.x - 1 ), p_go.transform.position.y + (p_go.transform.up.y * p_height),child.transform.position.z);
                child.isBeingUsed = true;
                child.transform.parent = p_go.transform;
                if(Random.Range(0, 2) == 0)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picked-up bolts keep isBeingUsed until BackToParent clears it, so the isGotten check stops
    /// them from being collected twice; a pickup needs a 2D distance under 2 units.
    /// </summary>
    void CheckGetBolts ()
    {
        foreach (BoltStats child in bolts)
        {
            if(!child.isBeingUsed)
            {
                continue;
            }
            if (child.isGotten)
            {
                continue;
            }

            
            if (Vector2.Distance(child.transform.position, player.position) < 2)
            {
                child.GetMe();
            }
        }
    }
    /// <summary>
    /// Runs only in STATE_PLAY, recycling the layers before checking pickups.
    /// </summary>
    void Update ()
    {
        if(GameManager.s_state != GameManager.STATE_PLAY)
        {
            return;
        }
        UpdateGround();
        UpdateLevitate();
        UpdateLevitate2();

        CheckGetBolts();
    }

}
