/*
 * On demand, copies PlayerStats money and level into two text labels.
 */
using UnityEngine;

public class EggQuantityManager : MonoBehaviour
{
	public TextMesh normalQty;
	public TextMesh levelQty;

	public void UpdateEggQuantity ()
	{
		normalQty.text = "" + PlayerStats.s_money;
		levelQty.text = "" + PlayerStats.s_level;
	}
}
