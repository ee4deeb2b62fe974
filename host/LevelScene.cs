// The menu scene's 3D part, the level scenes, and the car both use (menu showroom and player).
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Vehicles.Car;

public static partial class Scenes
{
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer. The turntable pad uses layer 8, and
    /// Rotater's mask matches it.
    /// </summary>
    const int IgnoreRaycast = 2, Turntable = 8;
    /// <summary>
    /// MenuCars and CarPrices are parallel: showroom car 0 is free, car 4 costs 5000 and car 11
    /// costs 25000.
    /// </summary>
    static readonly int[] MenuCars = { 0, 4, 11 }, CarPrices = { 0, 5000, 25000 };

    static void BuildMenu()
    {
        Transform cam = Root("Main Camera", typeof(Camera), typeof(CameraSwitcher));
        cam.gameObject.tag = "MainCamera";
        Place(cam.gameObject, 0, 1.5f, -6);
        Transform points = Root("CameraPoints");
        float[] z = { -6, -7, -4, -5 };
        // Four camera points share the x and height of the main camera and differ only in z, from
        // -4 to -7.
        for (int i = 0; i < z.Length; i++) Place(Go(points, "CameraPoint" + i), 0, 1.5f, z[i]);
        Add<CameraListManager>(points.gameObject);

        Transform turntable = Root("Vehicle3DList");
        BoxCollider pad = Box(turntable, "", new Vector3(6, 3, 6), false);
        pad.center = new Vector3(0, 1.5f, 0);
        pad.gameObject.layer = Turntable;
        // 1 << 8 is 256, a mask that selects only the turntable layer, so the rotater reacts only
        // to the pad collider.
        Add<Rotater>(turntable.gameObject).layerMask = 1 << Turntable;
        Transform cars = Go(turntable, "3DVehicles").transform;
        for (int i = 0; i < MenuCars.Length; i++) Car(cars, MenuCars[i], CarPrices[i], false);
        Add<Vehicle3DList>(cars.gameObject);
        Place(Root("ShowroomSign", typeof(ActRotatorExample)).gameObject, 4, 2, 2);

        BuildSoundManager();
        BuildCrossPlatform();
        // The canvas is built last with level false, after the sound manager and cross-platform
        // input it may rely on.
        BuildCanvas(false);
    }

