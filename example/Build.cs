using UnityEngine;

/// <summary>Small helpers the scene builders use to lay out objects in local coordinates.</summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static Sprite Art(string name, float width = 1, float height = 1)
    {
        return new Sprite { name = name, size = new Vector2(width, height) };
    }

    public static SpriteRenderer Sprite(string name, Transform parent, float x, float y, float z = 0, int order = 0)
    {
        SpriteRenderer sr = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
        sr.sprite = Art(name);
        sr.sortingOrder = order;
        return sr;
    }

    public static TextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        GameObject go = Obj(name, parent, x, y);
        go.AddComponent<MeshRenderer>();
        TextMesh tm = go.AddComponent<TextMesh>();
        tm.text = text;
        return tm;
    }

    /// <summary>A tappable sprite: a trigger box the size of the sprite and the stats its press animation reads.</summary>
    public static GameObject Button(string name, Transform parent, float x, float y, float z = 0, int layer = 0)
    {
        GameObject go = Sprite(name, parent, x, y, z, 5).gameObject;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<ButtonStats>();
        go.layer = layer;
        return go;
    }

    public static GameObject Camera(string name = "Main Camera", float x = 0, float y = 0)
    {
        GameObject go = Obj(name, null, x, y, -10);
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        return go;
    }

    /// <summary>The loading sprite with its child sprite, hidden until a scene change shows it.</summary>
    public static GameObject Loading(Transform parent = null)
    {
        SpriteRenderer loading = Sprite("loading", parent, 0, 0, -5, -1);
        loading.enabled = false;
        loading.gameObject.AddComponent<Animation>();
        Sprite("loadingicon", loading.transform, 0, 0, 0, -1);
        loading.gameObject.AddComponent<ChangeLoadingBg>();
        return loading.gameObject;
    }

    /// <summary>A pop-up root with its script, its transition and the animation the transition plays.</summary>
    public static T Popup<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = Obj(name, parent, -100, 0);
        go.AddComponent<Animation>();
        go.AddComponent<PopUpTransition>();
        return go.AddComponent<T>();
    }
}
