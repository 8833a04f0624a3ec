/*
 * Holds an index and a list of background materials set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpChangeBg : MonoBehaviour
{
    public int index;
    public List<Material> bg = new List<Material>();
}