    static void BuildLevel()
    {
        Transform cam = Root("Main Camera", typeof(Camera), typeof(Grayscale), typeof(VignetteAndChromaticAberration));
        cam.gameObject.tag = "MainCamera";
        Place(cam.gameObject, 0, 3, -8);
        Root("MapRoot");
        Transform flares = Root("Flares");
        Place(Go(flares, "RightFlare", typeof(ParticleSystem)), -1.2f, 0, 0);
        Place(Go(flares, "LeftFlare", typeof(ParticleSystem)), 1.2f, 0, 0);
        Add<FlareManager>(flares.gameObject);
        // Traffic and pickups leaving far behind or far ahead go back to their pools.
        foreach (float z in new[] { -120f, 1000f })
        {
            // The box at z -120 becomes GarbageBack and the one at 1000 becomes GarbageFront. Both
            // are 40 by 10 by 4 triggers, so objects entering them get recycled.
            Transform g = Root(z < 0 ? "GarbageBack" : "GarbageFront", typeof(MapGarbage), typeof(Rigidbody));
            Box(g, "", new Vector3(40, 10, 4), true);
            g.position = new Vector3(0, 0, z);
        }

        // Road blocks: plain ones get the section's pickups, Block ones the traffic lane-change markers.
        GameObject changeLane = Engine.CreatePrefab("ChangeLaneForTraffic");
        Box(changeLane.transform, "", new Vector3(16, 2, 1), true).gameObject.layer = IgnoreRaycast;
        Add<ChangeLineCollector>(changeLane.transform, "Marker");
        // The lane-change marker is registered as a resource under its prefab name, so it can be
        // loaded by that name rather than held by reference.
        Engine.RegisterResource("ChangeLaneForTraffic", changeLane);
        GameObject plain = RoadBlock("RoadBlock"), markers = RoadBlock("RoadBlockWithMarkers");
        // Only the marker variant gets a Block component.
        Add<Block>(markers);
        GameObject credits = Pickup("CoinsPickup", typeof(BonusCredits)), slowPickup = Pickup("SlowMotionPickup", typeof(SlowMotionCollector));
        GameObject record = Engine.CreatePrefab("NewRecord");
        Box(record.transform, "", new Vector3(16, 2, 1), true, "NewRecord").gameObject.layer = IgnoreRaycast;   // the record point, taken as the car passes
        Add<TextMesh>(record.transform, "RecordText");
        Add<TextMesh>(record.transform, "DistanceText");
        Add<ArrowEffect>(record.transform, "Arrow");

        Transform lm = Root("LevelManager");
        // LevelManager starts at section 1 and wraps back to it: 1 (pickups), 2 (markers), 1, ...
        for (int i = 0; i < 3; i++)
        {
            RoadSection section = Add<RoadSection>(lm, "Section" + i);
            // Only Section1 uses the plain block. Sections 0 and 2 use the marker block, and each
            // section places five blocks.
            section.blockPrefab = i == 1 ? plain : markers;
            section.blockCount = 5;
            PowerupSpawner spawner = Add<PowerupSpawner>(section.gameObject);
            // Every section spawns the same two pickups with frequency 0.3.
            spawner.powerupFrequency = 0.3f;
            spawner.powerupPrefabs = new[] { credits, slowPickup };
        }
        Add<LevelManager>(lm.gameObject).newRecordGameObject = record;
        GamePlayController gpc = Add<GamePlayController>(lm.gameObject);
        gpc.trafficCars2 = new TrafficCar[4];
        // Four traffic cars run at 40, 50, 60 and 70. The getaway car is built separately at 60.
        for (int i = 0; i < 4; i++) gpc.trafficCars2[i] = TrafficCarPrefab("TrafficCar" + i, false, 40 + i * 10);
        gpc.rabbitCars = new[] { TrafficCarPrefab("RabbitCar", true, 60) };

        // The player car is picked by GameManager's saved index and is built with price 0 and the
        // player parts.
        Car(Root("PlayerCar"), GameManager.GetCarIndex(), 0, true);
        BuildSoundManager();
        BuildCrossPlatform();
        BuildCanvas(true);
    }

    static GameObject RoadBlock(string name)
    {
        GameObject block = Engine.CreatePrefab(name);
        // Two spawn points per block: i = 0 sits at (-1.9, 0.5, 0) and i = 1 at (1.9, 0.5, 50).
        for (int i = 0; i < 2; i++) Place(Go(block.transform, "SpawnPoint" + i, typeof(PowerupSpawnPoint)), i * 3.8f - 1.9f, 0.5f, i * 50);
        // The road child gets a UV scroller and a renderer with the shared "Road" material.
        Add<UVScroller>(block.transform, "Road").gameObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { Mat("Road") };
        return block;
    }

    static GameObject Pickup(string name, System.Type powerup)
    {
        GameObject p = Engine.CreatePrefab(name);
        // Each pickup has a 1.5-unit trigger cube and a spinning icon. The child "Powerup" carries
        // the component type passed in, BonusCredits or SlowMotionCollector.
        Box(p.transform, "", new Vector3(1.5f, 1.5f, 1.5f), true);
        Add<PowerupCollectable>(p);
        Add<PowerUpRotater>(p.transform, "Icon").rotationSpeed = 90;
        Go(p.transform, "Powerup", powerup);
        return p;
    }

