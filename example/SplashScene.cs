using UnityEngine;

/// <summary>
/// The first scene: the objects that live for the whole session (sound, achievements, ads and key
/// handling, analytics) and the splash camera that goes on to the main menu.
/// </summary>
public static class SplashScene
{
    public static void Create()
    {
        GameObject sound = Build.Obj("SoundManager", null, 0, 0);
        AudioSource bgm = Build.Obj("bgm", sound.transform, 0, 0).AddComponent<AudioSource>();
        bgm.clip = new AudioClip { name = "bgm" };
        bgm.loop = true;
        Build.Obj("sfx", sound.transform, 0, 0).AddComponent<AudioSource>();
        Build.Obj("sfx2", sound.transform, 0, 0).AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();

        GameObject notifier = Build.Obj("notifier", null, 0, 0);
        notifier.AddComponent<Notifier>();
        Build.Sprite("panel", notifier.transform, 0, 0, 0, 20);
        Build.Text("objective", notifier.transform.GetChild(0), 0, 0);
        Engine.MakeAsset(notifier);
        Build.Obj("AchievementListener", null, 0, 0).AddComponent<AchievementListener>().notifierObject = notifier;

        GameObject services = Build.Obj("CBUIManager", null, 0, 0);
        services.AddComponent<CBUIManager>();
        services.AddComponent<FlurryManager>();

        Build.Camera("splash camera").AddComponent<ChangeToMain>();
        Build.Loading();
    }
}
