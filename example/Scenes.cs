/*
 * Builds each scene's object tree in code. Every builder creates GameObjects through the host's
 * Obj, Panel, Btn, Txt and Audio helpers, adds the scripts and fills their public fields, so the
 * scripts reach what they expect by field, name or tag. Each button's handler goes through Btn
 * into the host's click table, so a command such as "click play" reaches the script with the
 * clicked Button itself. The two city scenes share City and Briefing, which reach their
 * controllers through dynamic, so one builder fills fields that two separate classes name alike.
 * Objects built inactive, or under an inactive parent, are invisible to Active, Click and Show
 * until activated.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scene builders: the objects, names, tags and field values each scene's scripts reach, and
// the buttons wired to the handlers the scripts expect. Prefabs sit under an inactive root.
public static partial class Host
{
    static void MainMenu()
    {
        var mm = Obj("MainMenuController").AddComponent<mainMenuController>();
        var levels = Obj("LevelSelectionController").AddComponent<levelSelectionController>();
        mm.ads = Obj("MainSceneAds").AddComponent<MainSceneAds>();
        mm.ButtonClickSoundGameObject = Audio("ButtonClickSound");
        mm.sirenGameObject = Audio("Siren");
        var canvas = Obj("Canvas");
        // Every menu button except garagepanelback shares this one handler, which receives the
        // clicked Button. Renaming a button therefore changes both what click commands take and
        // what the handler is given.
        Action<Button> click = mm.MainMenuButtonClick;
        mm.backGroundImage = Obj("BackgroundImage", canvas, false);
        mm.mainMenuPanel = Panel("MainMenuPanel", canvas);
        mm.coinsText = Txt("Coins", mm.mainMenuPanel).gameObject;
        // The five main buttons start inactive and are kept in mainMenuButtonAaimation, so Click
        // cannot reach them until they are set active. Feedback and quit, below, are active at
        // once.
        mm.mainMenuButtonAaimation = new[] { "play", "garage", "settings", "rateus", "moregames" }
            .Select(n => Btn(n, mm.mainMenuPanel, click, false).gameObject).ToArray();
        Btn("feedback", mm.mainMenuPanel, click);
        Btn("quit", mm.mainMenuPanel, click);

        mm.CitySelectionPanel = Panel("CitySelectionPanel", canvas, false);
        // The last argument sets which child shows: oldcity and helicity show Lock and hide Text,
        // while newcity does the reverse. The button itself stays enabled in every case, so a
        // click still reaches the handler.
        mm.oldCityButton = CityButton("oldcity", mm.CitySelectionPanel, click, true);
        mm.realisticCityButton = CityButton("newcity", mm.CitySelectionPanel, click, false);
        mm.helicopterCityButton = CityButton("helicity", mm.CitySelectionPanel, click, true);
        Btn("cityselectionpanelback", mm.CitySelectionPanel, click);

        (mm.levelSelectionPanelC, levels.cartoonCityLevels, mm.ref_Levels) =
            LevelPanel("LevelSelectionPanelC", "levelselectionpanelcback", canvas, click, levels.cartoonCityLevelsButtonClick);
        (mm.levelSelectionPanelR, levels.realisticCityLevels, mm.ref_Levels_Realistic) =
            LevelPanel("LevelSelectionPanelR", "levelselectionpanelrback", canvas, click, levels.realisticCityLevelsButtonClick);
        (mm.levelSelectionPanelHeli, levels.helicopterCityLevels, mm.ref_Levels_Helicopter) =
            LevelPanel("LevelSelectionPanelHeli", "levelselectionpanelrback", canvas, click, levels.helicopterCityLevelsButtonClick);
        // The helicopter panel is stored under both field names. Its back button shares the name
        // levelselectionpanelrback with the realistic panel's, so the two differ only in which
        // panel is active.
        mm.levelSelectionPanelH = mm.levelSelectionPanelHeli;

        mm.settingsPanel = Panel("SettingsPanel", canvas, false);
        // Sound and music start in the on state: the on buttons are active and their off twins
        // inactive.
        mm.soundon = Btn("soundon", mm.settingsPanel, click).gameObject;
        mm.soundoff = Btn("soundoff", mm.settingsPanel, click, false).gameObject;
        mm.musicon = Btn("musicon", mm.settingsPanel, click).gameObject;
        mm.musicoff = Btn("musicoff", mm.settingsPanel, click, false).gameObject;
        Btn("truckcontrollersettings", mm.settingsPanel, click);
        Btn("settingsback", mm.settingsPanel, click);
        mm.truckSettingsController = Panel("TruckControllerPanel", canvas, false);
        foreach (var n in new[] { "steering", "tilt", "uibuttons", "Csettingsback" }) Btn(n, mm.truckSettingsController, click);
        mm.quitPanel = Panel("QuitPanel", canvas, false);
        Btn("quityes", mm.quitPanel, click);
        Btn("quitno", mm.quitPanel, click);
        mm.GaragePanel = Panel("GaragePanel", canvas, false);
        Btn("rgarage", mm.GaragePanel, click);
        Btn("cgarage", mm.GaragePanel, click);
        // This is the one menu button wired to GarageButtonClick instead of the shared handler.
        Btn("garagepanelback", mm.GaragePanel, mm.GarageButtonClick);
        mm.lockedModeHighCash = Panel("LockedModePanel", canvas, false);
        // Both lock panels have a button named modelockok; Click takes whichever active one it
        // reaches first.
        Btn("modelockok", mm.lockedModeHighCash, click);
        mm.lockedModePanelLowCash = Panel("LowCashPanel", canvas, false);
        Btn("modelockok", mm.lockedModePanelLowCash, click);
        mm.unlockWithCoins = Panel("UnlockWithCoinsPanel", canvas, false);
        Btn("unlockhelimode", mm.unlockWithCoins, click);
        mm.levelLockedDialogue = Panel("LevelLockedPanel", canvas, false);
        Btn("lockedlevelok", mm.levelLockedDialogue, click);
        // One LoadingPanel object is shared by both controllers.
        mm.loadingPanel = levels.loadingPanel = Panel("LoadingPanel", canvas, false);
        // The music's own settings come after the menu's sound settings.
        mm.backgroundMusicGameObject = Audio("BackgroundMusic");
        mm.backgroundMusicGameObject.AddComponent<soundmusicManager>();
    }

    static Button CityButton(string name, GameObject parent, Action<Button> click, bool locked)
    {
        // The Text child shows the button's own name.
        var b = Btn(name, parent, click);
        Obj("Lock", b.gameObject, locked);
        Txt("Text", b.gameObject, name, !locked);
        return b;
    }

    // 15 level buttons, locked (disabled) until levelSelectionController unlocks them.
    static (GameObject, GameObject, GameObject[]) LevelPanel(string name, string back, GameObject canvas, Action<Button> click, Action<Button> load)
    {
        // The panel starts inactive. The Levels container is returned second, and the caller hands
        // it to levelSelectionController.
        var panel = Panel(name, canvas, false);
        var container = Obj("Levels", panel);
        var buttons = Enumerable.Range(1, 15).Select(i =>
        {
            // Buttons are named 1 to 15, so "click 4" picks level 4 in whichever level panel is
            // active first. Each gets the load handler, not the menu's.
            var b = Btn(i.ToString(), container, load);
            // Disabled, so Click answers "4 is locked" and Show marks it, until something enables
            // it.
            b.enabled = false;
            Obj("text", b.gameObject, false);
            Obj("Lock", b.gameObject);
            // All three stars start inactive, so Show prints "stars 0" for each level button.
            b.gameObject.AddComponent<StarProgress>().ref_Stars =
                Enumerable.Range(1, 3).Select(s => Obj("Star" + s, b.gameObject, false)).ToArray();
            return b.gameObject;
        }).ToArray();
        // The back button goes to the menu handler passed in as click.
        Btn(back, panel, click);
        return (panel, container, buttons);
    }

    static void Garage()
    {
        var gc = Obj("GarageController").AddComponent<GarageController>();
        Obj("GarageAds").AddComponent<GarageAds>();
        var camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 4, -12);
        camera.AddComponent<garageCameramovement>();
        var canvas = Obj("Canvas");
        // Every truck and property panel starts inactive.
        gc.realisticTrucks = Enumerable.Range(0, 3).Select(i => Obj("RealisticTruck" + i, null, false)).ToArray();
        gc.realisticTrucksProperties = Enumerable.Range(0, 3).Select(i => Panel("RealisticTruckProperties" + i, canvas, false)).ToArray();
        // Prices line up by index with the trucks and property panels. The first truck of each
        // kind costs 0; the third costs 6000 here and 4000 for cartoon trucks.
        gc.realisticTruckPrices = new[] { 0, 3000, 6000 };
        gc.cartoonishTrucks = Enumerable.Range(0, 3).Select(i => Obj("CartoonTruck" + i, null, false)).ToArray();
        gc.cartoonishTrucksProperties = Enumerable.Range(0, 3).Select(i => Panel("CartoonTruckProperties" + i, canvas, false)).ToArray();
        gc.cartoonishTruckPrices = new[] { 0, 2000, 4000 };
        gc.coinsText = Txt("Coins", canvas);
        gc.priceText = Txt("Price", canvas);
        gc.infoText = Txt("Info", canvas, "", false);
        // Made as a panel so that Show lists it.
        gc.lockGameObject = Panel("Lock", canvas);
        Action<Button> click = gc.garageButtonClick;
        // The four garage buttons share garageButtonClick, and each passes its own Button to it.
        foreach (var n in new[] { "left", "right", "select", "back" }) Btn(n, canvas, click);
        // The reward button ignores its Button and calls PayReward directly.
        gc.rewardButton = Btn("reward", canvas, b => gc.PayReward()).gameObject;
        // The three reward messages start hidden.
        gc.onRewardClick = Txt("RewardWaiting", canvas, "Waiting for the video...", false).gameObject;
        gc.onRewardFail = Txt("RewardFailed", canvas, "No reward this time", false).gameObject;
        gc.onRewardSuccess = Txt("RewardSuccess", canvas, "+500 coins", false).gameObject;
        gc.loadingPanel = Panel("LoadingPanel", canvas, false);
        gc.audioButtonClick = Audio("ButtonClickSound");
    }

    // Fires and parking points of each level, in mission order (the last is a parking point).
    static readonly int[] cartoonMissions = { 2, 1, 2, 2, 2, 3, 3, 1, 2, 3, 2, 1, 4, 1, 4 };
    /// <summary>
    /// A count of 3 gives fire1, fire2 and a parking point; a count of 1 gives a parking point and
    /// no fire. The index is the level number less one.
    /// </summary>
    static readonly int[] realisticMissions = { 2, 1, 2, 1, 3, 3, 2, 1, 3, 4, 4, 4, 3, 1, 3 };
    /// <summary>
    /// These are level numbers from 1, not indices. These realistic levels are helicopter missions;
    /// the rest are truck missions.
    /// </summary>
    static readonly int[] helicopterLevels = { 6, 9, 10, 12, 15 };

    static void CartoonCity()
    {
        var mc = Obj("MainController", null, true, "mainController").AddComponent<MainController>();
        // Objects built under this inactive root are skipped by Active and Show, whatever their
        // own activeSelf.
        var prefabs = Obj("Prefabs", null, false);
        var canvas = Obj("Canvas");
        // City fills the fields both city controllers share and returns the siren and click sound
        // for the briefing.
        var (siren, clickSound) = City(mc, canvas);
        mc.RataUsPanel = Panel("RateUsPanel", canvas, false);
        mc.missionsName = Enumerable.Range(1, 15).Select(i => "Mission " + i).ToArray();
        // Every cartoon level gets 180 seconds; the realistic city gives 240.
        mc.levelsTimers = Enumerable.Repeat(180f, 15).ToArray();
        mc.fireTrucks = Enumerable.Range(0, 3).Select(i =>
        {
            var truck = Truck("CartoonTruck" + i, prefabs);
            truck.AddComponent<MainTruckController>();
            // Each cartoon truck carries its own Water emitter that is already emitting, so Spray
            // hits fires as soon as a truck is active.
            Obj("Water", truck, true, "Water").AddComponent<EllipsoidParticleEmitter>().emit = true;
            return truck;
        }).ToArray();

        // The cartoon briefing takes the siren in sirenSound and the realistic one in
        // sirenSoundGameObject, so it is set here rather than inside Briefing.
        Briefing<brefingText>(canvas, clickSound).sirenSound = siren;

        // One blast effect object is shared by the mines of all 15 levels.
        var blast = Obj("BlastParticles", prefabs);
        mc.Levels = Enumerable.Range(1, 15).Select(n =>
        {
            var level = Obj("Level" + n, prefabs, true, "LLG");
            var lc = level.AddComponent<LevelC>();
            // Traffic runs on levels 5, 10 and 15.
            lc.trafficOn = n % 5 == 0;
            lc.firesGameObject = Missions(level, cartoonMissions[n - 1], false);
            // Hurdles counts every mission object, the parking point included: level 13, with a
            // count of 4, gets 4.
            lc.Hurdles = lc.firesGameObject.Length;
            // Only level 1 gets the four hint triggers; every level gets a cone.
            Hints(level, n == 1, "minewarning", "conehit", "smess", "changecamera");
            var mine = Trigger("mine", level).AddComponent<Blast>();
            // Each mine sits at local (40, 0, 40), with radius 20 and power 500.
            mine.transform.localPosition = new Vector3(40, 0, 40);
            (mine.blastParticles, mine.radius, mine.power, mine.upForce, mine.destroyme) = (blast, 20, 500, 2, 0.5f);
            return level;
        }).ToArray();

        var cc = Obj("CameraController").AddComponent<CameraController>();
        cc.playerCamera = Obj("Main Camera");
        cc.playerCamera.AddComponent<RCCCarCamera>();
        // The camera button calls the camera controller directly, skipping the shared handler.
        Btn("camera", canvas, b => cc.cameraButtonClick());
        Obj("MapCamera").AddComponent<mapCameraMovement>();
    }

    static void RealisticCity()
    {
        var main = Obj("MainController", null, true, "mainController");
        // Both controllers sit on the one MainController object. City fills rc, while the truck,
        // hose and helicopter fields go to city.
        var rc = main.AddComponent<RealisticCityMainController>();
        var city = main.AddComponent<RealisticCityController>();
        var prefabs = Obj("Prefabs", null, false);
        var canvas = Obj("Canvas");
        var (siren, clickSound) = City(rc, canvas);
        rc.touchHelpPanel = Panel("TouchHelpPanel", canvas, false);
        rc.truckTutorial = Panel("TruckTutorial", canvas, false);
        Btn("trucktutorialoff", rc.truckTutorial, b => rc.TruckTutorial_Off_Btn_Clk());
        rc.heliTutorial = Panel("HeliTutorial", canvas, false);
        Btn("helitutorialoff", rc.heliTutorial, b => rc.HeliTutorial_Off_Btn_Clk());
        rc.sirenGameObjectAudio = siren;
        rc.levelsTimers = Enumerable.Repeat(240f, 15).ToArray();
        rc.fireTrucks = Enumerable.Range(0, 3).Select(i =>
        {
            var truck = Truck("RealisticTruck" + i, prefabs);
            Obj("WHB", truck, true, "WHB").transform.localPosition = new Vector3(0, 3, 1);
            var controller = truck.AddComponent<MainTruckControllerR>();
            controller.lightGameObjectsToBlink = Enumerable.Range(1, 2).Select(l =>
            {
                var light = Obj("RouterLight" + l, truck);
                light.AddComponent<Animator>().enabled = false;
                light.AddComponent<rotatingrouter>();
                return light;
            }).ToArray();
            return truck;
        }).ToArray();

        // Truck controls and the hose; the helicopter's hose and its held buttons.
        var hose = Btn("hose", canvas, b => city.TruckFireHosebuttonClick()).gameObject;
        // This reads the three control buttons that City set on rc, so City has to run before this
        // line or the array holds nulls.
        city.truckButtons = new[] { rc.tiltButton, rc.steeringButton, rc.moveButton, hose };
        // The hose root starts inactive, which hides the water gun and its Water object from Spray
        // until it is activated.
        city.FireHose = Obj("FireHose", null, false);
        var gunBase = Obj("WaterGunBase", city.FireHose, true, "WaterGunBase");
        gunBase.AddComponent<AudioSource>();
        var gun = gunBase.AddComponent<WaterGunBaseControl>();
        gun.waterGun = Obj("WaterGun", gunBase);
        gun.waterParticles = Obj("Water", gun.waterGun, true, "Water");
        // The emitter starts with emit false, unlike the cartoon trucks', so Spray hits nothing
        // until something turns it on.
        gun.waterParticles.AddComponent<EllipsoidParticleEmitter>();
        city.TouchCanvas = Panel("TouchCanvas", canvas, false);
        // These touch buttons get no click handler, so Click refuses them. The one named spray is
        // the button Spray holds, and each button stores a function name.
        foreach (var (n, f) in new[] { ("up", "up"), ("down", "down"), ("spray", "DropWaterOn") })
            Btn(n, city.TouchCanvas, null).gameObject.AddComponent<PressStates>().ref_FunctionName = f;
        city.heliCopterButtons = new[] { Btn("helihose", canvas, b => city.HeliCopterFireHosebuttonClick()).gameObject }
            .Concat(new[] { "heliup", "helidown" }.Select(n =>
            {
                // Substring(4) drops the heli prefix, so heliup stores up and helidown stores
                // down, with the gun base in ref_Class.
                var held = Btn(n, canvas, null).gameObject.AddComponent<HelicopterButtonsControl>();
                (held.ref_Class, held.ref_FunctionName) = (gunBase, n.Substring(4));
                return held.gameObject;
            })).ToArray();
        city.HeliCopterSpawner = Obj("HeliCopterSpawner", null, false);
        // The helicopter is built as a truck, so it also gets the Player tag, a collider, a
        // rigidbody, a car controller and a CP point.
        var heli = city.helicopterGameObject = Truck("HelicopterModel", city.HeliCopterSpawner);
        heli.transform.localPosition = new Vector3(0, 60, 0);
        // An empty array rather than null, since the helicopter has no lights to blink.
        heli.AddComponent<MainTruckControllerR>().lightGameObjectsToBlink = new GameObject[0];
        city.heliCopterWaterHosePosition = Obj("HeliHose", heli);
        city.heliCopterMainCameraParent = Obj("HeliCameraParent", heli);
        city.heliCopterMainCameraFollowingPosition = Obj("HeliCameraPosition", city.heliCopterMainCameraParent);
        city.heliCopterMainCameraFollowingPosition.transform.localPosition = new Vector3(0, 10, -25);
        city.mainCamera = Obj("Main Camera");
        city.mainCamera.AddComponent<RCCCarCamera>();

        Briefing<brefingTextR>(canvas, clickSound).sirenSoundGameObject = siren;

        var night = new Material { name = "NightSkybox" };
        var day = new Material { name = "DaySkybox" };
        rc.Levels = Enumerable.Range(1, 15).Select(n =>
        {
            var level = Obj("Level" + n, prefabs, true, "LLG");
            var lr = level.AddComponent<LevelR>();
            // Helicopter missions fall on levels 6, 9, 10, 12 and 15; every other level is a truck
            // mission.
            lr.HelicopterMission = helicopterLevels.Contains(n);
            lr.TruckMission = !lr.HelicopterMission;
            (lr.Night, lr.NightSkyBox, lr.DaySkyBox) = (n % 4 == 0, night, day);
            // Night falls on levels 4, 8 and 12, and traffic runs on odd levels from 3 to 15. All
            // levels share the two skybox materials.
            lr.trafficOn = n % 2 == 1 && n > 1;
            // True picks the realistic scripts, Fire1 and parkingpointR.
            lr.firesGameObject = Missions(level, realisticMissions[n - 1], true);
            lr.Hurdles = lr.firesGameObject.Length;
            Hints(level, n == 1, "minewarning", "conehit", "firetutorial");
            return level;
        }).ToArray();
        Obj("MapCamera").AddComponent<mapCameraMovement>();
    }

    // What both cities' controllers share, under the same field names: the HUD, the end and pause
    // panels, the control buttons and the sounds; also the bars and traffic their scripts find.
    static (GameObject siren, GameObject clickSound) City(dynamic controller, GameObject canvas)
    {
        // The controller is dynamic, so each member below binds at run time. A field missing on
        // either city's controller throws when that scene is built, not at compile time.
        Action<Button> click = b => controller.GamePlayButtonClick(b);
        controller.missionText = Txt("Mission", canvas);
        controller.levelTimerText = Txt("Timer", canvas);
        Btn("pause", canvas, click);
        Btn("messageoff", canvas, click);
        // Kept as a GameObject so that the panel comparison below is a plain reference check.
        GameObject complete = controller.levelCompletePanel = Panel("LevelCompletePanel", canvas, false);
        controller.CoinsText = Txt("Coins", complete);
        controller.levelFailedPanel = Panel("LevelFailedPanel", canvas, false);
        GameObject pause = controller.pausePanel = Panel("PausePanel", canvas, false);
        Btn("resume", pause, click);
        // The complete panel gets next, restart and mainmenu; the failed and pause panels get
        // restart and mainmenu, and pause also has resume. Three buttons are named restart and
        // differ only in which panel is active.
        foreach (var panel in new GameObject[] { complete, controller.levelFailedPanel, pause })
            foreach (var n in panel == complete ? new[] { "next", "restart", "mainmenu" } : new[] { "restart", "mainmenu" })
                Btn(n, panel, click);
        controller.loadingPanel = Panel("LoadingPanel", canvas, false);
        Action<Button> control = b => controller.controllerButtonClick(b);
        // Only the tilt control starts active; handle and move start hidden.
        controller.tiltButton = Btn("Tilt", canvas, control).gameObject;
        controller.steeringButton = Btn("handle", canvas, control, false).gameObject;
        controller.moveButton = Btn("move", canvas, control, false).gameObject;
        controller.fireExtinguishedAudioGameObject = Audio("FireExtinguishedSound");
        controller.gameWinSoundGameObject = Audio("GameWinSound");
        controller.gameLoseSoundGameObject = Audio("GameLoseSound");
        // Also returned, so the briefing shares this same click sound object.
        GameObject clickSound = controller.buttonClicksoundGameObject = Audio("ButtonClickSound");
        Obj("HealthBar", canvas, true, "HealthBar").AddComponent<Image>();
        Obj("FireHealthBar", canvas, true, "FHB").AddComponent<Image>();
        Obj("TrafficManager", null, true, "TrafficManager").AddComponent<TSTrafficSpawner>();
        Obj("ITSManager", null, true, "ITSManager").AddComponent<ITSSpawnerChild>();
        Audio("CitySounds").AddComponent<SManager>();
        var siren = Audio("Siren");
        // The siren is already playing when the scene is built.
        siren.GetComponent<AudioSource>().Play();
        return (siren, clickSound);
    }

    // Both briefing scripts (tag BT) name these fields alike; the second dialogue holds GotIt.
    static T Briefing<T>(GameObject canvas, GameObject clickSound) where T : MonoBehaviour, new()
    {
        // The briefing is dynamic for the same reason as City: its fields are reached only by
        // name.
        var bt = Obj("BrefingText", canvas, true, "BT");
        bt.AddComponent<AudioSource>();
        dynamic briefing = bt.AddComponent<T>();
        briefing.brefingTextGameObject = Txt("BriefingText", bt);
        Action<Button> click = b => briefing.GamePlayButtonClick(b);
        // Both dialogues start inactive; closewc2 sits in the first and GotIt in the second.
        briefing.dialogues = new[] { Panel("Dialogue1", bt, false), Panel("Dialogue2", bt, false) };
        Btn("closewc2", briefing.dialogues[0], click);
        Btn("GotIt", briefing.dialogues[1], click);
        // The call button starts inactive and calls callOffFireBrigade directly.
        briefing.callingbuttonGameObject = Btn("call", canvas, b => briefing.callOffFireBrigade(), false).gameObject;
        briefing.callHintGameObject = Panel("CallHint", canvas, false);
        briefing.buttonClicksoundGameObject = clickSound;
        return (T)briefing;
    }

    static GameObject Truck(string name, GameObject parent)
    {
        // Every truck and the helicopter carry the Player tag, so several objects share the tag
        // that Enter looks up.
        var truck = Obj(name, parent, true, "Player");
        truck.AddComponent<Collider>();
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<RCCCarControllerV2>();
        // A CP point sits behind and above each vehicle, at local (0, 8, -12).
        Obj("CP", truck, true, "CP").transform.localPosition = new Vector3(0, 8, -12);
        return truck;
    }

    static GameObject Trigger(string name, GameObject parent, string tag = "Untagged")
    {
        var g = Obj(name, parent, true, tag);
        // This Collider is what Enter hands to OnTriggerEnter; without it the scripts would
        // receive null.
        g.AddComponent<Collider>();
        return g;
    }

    // Inactive missions under the level: fires, then a parking point last.
    static GameObject[] Missions(GameObject level, int count, bool realistic) => Enumerable.Range(1, count).Select(k =>
    {
        GameObject m;
        // The last index becomes the parking point, so a count of 3 gives fire1, fire2 and
        // parkingpoint.
        if (k == count)
        {
            m = Trigger("parkingpoint", level);
            var sprite = Obj("ParkingSprite", m).AddComponent<SpriteRenderer>().gameObject;
            if (realistic) m.AddComponent<parkingpointR>().parkingSprite = sprite;
            else m.AddComponent<parkingpoint>().parkingSprite = sprite;
        }
        else
        {
            m = Obj("fire" + k, level);
            var particles = Obj("FireParticles", m);
            // Fire particles start at size 3 instead of the default 1.
            particles.AddComponent<ParticleSystem>().startSize = 3;
            var steam = Obj("SteamParticles", m).AddComponent<EllipsoidParticleEmitter>().gameObject;
            var sprite = Obj("FireSprite", m);
            if (realistic)
            {
                var fire = m.AddComponent<Fire1>();
                (fire.FireParticles, fire.SteamParticles, fire.FireSprite) = (particles, steam, sprite);
            }
            else
            {
                var fire = m.AddComponent<Fire>();
                (fire.FireParticles, fire.SteamParticles, fire.FireSprite) = (particles, steam, sprite);
            }
        }
        // Missions are spaced 100 apart along x: fire1 at (100, 0, 50), fire2 at (200, 0, 50).
        m.transform.localPosition = new Vector3(100 * k, 0, 50);
        // Every mission starts inactive; this is set only after its children are made.
        m.SetActive(false);
        return m;
    }).ToArray();

    // Tutorial hint triggers on the first level; cones (Hurdle) on every level.
    static void Hints(GameObject level, bool tutorial, params string[] names)
    {
        if (tutorial) foreach (var n in names) Trigger(n, level);
        // The cone carries the Hurdle tag, while hint triggers keep the default tag.
        Trigger("cone", level, "Hurdle");
    }
}