    static TrafficCar TrafficCarPrefab(string name, bool rabbit, float speed)
    {
        GameObject car = Engine.CreatePrefab(name);
        Add<Rigidbody>(car);
        // The getaway car's body is on a layer its own look-ahead ray skips. The triggers are tagged
        // "TrafficCar" so a MapGarbage recycles the whole car, and on Ignore Raycast so probes skip them.
        Box(car.transform, "TrafficCollider", new Vector3(2, 1.5f, 4.5f), false, rabbit ? "RabbitCar" : "TrafficCarCollider").gameObject.layer = rabbit ? 10 : 0;
        if (!rabbit)
        {
            GameObject logic = Box(car.transform, "LogicCollision", new Vector3(1.6f, 1.5f, 6), true, "TrafficCar").gameObject;
            // The logic trigger is 6 long and moved 5 forward, so it reaches ahead of the 4.5-long
            // body. The close-call trigger is 6 wide, wider than the 2-wide body.
            Place(logic, 0, 0, 5);
            logic.layer = IgnoreRaycast;
            Add<LogicCollision>(logic);
            GameObject cc = Box(car.transform, "CloseCallTrigger", new Vector3(6, 1.5f, 4.5f), true, "TrafficCar").gameObject;
            cc.layer = IgnoreRaycast;
            Add<CloseCallCollision>(cc);
        }
        Transform side = Go(car.transform, "SideChecker").transform;
        // The side checkers sit 3.8 units to each side of the car.
        Place(Go(side, "Left"), -3.8f, 0.5f, 0);
        Place(Go(side, "Right"), 3.8f, 0.5f, 0);
        Add<SideChecker>(side.gameObject);
        Renderer(car.transform, "Body", "car_body");
        ColorList colors = Add<ColorList>(car.transform, "Body");
        colors.colorList.Add(new VehicleColor(new Color32(200, 30, 30, 255), 0));
        colors.colorList.Add(new VehicleColor(new Color32(30, 30, 200, 255), 0));
        Add<ChangeColor>(car.transform, "Body");
        Go(car.transform, "BrakeLights");
        Go(car.transform, "Flashers");
        // The getaway car gets RabbitCar rather than TrafficCar, which is why the cast two lines
        // below holds.
        TrafficCar tc = rabbit ? Add<RabbitCar>(car) : Add<TrafficCar>(car);
        tc.InitialActualSpeed = speed;
        if (rabbit) ((RabbitCar)tc).car_mask = 11;
        return tc;
    }

