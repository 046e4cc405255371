// The two scenes that the game's code loads by name, "Menu" and "InGame", built as plain objects out
// of the game's own classes and the stand-ins. Unity's scene files are not written: every object is
// named after the field that holds it, and art, sounds and prefabs are blank placeholders.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Kind = FishAI.KindOfFish;

/// <summary>
/// Builds each scene in code. Builders run inside Engine.Flush while loading is raised, so no Awake
/// runs during construction. When the builder returns, the root objects are awakened, and by then
/// every field Fill sets is in place.
/// </summary>
static class Scenes
{
    // Dialogs, pop-ups and the objects the code shows later start hidden.
    static readonly string[] hidden = { "page_", "fadeObj", "loadingObj", "exitPage", "invalid", "resultPanel", "RatePanel", "pausePanel", "failedTitle", "comTitle", "gemsEffect", "stars[" };

    public static void Register()
    {
        // Only stores the builders; nothing is built until a LoadScene reaches Flush.
        SceneManager.Register("Menu", Menu);
        SceneManager.Register("InGame", InGame);
    }

    static void Menu()
    {
        Services();
        var menu = Make("Menu", null, typeof(AudioSource), typeof(Menu)).GetComponent<Menu>();
        // Arrays must be sized before Fill, which only fills null slots of existing arrays; a null
        // array field would stay null. Here slots 0 to 5 become placeholders named "playerObj[0]"
        // and so on.
        menu.playerObj = new GameObject[6];
        Fill(menu);
        menu.exitPage.AddComponent<AudioSource>();
        menu.leftPObj.transform.position = new Vector3(-5, 0, 0);
        menu.rightPObj.transform.position = new Vector3(5, 0, 0);
        // All whale placeholders start where leftPObj sits, at x = -5.
        foreach (var whale in menu.playerObj) whale.transform.position = menu.leftPObj.transform.position;
        Fill(Make("MusicOnOff", null, typeof(Image), typeof(MusicOnOff)).GetComponent<MusicOnOff>());
        for (int n = 1; n <= 16; n++)
        {
            // Sixteen buttons, numbered 1 to 16. Each gets three star placeholders, "stars[0]" to
            // "stars[2]", which start hidden because of the "stars[" prefix.
            var button = Make("Mission" + n, null, typeof(Image), typeof(Button), typeof(MissionButton)).GetComponent<MissionButton>();
            button.missionNo = n;
            button.stars = new GameObject[3];
            Fill(button);
        }
    }

    static void InGame()
    {
        Services();
        var game = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        game.player = new GameObject[6];
        // Slot 0 is not set here, so Fill later puts a placeholder there; only slots 1 to 5 hold
        // real whales.
        for (int n = 1; n <= 5; n++) game.player[n] = Whale(n);
        game.textColor = new[] { new Color(1, 1, 1), new Color(1, 0.8f, 0), new Color(1, 0, 0) };
        game.messageSubBarText = new Text[2];
        game.inGameContent = new GameObject[2];
        game.gemsFillingSpeed = 0.01f;
        Fill(game);
        // textPrefab then gets a TextMesh. The five prefabs are taken out of the scene, so only
        // their Instantiate copies take part in frames.
        game.textPrefab.AddComponent<TextMesh>();
        foreach (var prefab in new[] { game.textPrefab, game.bloodEffect, game.waterEffectIn, game.waterEffectOut, game.coinsEffect })
            Engine.MakeAsset(prefab);

        var container = Make("FishPrefabContainer", null, typeof(FishPrefabContainer)).GetComponent<FishPrefabContainer>();
        container.smallFishes = new[] { Fish("SmallFish", Kind.smallFish, 10, false) };
        container.smallFishesSet = new[] { Fish("SmallFishSet", Kind.smallFish, 10, false) };
        container.hammerShark = new[] { Fish("HammerShark", Kind.hammershark, 25, true) };
        // Tuna uses the small-fish kind, so it gets only an Alert area.
        container.tunaFish = new[] { Fish("Tuna", Kind.smallFish, 20, false) };
        container.jellyFish = new[] { Fish("JellyFish", Kind.jellyfish, 5, false) };
        container.swordFish = new[] { Fish("SwordFish", Kind.swordfish, 20, true) };
        container.crabs = new[] { Fish("Crab", Kind.crab, 10, false) };
        container.mantaFish = new[] { Fish("Manta", Kind.manta, 20, true) };
        container.curvier = new[] { Fish("Cuvier", Kind.cuvier, 25, true) };
        var treasure = Make("Treasure", null, typeof(Collider), typeof(Animator), typeof(TaskObj));
        treasure.GetComponent<TaskObj>().typeOfObj = TaskObj.TypeOfTaskObj.treasureBox;
        container.treasures = new[] { Engine.MakeAsset(treasure) };
        container.smallFishesPoints = new[] { Point("SmallFishPoint", SpawnPoint.FishKind.smallFish, 5, new Vector3(0, 0, 30)) };
        container.sharksPoints = new[] { Point("SharkPoint", SpawnPoint.FishKind.hammershark, 3, new Vector3(0, -20, -30)) };
        container.swordFishesPoints = new[] { Point("SwordFishPoint", SpawnPoint.FishKind.swordfish, 3, new Vector3(0, 20, 40)) };
        container.jellyFishesPoints = new[] { Point("JellyFishPoint", SpawnPoint.FishKind.jellyfish, 3, new Vector3(0, 30, -40)) };
        // The crab and treasure points are not stored in the container; they stay in the scene as
        // objects of their own.
        Point("CrabPoint", SpawnPoint.FishKind.crab, 3, new Vector3(0, -40, 20));
        Point("TreasurePoint", SpawnPoint.FishKind.treasure, 1, new Vector3(0, -40, -20));

        foreach (var (zone, y) in new[] { ("Water", 0f), ("Air", 80f), ("None", -60f) })
        {
            var g = Make(zone, null, typeof(Collider));
            g.tag = zone;
            g.transform.position = new Vector3(0, y, 0);
        }
        var follow = Make("FollowFish", null, typeof(FollowFish)).GetComponent<FollowFish>();
        Fill(follow);
        // realCam is a placeholder, so its Camera is added after Fill.
        follow.realCam.AddComponent<Camera>();
        var rotation = Make("InputControllerMobile", null, typeof(RotationController), typeof(InputControllerMobile)).GetComponent<RotationController>();
        (rotation.clamXMin, rotation.clamXMax, rotation.clamYMin, rotation.clamYMax) = (-90, 90, -60, 60);
        Fill(rotation);
        var scroller = Make("MyUIAnimator", null, typeof(MyUIAnimator)).GetComponent<MyUIAnimator>();
        scroller.speed = 1;
        Fill(scroller);
    }

