/*
 * Checks single gameplay props: some inside loaded city scenes, others built on bare GameObjects
 * where the test fills in the fields their scripts read. Build adds a component to a new object,
 * and the two-type form adds TFirst before T so T finds it in place. Drag gives one frame of a
 * touch beginning and one of it moving, at a fixed height of 300. The clock advances only through
 * Host.Wait and Host.Run, so angles, positions and timings can be checked as exact numbers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

public class PropsTests : Game
{
    static void City(string scene, int level)
    {
        PlayerPrefs.SetInt("levelToLoad", level);
        Load(scene);
        // Waits 1.1 s so that props started after a delay are running before the test acts.
        Host.Wait(1.1f);
    }

    static T Build<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
    static T Build<T, TFirst>(string name) where T : Component, new() where TFirst : Component, new() =>
        Build<TFirst>(name).gameObject.AddComponent<T>();

    static void Drag(float fromX, float toX)
    {
        Engine.SetTouches(new Touch { position = new Vector2(fromX, 300), phase = TouchPhase.Began });
        Host.Wait(Host.Frame);
        Engine.SetTouches(new Touch { position = new Vector2(toX, 300), phase = TouchPhase.Moved });
        Host.Wait(Host.Frame);
    }

    [Fact]
    public void TouchOnTheRightHalfTurnsTheWaterGunBase()
    {
        City("realisticcity", 2);
        Host.Click("hose");
        var gunBase = GameObject.FindWithTag("WaterGunBase").transform;
        Drag(900, 1000);
        // A 100-pixel drag on the right half turns the base by 1°; a drag starting at x 100 on the
        // left half leaves it at 1°.
        Assert.Equal(1, gunBase.localEulerAngles.y, 3);
        Drag(100, 600);
        Assert.Equal(1, gunBase.localEulerAngles.y, 3);
    }

    [Fact]
    public void HeldButtonsPitchTheBarrelWithinItsClampsAndSprayWater()
    {
        City("realisticcity", 2);
        Host.Click("hose");
        var barrel = Find("WaterGun").transform;
        Host.Run("hold up 1");
        // The barrel pitches about 25° per second: one second of up gives 335; a further 0.9 s
        // would reach 312.5, but it stops at 315.
        Assert.Equal(335, barrel.localEulerAngles.x, 0);
        Host.Run("hold up 0.9");
        Assert.Equal(315, barrel.localEulerAngles.x, 2);
        Host.Run("hold down 1");
        // One second of down takes 315 to 340; 0.77 s more would give 359.25, but it stops at 359.
        Assert.Equal(340, barrel.localEulerAngles.x, 0);
        Host.Run("hold down 0.77");
        Assert.Equal(359, barrel.localEulerAngles.x, 2);

        var emitter = Find("Water").GetComponent<EllipsoidParticleEmitter>();
        var sound = GameObject.FindWithTag("WaterGunBase").GetComponent<AudioSource>();
        Host.Run("hold spray 0.5");
        // Water flows and its sound plays only while spray is held; one frame after release both
        // stop.
        Assert.True(emitter.emit && !sound.mute);
        Host.Wait(Host.Frame);
        Assert.False(emitter.emit || !sound.mute);
    }

    [Fact]
    public void HeldHelicopterButtonsSendTheirMessageEveryFrame()
    {
        City("realisticcityheli", 9);
        Host.Click("helihose");
        Host.Run("hold heliup 0.4");
        // 0.4 s held at the same 25° per second gives 350, and the angle does not change once the
        // button is released.
        Assert.Equal(350, Find("WaterGun").transform.localEulerAngles.x, 0);
        Host.Wait(1);
        Assert.Equal(350, Find("WaterGun").transform.localEulerAngles.x, 0);
    }

    [Fact]
    public void TruckUiAppliesStoredSettingsAndTogglesTheSiren()
    {
        PlayerPrefs.SetInt("musicPreferences", 1);
        PlayerPrefs.SetInt("vehicleController", 1);
        var ui = Build<TruckUiController, RCCCarControllerV2>("Truck");
        ui.backgroundAudioGameObject = Build<AudioSource>("Music").gameObject;
        ui.TruckSirenGameObject = Build<AudioSource>("Siren").gameObject;
        (ui.tiltButton, ui.steeringButton, ui.moveButton) = (Build<Button>("Tilt").gameObject, Build<Button>("handle").gameObject, Build<Button>("move").gameObject);
        var rcc = ui.GetComponent<RCCCarControllerV2>();
        var siren = ui.TruckSirenGameObject.GetComponent<AudioSource>();
        // One frame so the controller's start-up code applies the stored prefs: music muted, siren
        // playing, engine volume 0.51 and tilt steering for scheme 1.
        Host.Wait(Host.Frame);
        Assert.False(siren.mute);
        Assert.True(ui.backgroundAudioGameObject.GetComponent<AudioSource>().mute);
        Assert.Equal(0.51f, rcc.maxEngineSoundVolume);
        Assert.True(rcc.useAccelerometerForSteer);
        ui.SirenButtonClick();
        Assert.True(siren.mute);
        ui.controllerButtonClick(ui.steeringButton.GetComponent<Button>());
        // Choosing the steering button switches to scheme 2, shows the move button in its place
        // and turns off both tilt and wheel steering.
        Assert.True(ui.moveButton.activeSelf && !ui.steeringButton.activeSelf);
        Assert.Equal(2, Pref("vehicleController"));
        Assert.False(rcc.useAccelerometerForSteer || rcc.steeringWheelControl);

        PlayerPrefs.SetInt("soundPreferences", 1);
        ui = Build<TruckUiController, RCCCarControllerV2>("Truck");
        // Music and siren point at the same source; with sound stored as off, the engine volume is
        // 0 and a siren click leaves the siren muted.
        ui.backgroundAudioGameObject = ui.TruckSirenGameObject = Build<AudioSource>("Siren").gameObject;
        Host.Wait(Host.Frame);
        ui.SirenButtonClick();
        Assert.True(ui.TruckSirenGameObject.GetComponent<AudioSource>().mute);
        Assert.Equal(0, ui.GetComponent<RCCCarControllerV2>().maxEngineSoundVolume);
    }

    [Fact]
    public void ArrowSpinsAndTurnsBackAtItsAnchors()
    {
        var arrow = Build<Arrow>("Arrow");
        arrow.upArrow = new GameObject("UpAnchor").transform;
        arrow.downArrow = new GameObject("DownAnchor").transform;
        arrow.upArrow.position = new Vector3(0, 10, 0);
        arrow.downArrow.position = new Vector3(0, -10, 0);
        // With anchors at ±10 the arrow falls below -9 within 1.5 s while turning 100° a second,
        // reaching a yaw of 150.
        Host.Wait(1.5f);
        Assert.True(arrow.transform.position.y < -9);
        Assert.Equal(150, arrow.transform.eulerAngles.y, 1);
        // A collider named Down sends it back up past 9; one named Up clears movingUp by the next
        // frame.
        arrow.SendMessage("OnTriggerEnter", Build<Collider>("Down"));
        Host.Wait(1.5f);
        Assert.True(arrow.transform.position.y > 9);
        arrow.SendMessage("OnTriggerEnter", Build<Collider>("Up"));
        Host.Wait(Host.Frame);
        Assert.False(arrow.movingUp);
    }

    [Fact]
    public void ArrowScriptTurnsTowardTheObjectTaggedAD()
    {
        var arrow = Build<ArrowScript>("ArrowScript");
        // The destination field points north, but the arrow turns to the AD-tagged object at x 10:
        // still at yaw 0 after 0.9 s, at 90 by 1.1 s.
        arrow.destination = new GameObject("North") { tag = "Untagged" };
        arrow.destination.transform.position = new Vector3(0, 0, 10);
        new GameObject("Destination") { tag = "AD" }.transform.position = new Vector3(10, 0, 0);
        Host.Wait(0.9f);
        Assert.Equal(0, arrow.transform.eulerAngles.y, 2);
        Host.Wait(0.2f);
        Assert.Equal(90, arrow.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void TheMineFlingsThePlayerPushesBodiesNearbyAndGoes()
    {
        City("cartooncity", 2);
        var player = GameObject.FindWithTag("Player");
        var mine = Find("mine");
        player.transform.position = mine.transform.position + new Vector3(0, 0, -5);
        // The near crate sits 10 units along +x from the mine; the far one stays where it was
        // created.
        var crate = Build<Rigidbody, Collider>("Crate");
        crate.transform.position = mine.transform.position + new Vector3(10, 0, 0);
        var far = Build<Rigidbody, Collider>("FarCrate");
        Host.Enter("mine");
        Assert.True(Shown("BlastParticles(Clone)"));
        Assert.Equal(mine.transform.position.x, Find("BlastParticles(Clone)").transform.position.x);
        // The blast is spawned at the mine, flings the player upward at more than 8000, pushes the
        // near crate away along +x and leaves the far crate still; the mine is gone within 0.5 s.
        Assert.True(player.GetComponent<Rigidbody>().velocity.y > 8000);
        Assert.True(crate.velocity.x > 0);
        Assert.Equal(0, far.velocity.magnitude);
        Host.Wait(0.5f);
        Assert.False(Shown("mine"));
    }

    [Fact]
    public void BoatsSailBackwardAndRespawnAtTheirPointOnAHurdle()
    {
        var prefabs = new GameObject("Prefabs");
        // The prefab sits under an inactive parent, so only the instance runs its script.
        prefabs.SetActive(false);
        var prefab = Build<BoatScripts>("Boat");
        prefab.transform.parent = prefabs.transform;
        var boat = Object.Instantiate(prefab);
        boat.boatToInstanciate = prefab.gameObject;
        boat.pointToInstanciate = new GameObject("BoatPoint");
        boat.pointToInstanciate.transform.position = new Vector3(50, 0, 0);
        Host.Wait(1);
        // The boat sails backward along z at 5 units a second.
        Assert.Equal(-5, boat.transform.position.z, 1);
        boat.SendMessage("OnCollisionEnter", new Collision(new GameObject("Rock") { tag = "Hurdle" }));
        // A Hurdle-tagged collision destroys the boat, which then compares false, and a new clone
        // appears at the boat point's x of 50.
        Assert.False(boat);
        Assert.Equal(50, GameObject.Find("Boat(Clone)").transform.position.x);
    }

    [Fact]
    public void RouterSpinsAndTheMapCameraFollowsThePlayerFromAbove()
    {
        City("realisticcity", 2);
        var router = Find("RouterLight1").transform;
        float before = router.localEulerAngles.y;
        Host.Wait(Host.Frame);
        // 5000 / 30 degrees are added in one frame, which is 5000° a second if the host steps 30
        // frames a second; modulo 360 keeps it within the range localEulerAngles returns.
        Assert.Equal((before + 5000f / 30) % 360, router.localEulerAngles.y, 1);
        GameObject.FindWithTag("Player").transform.position = new Vector3(12, 0, 34);
        Host.Wait(Host.Frame);
        // The map camera keeps the player's x and z at a height of 343.6; the vectors are compared
        // as strings so that tiny float differences do not count.
        Assert.Equal(new Vector3(12, 343.6f, 34).ToString(), Find("MapCamera").transform.position.ToString());
    }

    [Fact]
    public void SpawnersJoinThePlayerAndInfoTextHides()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(7, 0, 7);
        var changer = Build<SpawnerParentChanger>("Spawner");
        var child = Build<ITSSpawnerChild>("ITS");
        var info = Build<InfoText>("Info");
        Host.Wait(1.1f);
        // Within 1.1 s the spawner is parented to the player and moved onto it, so its world x
        // becomes the player's 7.
        Assert.Equal(player.transform, changer.transform.parent);
        Assert.Equal(7, changer.transform.position.x);
        Host.Wait(1.8f);
        Assert.True(info.gameObject.activeSelf);
        Host.Wait(0.2f);
        // The info text hides between 2.9 and 3.1 s; the ITS spawner joins the player between 4.9
        // and 5.1 s.
        Assert.False(info.gameObject.activeSelf);
        Host.Wait(1.8f);
        Assert.Null(child.transform.parent);
        Host.Wait(0.2f);
        Assert.Equal(player.transform, child.transform.parent);
    }

    [Fact]
    public void ForcedResetReloadsTheSceneOnTheResetButton()
    {
        int builds = 0;
        // The builder counts its runs, so 2 after the reset button proves the scene was rebuilt,
        // not just reset.
        Engine.RegisterScene("test", () => { builds++; Build<ForcedReset, GUITexture>("Reset"); });
        Load("test");
        Engine.PressButton("ResetObject");
        Host.Wait(Host.Frame);
        Assert.Equal(2, builds);
        Assert.Equal("test", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FireLightFlickersUntilItIsPutOut()
    {
        var fire = Build<FireLight, Light>("FireLight");
        var light = fire.GetComponent<Light>();
        var seen = Enumerable.Range(0, 20).Select(_ => { Host.Wait(0.1f); return light.intensity; }).ToList();
        // 20 samples 0.1 s apart must give more than 10 distinct intensities, all between 0 and 2,
        // and the light must stay within 0.9 of one unit up from its parent.
        Assert.True(seen.Distinct().Count() > 10 && seen.All(i => i >= 0 && i <= 2));
        Assert.True(Vector3.Distance(fire.transform.localPosition, Vector3.up) < 0.9f);
        fire.Extinguish();
        float last = light.intensity;
        // Within 0.5 s of Extinguish the light is turned off and its intensity no longer changes.
        Host.Wait(0.5f);
        Assert.False(light.enabled);
        Assert.Equal(last, light.intensity);
    }

    [Fact]
    public void ParticleEffectsExtinguishScaleAndPlaySmoke()
    {
        var root = Build<ExtinguishableParticleSystem, ParticleSystem>("Fire");
        var child = Build<ParticleSystem>("Sparks");
        child.transform.parent = root.transform;
        var multiplier = root.gameObject.AddComponent<ParticleSystemMultiplier>();
        multiplier.multiplier = 3;
        var smoke = Build<SmokeParticles, AudioSource>("Smoke");
        smoke.extinguishSounds = new[] { new AudioClip(), new AudioClip() };
        Host.Wait(Host.Frame);
        // The multiplier of 3 on the root has scaled the child system's start size, speed and
        // lifetime, and the child is playing.
        Assert.Equal(3, child.startSize);
        Assert.Equal(15, child.startSpeed);
        Assert.Equal(10, child.startLifetime);
        Assert.True(child.isPlaying);
        root.Extinguish();
        // Extinguish stops emission on the root and its child; the smoke plays one of its two
        // extinguish clips.
        Assert.False(child.enableEmission || root.GetComponent<ParticleSystem>().enableEmission);
        Assert.Contains(smoke.GetComponent<AudioSource>().clip, smoke.extinguishSounds);
        Assert.True(smoke.GetComponent<AudioSource>().isPlaying);
    }
}
