/*
 * Assembles the main scene under a root object named "Scene". The root holds the GameMain object
 * with its manager components and one silent clip per sound type. It also holds the layer
 * transforms, the game camera, the lights and floor, the car trigger with its hidden effects, and
 * a UI root with the UI_Clew and UI_Loading screens. Child creates each named child with a zero
 * local pose, and Effect does the same but leaves the child inactive. Every field that the scripts
 * read is assigned before the root is activated at the end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the main scene as the Unity scene holds it: built inactive, the inspector's fields set,
/// then activated, so every Awake sees its references.
/// </summary>
public static class MainScene
{
    public static GameObject Build()
    {
        GameObject scene = new GameObject("Scene");
        // Because the root is inactive, none of the components added below gets Awake or OnEnable
        // until the final SetActive(true).
        scene.SetActive(false);

        GameObject main = Child(scene, "GameMain");
        GameMain gameMain = main.AddComponent<GameMain>();
        GameMap gameMap = main.AddComponent<GameMap>();
        SoundManager soundManager = main.AddComponent<SoundManager>();
        main.AddComponent<GAVidSDKManger>();
        main.AddComponent<MangerInstance>();
        // Enum.GetValues returns the values in ascending order, so index i of sourceClips holds
        // the clip for the i-th SoundType.
        foreach (SoundManager.SoundType type in System.Enum.GetValues(typeof(SoundManager.SoundType)))
        {
            // The comparison uses the enum's underlying values. Types before brake1 get 60 s clips
            // (60 × 44100 = 2,646,000 samples), and brake1 and later get 1.5 s clips (66,150
            // samples), all mono at 44.1 kHz and silent.
            float seconds = type < SoundManager.SoundType.brake1 ? 60f : 1.5f;
            soundManager.sourceClips.Add(AudioClip.Create(type.ToString(), (int)(seconds * 44100), 1, 44100, false));
        }

        gameMain.objPool = Child(scene, "objPool").transform;
        gameMain.groundLayer = Child(scene, "groundLayer").transform;
        gameMain.unitLayer = Child(scene, "unitLayer").transform;
        gameMain.soundManager = soundManager;

        GameObject gameCamera = Child(scene, "GameCamera");
        // The camera sits 12 up and 4 back from the origin.
        gameCamera.transform.localPosition = new Vector3(0, 12, -4);
        gameMain.gameCamer = gameCamera.AddComponent<Camera>();

        gameMap.light1 = Child(scene, "light1");
        gameMap.light2 = Child(scene, "light2");
        gameMap.floorObj = Child(scene, "floor");

        // This is a 4×2×4 trigger box. The kinematic Rigidbody lets Unity report trigger contacts
        // for it without physics moving it.
        GameObject near = Child(scene, "MyCarNearTrigger");
        BoxCollider nearBox = near.AddComponent<BoxCollider>();
        nearBox.isTrigger = true;
        nearBox.size = new Vector3(4, 2, 4);
        near.AddComponent<Rigidbody>().isKinematic = true;
        MyCarNearTrigger trigger = near.AddComponent<MyCarNearTrigger>();
        // Each effect object starts inactive and is reached only through the trigger's fields.
        trigger.tuowei = Effect(near, "tuowei");
        trigger.tuoweiNuqi = Effect(near, "tuoweiNuqi");
        trigger.tuoweiDazhao = Effect(near, "tuoweiDazhao");
        trigger.shaceDeng = Effect(near, "shaceDeng");
        trigger.shanshuo = Effect(near, "shanshuo");

        GameObject root = Child(scene, "UIRoot");
        gameMain.uiRoot = root.AddComponent<UIRoot>();
        gameMain.uiCamer = Child(root, "UICamera").AddComponent<Camera>();

        // UI_Clew is added before UI_Loading, so Commands.Screens lists UI_Loading first.
        GameObject clew = Child(root, "UI_Clew");
        clew.AddComponent<UIPanel>();
        UI_Clew clewScript = clew.AddComponent<UI_Clew>();
        GameObject item = Child(clew, "UI_ClewItem");
        item.AddComponent<UIWidget>();
        // At x 100000 the item fails Commands.OnScreen's bound of 10000, so commands neither find
        // it by name nor show it.
        item.transform.localPosition = new Vector3(100000, 0, 0);
        UI_ClewItem clewItem = item.AddComponent<UI_ClewItem>();
        clewItem.label = Child(item, "label").AddComponent<UILabel>();
        clewScript.items = new List<UI_ClewItem> { clewItem };
        // The button sits at (300, 500), inside the on-screen bound, so Show lists it and `tap
        // u_soundBtn` can reach it.
        GameObject soundBtn = Child(clew, "u_soundBtn");
        soundBtn.transform.localPosition = new Vector3(300, 500, 0);
        soundBtn.AddComponent<UISprite>();
        clewScript.u_soundBtn = soundBtn.AddComponent<UIButton>();
        clewScript.u_soundStateIcon = Child(soundBtn, "u_soundStateIcon").AddComponent<UISprite>();
        clewScript.u_soundStateIcon.spriteName = "btn_1";

        GameObject loading = Child(root, "UI_Loading");
        loading.AddComponent<UIPanel>();
        loading.AddComponent<UI_Loading>();
        Child(loading, "u_pLabel").AddComponent<UILabel>();
        // These two sprites are 400 wide; the width is the only size set for them here.
        Child(loading, "u_p1").AddComponent<UISprite>().width = 400;
        Child(loading, "u_p2").AddComponent<UISprite>().width = 400;

        // Activating the root runs Awake and OnEnable on every component, with all the fields
        // above already set.
        scene.SetActive(true);
        return scene;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local pose at zero instead of preserving its world
        // pose.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static GameObject Effect(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        // The object is deactivated right after it is parented and named, so an effect never
        // starts visible.
        go.SetActive(false);
        return go;
    }
}