    static void Services() =>
        Make("Services", null, typeof(JAdsHandler), typeof(JAdController), typeof(JUnityAds), typeof(JGameServices), typeof(JFacebook), typeof(BigAd2017));

    /// <summary>A whale, held still (kinematic) until the run starts, with the points it reads and an EatArea.</summary>
    static GameObject Whale(int n)
    {
        var whale = Make($"player[{n}]", null, typeof(Rigidbody), typeof(Animator), typeof(Camera), typeof(Collider), typeof(WhaleController));
        // Awaken skips inactive objects, so the whale's scripts are not awakened along with the
        // scene.
        whale.SetActive(false);
        var body = whale.GetComponent<Rigidbody>();
        (body.isKinematic, body.useGravity) = (true, false);
        var controller = whale.GetComponent<WhaleController>();
        controller.thisPlayerNo = n;
        Fill(controller);
        // lookObj is moved under parentObj and sits one unit ahead in parentObj's local space.
        controller.lookObj.transform.parent = controller.parentObj.transform;
        controller.lookObj.transform.localPosition = Vector3.forward;
        controller.treasureObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Make("EatArea", whale.transform, typeof(Collider), typeof(TriggerHelper)).GetComponent<TriggerHelper>().kindOfCollider = "EatArea";
        return whale;
    }

    /// <summary>A fish prefab: small fish have an Alert area, the others Alert, MouthArea and Attack.</summary>
    static GameObject Fish(string name, Kind kind, int weight, bool canAttack)
    {
        var fish = Make(name, null, typeof(Rigidbody), typeof(Animator), typeof(Collider), typeof(FishAI));
        var body = fish.GetComponent<Rigidbody>();
        (body.useGravity, body.drag) = (kind == Kind.crab, 1);
        var ai = fish.GetComponent<FishAI>();
        (ai._fishKind, ai.weight, ai.scoreValue, ai.canAttack) = (kind, weight, weight, canAttack);
        (ai.forwardMovement, ai.alertSpeed, ai._currentState, ai._currentDirection) = (2, 5, FishAI.FishState.swing, FishAI.Direction.left);
        foreach (var area in kind == Kind.smallFish ? new[] { "Alert" } : new[] { "Alert", "MouthArea", "Attack" })
            Make(area, fish.transform, typeof(Collider), typeof(TriggerHelper)).GetComponent<TriggerHelper>().kindOfCollider = area;
        // MakeAsset also takes the child areas out of the scene.
        return Engine.MakeAsset(fish);
    }

    static SpawnPoint Point(string name, SpawnPoint.FishKind kind, int number, Vector3 at)
    {
        var point = Make(name, null, typeof(Collider), typeof(SpawnPoint)).GetComponent<SpawnPoint>();
        point.transform.position = at;
        (point._fishKind, point.numberOffish) = (kind, number);
        Fill(point);
        // Bound markers sit 10 units from the point along z and y.
        point.leftObj.transform.localPosition = new Vector3(0, 0, -10);
        point.rightObj.transform.localPosition = new Vector3(0, 0, 10);
        point.topObj.transform.localPosition = new Vector3(0, 10, 0);
        point.bottomObj.transform.localPosition = new Vector3(0, -10, 0);
        return point;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        foreach (var type in components) g.AddComponent(type);
        // Activity is set by name after the components are added. Any name starting with a listed
        // prefix, such as "stars[2]", starts inactive.
        g.SetActive(!hidden.Any(name.StartsWith));
        return g;
    }

    /// <summary>Fills a script's unset fields, and the empty slots of its arrays, with placeholders named after them.</summary>
    static void Fill(Component script)
    {
        // Only public instance fields are seen; private and static ones are left as they are.
        foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(script);
            if (value is Array array)
            {
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null) array.SetValue(Placeholder(field.FieldType.GetElementType(), $"{field.Name}[{i}]", script.transform), i);
            }
            else if (value == null || value is UnityEngine.Object o && !o)
                field.SetValue(script, Placeholder(field.FieldType, field.Name, script.transform));
        }
    }

    static object Placeholder(Type type, string name, Transform parent)
    {
        // Transform is excluded, so Transform fields stay null. A GameObject or component field
        // gets a new child object with an Animator; for a component, the requested type is added
        // to that object and returned.
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) && type != typeof(Transform))
        {
            var g = Make(name, parent, typeof(Animator));
            return type == typeof(GameObject) ? g : g.AddComponent(type);
        }
        if (type == typeof(Material)) return new Material(name);
        return type == typeof(Sprite) ? new Sprite { name = name } : null;
    }
}
