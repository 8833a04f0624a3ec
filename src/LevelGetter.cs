/*
 * At start, walks the children of this object, records each child's horizontal offset, local
 * position and scale as a LevelData entry, and saves the container as an XML file named after the
 * current level under the Resources data folder. Children are looked up by numeric name, with
 * child x+1 measured against child x.
 */
using UnityEngine;
using System.IO;

public class LevelGetter : MonoBehaviour
{
    private LevelContainer lcd = new LevelContainer();
    public static string LEVEL_BUILD_PATH;

    void Start()
    {
        LEVEL_BUILD_PATH = Application.dataPath + "/Resources/Xml Data";

        int childCount = transform.childCount;
        for (int x = 0 ; x < childCount; x ++)
        {
            Transform child = transform.FindChild("" + (x+1));
            
            LevelData levelData = new LevelData();
            // Every entry is given floor 1.
            levelData.level = 1;

            Transform bg = transform.FindChild("" + x);

            // On the first pass x is 0 and no child "0" is found, so child "1" is measured against
            // itself and its posX comes out as 0.
            if (bg == null)
                bg = transform.FindChild ("1");

            levelData.posX = Mathf.Abs(child.position.x - bg.position.x);

            levelData.posY = child.localPosition.y;
            levelData.posZ = child.localPosition.z;
            levelData.scaleX = child.localScale.x;
            levelData.scaleY = child.localScale.y;
            levelData.scaleZ = child.localScale.z;

            lcd.LevelData.Add(levelData);
        }

        lcd.Save(Path.Combine(LEVEL_BUILD_PATH, 
        "lvl" + GameManager.s_currentLevel + ".xml"));
    }
}