    /// <summary>A car: customization data, engine, cameras and the parts the scripts find; the player's also drives, sounds and collides.</summary>
    static void Car(Transform parent, int carIndex, int price, bool player)
    {
        // The name pads the index to two digits, so index 4 gives "Car04".
        GameObject car = Go(parent, "Car" + carIndex.ToString("D2"));
        Transform t = car.transform;
        Transform f = Go(t, "CustomizationFeatures").transform;
        ColorList paint = Add<ColorList>(f, "ColorList");
        Color32[] colors = { new Color32(220, 20, 20, 255), new Color32(20, 20, 220, 255), new Color32(240, 240, 240, 255), new Color32(20, 20, 20, 255), new Color32(250, 200, 0, 255) };
        // Five paint colors priced in steps of 500: the first is free and the fifth costs 2000.
        for (int i = 0; i < colors.Length; i++) paint.colorList.Add(new VehicleColor(colors[i], i * 500));
        foreach (string list in new[] { "RimColorList", "CaliperColorList" })
        {
            ColorList cl = Add<ColorList>(f, list);
            // Rim and caliper colors use one flat price of 300 and reuse the first four paint
            // colors.
            cl.samePriceForAll = true;
            cl.priceForAll = 300;
            for (int i = 0; i < 4; i++) cl.colorList.Add(new VehicleColor(colors[i], 0));
        }
        VehiclePartList rims = Add<VehiclePartList>(f, "RimList"), spoilers = Add<VehiclePartList>(f, "SpoilerList");
        for (int i = 0; i < 3; i++)
        {
            // Three rims with four meshes each, priced 0, 800 and 1600. Three spoilers with one
            // mesh each, priced 0, 1200 and 2400.
            rims.vehiclePartList.Add(Part(rims.transform, "Rim" + i, i * 800, 4));
            spoilers.vehiclePartList.Add(Part(spoilers.transform, "Spoiler" + i, i * 1200, 1));
        }

        Transform v = Go(t, "Visuals").transform;
        Go(v, "hands");
        Go(v, "Driver");
        Renderer(v, "Body/Shell", "VehicleBodyColor", "Glasses");
        Renderer(v, "Spoiler", "Spoiler");
        foreach (string w in new[] { "FL", "FR", "RL", "RR" })
        {
            Renderer(v, "Caliper " + w, "Caliper");
            Renderer(v, "Caliper " + w + "/Whl HD " + w, "VehicleRim");
        }
        // The CarController is added to the car root and handed to the mudguard in the same step.
        Add<Mudguard>(v, "Mudguard").carController = Add<CarController>(car);
        // Find succeeds here because the wheel loop above has already created "Caliper FL". Moving
        // this line above that loop would make Find return null.
        Add<Suspension>(v, "Body").wheel = v.Find("Caliper FL").gameObject;
        Off(Go(v, "LightProjectors"));
        Add<ParticleSystem>(v, "NitroSmoke");
        Transform skid = Go(v, "Caliper RL/SkidMark").transform;
        Add<SkidTrail>(skid.gameObject);
        Box(v, "VehicleCollider", new Vector3(2, 1.5f, 4.5f), true, "PlayerCollider").gameObject.layer = IgnoreRaycast;
        Transform dash = Go(v, "Dashboard").transform;
        Go(dash, "RpmNeedle");
        Go(dash, "SpeedNeedle");
        Add<UnityEngine.UI.Text>(dash, "Digital/Speed");

        Transform cams = Go(t, "CameraController/CustomizationCameras").transform;
        // Six customization cameras alternate sides. Camera 0 sits at (2.5, 1, -3) and camera 5 at
        // (-2.5, 2, 2).
        for (int i = 0; i < 6; i++) Place(Go(cams, "CustomizationCamera" + i), i % 2 == 0 ? 2.5f : -2.5f, 1 + i * 0.2f, i - 3);
        string[] inGame = { "LeftMirrorCamera", "RearMirrorCamera", "HelmetCamera", "OuterCamera1", "OuterCamera2" };
        for (int i = 0; i < inGame.Length; i++)
        {
            GameObject c = Go(t, "CameraController/InGameCameras/" + inGame[i], typeof(Camera), typeof(Grayscale), typeof(VignetteAndChromaticAberration));
            // The in-game cameras are created inactive.
            c.SetActive(false);
        }
        Add<AudioSource>(t, "Audio/Engine").loop = true;
        Add<AudioSource>(t, "Audio/Impact");

        CustomizationForGame cfg = Add<CustomizationForGame>(car);
        cfg.carIndex = carIndex;
        cfg.vehiclePrice = price;
        Add<VehicleEngine>(car);
        Add<VehicleCameraControllerClass>(car);
        Add<VehicleLightManager>(car);
        // Showroom cars stop here, so they get no rigidbody, gauge, sound, collision or control.
        // Only the player car gets those.
        if (!player) return;
        Add<Rigidbody>(car);
        Add<GaugeBar>(dash.gameObject).digitalSpeedometer = true;
        Add<VehicleAudioNew>(car).impactClip = Clip(SoundManager.carCrashAudio);
        Add<CollisionDetector>(car);
        Add<PlayerControl>(car);
    }

    static VehiclePart Part(Transform list, string name, int price, int meshes)
    {
        Transform p = Go(list, name).transform;
        // Each part gets the given number of mesh children, and every mesh is named after its
        // part.
        for (int i = 0; i < meshes; i++) Go(p, "Mesh" + i, typeof(MeshFilter)).GetComponent<MeshFilter>().mesh = new Mesh { name = name };
        VehiclePart part = Add<VehiclePart>(p.gameObject);
        part.vehiclePartPrice = price;
        return part;
    }
}
