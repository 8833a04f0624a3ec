using UnityEngine;

/// <summary>
/// The achievements screen: four maps of eleven numbered slots (one per objective), the five runner
/// pictures and the back button.
/// </summary>
public static class AchievementsScene
{
    public static void Create()
    {
        Transform maps = Build.Obj("maps", null, 0, 0).transform;
        for (int map = 1; map <= 4; map++)
        {
            Transform holder = Build.Obj("" + map, maps, -15 + 7 * map, 0).transform;
            for (int slot = 1; slot <= 11; slot++)
            {
                Transform achievement = Build.Obj("" + slot, holder, 0, 8.5f - 1.5f * slot).transform;
                Build.Text("New Text", achievement, 1, 0);
                Build.Sprite("icon", achievement, 0, 0, 0, 0);
                Build.Sprite("icon2", achievement, 0, 0, 0, 1);
            }
        }
        Transform characters = Build.Obj("characterholder", null, 13, 0).transform;
        for (int i = 1; i <= 5; i++)
            Build.Sprite("characters_" + i, characters, 0, 7 - 3 * i);

        Build.Camera().AddComponent<AchievementManager>().backToMainButton = Build.Button("backToMainButton", null, -14, 8);
        Build.Loading();
    }
}
