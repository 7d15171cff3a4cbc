using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, with the objects, names, tags and inspector values that the
/// scripts look up. No art: a placeholder is an empty GameObject.
/// </summary>
public static class Scenes
{
    public static readonly string[] BuildOrder = { "Menu", "Level_1", "Level_2", "Level_3", "Wheel" };

    public static void Build(string scene)
    {
        if (scene == "Menu")
        {
            Menu();
        }
        else if (scene == "Wheel")
        {
            Wheel();
        }
        else if (scene.StartsWith("Level_"))
        {
            int number = int.Parse(scene.Substring(6));
            GameObject camera = Make("MainCamera", null, new Vector3(0, 5, -15));
            camera.AddComponent<FollowCamera>();
            camera.AddComponent<Save>();
            camera.AddComponent<Database>();
            camera.AddComponent<Adverts>();
            Ball(true);
            Level(number, number < 3 ? "Level_" + (number + 1) : "Menu");
        }
    }

    static void Menu()
    {
        GameObject camera = Make("MainCamera", null, new Vector3(0, 10, -20));
        MenuCamera menuCamera = camera.AddComponent<MenuCamera>();
        camera.AddComponent<Save>();
        Database database = camera.AddComponent<Database>();
        camera.AddComponent<Shop>();
        camera.AddComponent<Adverts>();
        camera.AddComponent<InAppPurchase>();
        camera.AddComponent<FollowCamera>().enabled = false;
        Generator generator = camera.AddComponent<Generator>();
        generator.enabled = false;
        for (int i = 1; i <= 12; i++)
        {
            typeof(Generator).GetField("Obj" + i).SetValue(generator, EngineHost.Prefab(new GameObject("Piece" + i)));
        }
        Ball(false);

        GameObject menu = UI("Menu", null, null);
        UI("Tittle", menu, null);
        UI("Icons", menu, null);
        UI("Levels", menu, "");
        UI("Best Time", menu, "");
        UI("Play", menu, null);
        UI("Padlock", menu, null);
        UI("ComingSoon", menu, null);
        GameObject register = UI("RegisterUser", menu, null);
        UI("NameText", register, "");
        UI("Error", register, "");
        UI("Other", menu, null);
        GameObject leaderboard = UI("LeaderboardPanel", menu, null);
        UI("LeaderboardText", leaderboard, null);
        UI("LeaderboardClose", leaderboard, null);
        GameObject content = UI("Content", leaderboard, null);
        GameObject user = UI("User1", content, null);
        UI("Rank", user, "1");
        UI("Name", user, "");
        UI("Time", user, "");
        UI("Message", user, "");
        GameObject shop = UI("ShopPanel", menu, null);
        UI("ShopText", shop, null);
        UI("Money", shop, "");
        UI("ShopClose", shop, null);
        GameObject store = UI("BuyDiamonds", menu, null);
        UI("DiamondText", store, null);
        UI("DiamondClose", store, null);
        UI("StoreErrorCode", store, "");
        GameObject settings = UI("SettingsPanel", menu, null);
        UI("SettingsText", settings, null);
        UI("SettingsClose", settings, null);
        UI("GraphicsText", settings, "GRAPHICS: NICE");
        UI("RestoreErrorCode", settings, "");
        UI("Check", settings, null);
        GameObject reward = UI("RewardPanel", menu, null);
        UI("CodeText", reward, "");
        UI("ErrorCode", reward, "");

        menuCamera.Menu = menu;
        menuCamera.Centre = Level(1, "Menu");
        Level(2, "Menu");
        Level(3, "Menu");
        menuCamera.Short = new Vector3(0, 10, -20);
        menuCamera.Normal = new Vector3(0, 15, -30);
        menuCamera.Far = new Vector3(0, 20, -40);
        menuCamera.Extreme = new Vector3(0, 30, -60);
        database.UserPanel = user;
        database.Content = content;

        // Turned about y so that the pieces placed under it lie ahead of the ball.
        GameObject endless = Make("Endless", null, Vector3.zero);
        endless.tag = "Level";
        endless.transform.rotation = Quaternion.Euler(0, 180, 0);
    }

    static void Wheel()
    {
        EngineHost.RegisterShader("Standard");
        GameObject wheel = Make("Wheel", null, Vector3.zero);
        wheel.AddComponent<Rigidbody>();
        Renderer renderer = wheel.AddComponent<Renderer>();
        renderer.material = new Material(Shader.Find("Standard"));
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 10;
        controller.motionVectorRenderer = renderer;
    }

    // The ball, its start point, the touch panel and the timer.
    static void Ball(bool play)
    {
        GameObject ball = Make("RollerBall", null, Vector3.zero);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>().radius = 0.5f;
        BallForce force = ball.AddComponent<BallForce>();
        force.thrust = 10;
        force.PC_Control = true;
        force.enabled = play;
        Make("StartPoint", null, Vector3.zero);
        UI("TouchPanel", null, null).AddComponent<Image>();
        UI("Timer", null, "");
    }

    // A level with its finish 40 units ahead of the start and a bomb off the straight line.
    static GameObject Level(int number, string next)
    {
        GameObject level = Make("Level " + number, null, Vector3.zero);
        level.tag = "Level";
        GameObject finish = Make("Finish", level, new Vector3(0, 0, 40));
        Collider trigger = finish.AddComponent<Collider>();
        trigger.radius = 2;
        trigger.isTrigger = true;
        finish.AddComponent<NextLevel>().NL_Name = next;
        GameObject bomb = Make("Bomb", level, new Vector3(6, 0, 20));
        bomb.AddComponent<Collider>().radius = 1;
        bomb.AddComponent<ExplosionControl>().Explosion = EngineHost.Prefab(new GameObject("Explosion"));
        return level;
    }

    static GameObject Make(string name, GameObject parent, Vector3 position)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
        }
        obj.transform.localPosition = position;
        return obj;
    }

    // A UI object, with a Text when text is given.
    static GameObject UI(string name, GameObject parent, string text)
    {
        GameObject obj = new GameObject(name);
        obj.AddComponent<RectTransform>();
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
        }
        if (text != null)
        {
            obj.AddComponent<Text>().text = text;
        }
        return obj;
    }
}
