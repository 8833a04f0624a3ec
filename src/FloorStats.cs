/*
 * Holds a single public isDone flag and has no behaviour of its own.
 */
using UnityEngine;

public class FloorStats : MonoBehaviour 
{
    public bool isDone;
	
}
