/*
 * The game's two scenes, built in code as the editor's scenes would hold them: every object that
 * the scripts reference, with the fields that the inspector sets. All art is blank.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each GameObject adds itself to Engine.All in its constructor, so everything built here is in
    /// the scene at once. An inactive parent hides a child from Find and Show even though the
    /// child's own flag stays true.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the one component T, added to a new object that holds only it and its Transform.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// The object is built normally, then taken out of Engine.All with its children, so it gets no
    /// frames and Find, Show and Physics never see it; only Instantiate copies, which register
    /// again, play. With T = Transform the result is the object's own transform.
    /// </summary>
    static T Prefab<T>(string name, params Type[] components)
    {
        var g = Obj(name, null, true, components);
        Engine.Prefab(g);
        return g.GetComponent<T>();
    }

    /// <summary>
    /// One zero sample per millisecond: Blank(1) holds 1000 samples at 1000 Hz, so the clip lasts 1
    /// s, and an AudioSource at pitch 2 reports playing for 0.5 s.
    /// </summary>
    static AudioClip Blank(float seconds) => new AudioClip { name = "blank", data = new float[(int)(seconds * 1000)], frequency = 1000 };

    /// <summary>
    /// Returns the object itself so calls can be chained; with loop, the source reports playing
    /// from Play until Stop.
    /// </summary>
    static GameObject Sound(GameObject g, bool loop = false)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = Blank(1);
        source.loop = loop;
        return g;
    }

    /// <summary>Four empty slots of the mixer, drawn black.</summary>
    static GameObject[] Slots(string name, GameObject parent) =>
        Enumerable.Range(0, 4).Select(i => { var image = Make<Image>(name + i, parent); image.color = new Color(0, 0, 0); return image.gameObject; }).ToArray();

    public static void MainScene()
    {
        // The canvas only groups the UI and holds nothing but its Transform.
        var ui = Obj("Canvas");
        var gm = Make<GameManager>("GameManager");
        // Both ReklamScript flags are set on the same object that holds GameManager.
        var ads = gm.gameObject.AddComponent<ReklamScript>();
        ads.IsReklamBanner = ads.IsReklamInterstitial = true;

        var cam = Obj("MainCamera", null, true, typeof(Camera));
        cam.transform.position = new Vector3(0, 5, -8);
        cam.AddComponent<CameraScript>().mouseSensitivity = 0.02f;
        // The first camera starts active, the second inactive.
        gm.Cams = new[] { cam, Obj("Food Camera", null, false, typeof(Camera)) };
        gm.LightningRoom = Obj("Room Light", null, true, typeof(Light));
        Obj("Ground");

        // HeatPanel, RainPanel, FoodPanel and TrainingPanel are children of MainPanel, and
        // FoodMixturePanel and XylophonePanel sit one level deeper, so each one is active in the
        // hierarchy only when every panel above it is active too.
        gm.MainPanel = Obj("MainPanel", ui, false);
        gm.HeatPanel = Obj("HeatPanel", gm.MainPanel, false);
        gm.RainPanel = Obj("RainPanel", gm.MainPanel, false);
        gm.FoodPanel = Obj("FoodPanel", gm.MainPanel, false);
        gm.TrainingPanel = Obj("TrainingPanel", gm.MainPanel, false);
        gm.FoodMixturePanel = Obj("FoodMixturePanel", gm.FoodPanel, false);
        gm.XylophonePanel = Obj("XylophonePanel", gm.TrainingPanel, false);
        gm.XylophoneScroll = Obj("XylophoneScroll", ui, false);
        gm.ExitPanel = Obj("ExitPanel", ui, false);
        gm.FoodPanelTop = Obj("FoodPanelTop", ui, false);
        gm.FlyTopPanel = Obj("FlyTopPanel", ui, false);
        var joystick = Make<Image>("JoyStick", ui);
        gm.JoyStick = new[] { joystick.gameObject, Make<Image>("FlapButton", ui).gameObject };
        Make<Image>("Knob", joystick.gameObject);
        // Disables the joystick image, its Knob (its only child, made just above) and the flap
        // button, so Show prints no phrase for any of them.
        foreach (var image in new[] { joystick.gameObject, joystick.transform.GetChild(0).gameObject, gm.JoyStick[1] }) image.GetComponent<Image>().enabled = false;

        var gauges = Obj("Gauges", ui);
        var satiety = Obj("SatietyMeasure", gauges, false);
        // The satiety and training gauges sit inside these inactive holders, which the bird also
        // receives, so they stay hidden until the holders are switched on.
        var training = Obj("TrainingMeasure", gauges, false);
        gm.ImgHeat = Make<Image>("HeatGauge", gauges);
        gm.ImgLight = Make<Image>("LightGauge", gauges);
        gm.ImgMagic = Make<Image>("MagicGauge", gauges);
        gm.ImgSatiety = Make<Image>("SatietyGauge", satiety);
        gm.ImgTraining = Make<Image>("TrainingGauge", training);
        gm.ImgMaturation = Make<Image>("MaturationBar", gauges);
        // Show prints an enabled Image's localScale, so this bar first reads with an x scale of 0.
        gm.ImgMaturation.transform.localScale = new Vector3(0, 1, 1);
        gm.txtMaturation = Make<Text>("Maturation", gauges);
        var first = Obj("FirstPoint", gauges);
        var last = Obj("LastPoint", gauges);
        var crack = Obj("CrackPoint", gauges);
        // The first and last points stand 10 units apart at height 9; the crack point keeps its
        // default position.
        first.transform.position = new Vector3(-5, 9, 0);
        last.transform.position = new Vector3(5, 9, 0);
        var black = Obj("BlackPanel", ui, false);

        // The egg carries its script, mesh, renderer and animator, and Sound adds its AudioSource
        // to the same object.
        var egg = Obj("Egg", null, true, typeof(EggScript), typeof(MeshFilter), typeof(MeshRenderer), typeof(Animator));
        var eggScript = Sound(egg).GetComponent<EggScript>();
        egg.transform.position = new Vector3(0, 1, 0);
        // Six meshes named Egg0 to Egg5, one more than the five Cracks values below.
        eggScript.EggMesh = Enumerable.Range(0, 6).Select(i => new Mesh { name = "Egg" + i }).ToArray();
        eggScript.Cracks = new[] { 5, 10, 15, 20, 25 };
        eggScript.FinalCrack = 30;
        eggScript.FirstPoint = first;
        eggScript.LastPoint = last;
        eggScript.CrackPoint = crack;
        // Lightning and Statue are inactive roots; the explosion is the egg's child, so it is
        // hidden whenever the egg is inactive.
        eggScript.Lightning = Obj("EggLightning", null, false);
        eggScript.Expo = Obj("EggExplosion", egg, false, typeof(ParticleSystem));
        eggScript.BlackPanel = black;
        eggScript.Statue = Obj("Statue", null, false);
        eggScript.CrackSoundObj = Sound(Obj("CrackSound"));

        // The bird starts inactive and shares the gauge points and the black panel with the egg.
        var bird = Make<BirdScript>("Bird", null, false);
        bird.gameObject.AddComponent<Animator>();
        bird.transform.position = new Vector3(0, 1, 0);
        bird.Cracks = new[] { 100, 200, 300, 400, 500 };
        bird.FinalCrack = 600;
        // Each of these three arrays has six entries, against five Cracks values.
        bird.CrackVector = new[] { 1, 1.2f, 1.4f, 1.6f, 1.8f, 2 };
        bird.CrackScale = new[] { 1, 1.2f, 1.4f, 1.6f, 1.8f, 2 };
        bird.DustVector = new[] { 0, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
        bird.FirstPoint = first;
        bird.LastPoint = last;
        bird.CrackPoint = crack;
        bird.BlackPanel = black;
        bird.BirdExpo = Obj("BirdExplosion", bird.gameObject, false, typeof(ParticleSystem));
        bird.Tunek = Sound(Obj("Perch", null, false));
        bird.SatietyMeasure = satiety;
        bird.TrainingMeasure = training;
        bird.SelfBurnPanel = Obj("SelfBurnPanel", ui, false);
        bird.SelfBurnImage = Make<Image>("SelfBurnBar", bird.SelfBurnPanel);
        bird.SelfBurnImage.transform.localScale = new Vector3(0, 1, 1);
        // MainBody is the only child of the bird that starts active.
        bird.MainBody = Obj("MainBody", bird.gameObject, true, typeof(ParticleSystem), typeof(SkinnedMeshRenderer));
        bird.btnFoodPanel = Obj("btnFoodPanel", gm.MainPanel, false);
        bird.btnTrainingPanel = Obj("btnTrainingPanel", gm.MainPanel, false);
        bird.Dust = Obj("Dust", bird.gameObject, false);
        bird.Ashe = Obj("Ashe", bird.gameObject, false);
        bird.Smoke = Obj("Smoke", bird.gameObject, false);
        bird.Smoke2 = Obj("Smoke2", bird.gameObject, false);
        // The bonus text is a prefab: every Instantiate copy takes over its TextMesh text "+500",
        // while the position given here is replaced by the position passed to Instantiate.
        bird.txtBonus = Prefab<BonusTextScript>("BonusText", typeof(TextMesh), typeof(BonusTextScript)).gameObject;
        bird.txtBonus.GetComponent<TextMesh>().text = "+500";
        bird.txtBonus.transform.position = new Vector3(0, 3, 0);
        bird.Yemlik = Obj("Feeder", null, false);
        bird.Lightning = Obj("BirdLightning", null, false);
        // Players holds the egg first, then the bird.
        gm.Players = new[] { egg, bird.gameObject };

        var owen = Sound(Obj("Owen", null, true, typeof(OwenScript)), true).GetComponent<OwenScript>();
        var burners = Obj("Burners", owen.gameObject, false);
        // Burner0 to Burner2, each with a Glow particle child, sit under the inactive Burners
        // holder.
        for (int i = 0; i < 3; i++)
        {
            var burner = Obj("Burner" + i, burners, true, typeof(ParticleSystem), typeof(BurnerControlScript));
            Obj("Glow", burner, true, typeof(ParticleSystem));
        }
        owen.OwenLight = Obj("OwenLight", owen.gameObject, true, typeof(Light));
        // The oven light starts dark, so Show prints light 0.00 for it.
        owen.OwenLight.GetComponent<Light>().intensity = 0;
        owen.Bar = Make<Scrollbar>("HeatBar", gm.HeatPanel);
        // Disabled, so scroll HeatBar answers that it is disabled; before that, while HeatPanel
        // and MainPanel are inactive, Find fails with "no object HeatBar".
        owen.Bar.enabled = false;
        owen.btnFire = Make<Button>("btnFire", gm.HeatPanel);

        var cleaner = Make<CleanerScript>("Cleaner");
        cleaner.Rain = Sound(Obj("Rain", cleaner.gameObject, true, typeof(ParticleSystem)), true);
        cleaner.Magic = Sound(Obj("Magic", cleaner.gameObject, true, typeof(ParticleSystem)), true);
        // Only Magic gets a duration, so it reports playing for 10 s after Play; Rain, Maker and
        // Starter have 0 and play until stopped.
        cleaner.Magic.GetComponent<ParticleSystem>().duration = 10;
        cleaner.Maker = Obj("Maker", cleaner.gameObject, true, typeof(ParticleSystem));
        cleaner.Starter = Obj("Starter", cleaner.gameObject, true, typeof(ParticleSystem));
        cleaner.Bar = Make<Scrollbar>("RainBar", gm.RainPanel);
        cleaner.Bar.enabled = false;
        cleaner.btnRain = Make<Button>("btnRain", gm.RainPanel);

        var xylophone = Sound(Obj("Xylophone", null, true, typeof(XylophoneScript))).GetComponent<XylophoneScript>();
        // Eight silent notes of growing length: note i lasts 1 + 0.05·i seconds, so note 7 lasts
        // 1.35 s, or 1350 samples.
        xylophone.Notes = Enumerable.Range(0, 8).Select(i => Blank(1 + i * 0.05f)).ToArray();
        // This scrollbar sits on the inactive XylophoneScroll object, starts at 0.5 and, unlike
        // HeatBar and RainBar, stays enabled.
        xylophone.ScXyl = gm.XylophoneScroll.AddComponent<Scrollbar>();
        xylophone.ScXyl.value = 0.5f;

        Obj("Talk", null, true, typeof(AudioScript), typeof(AudioSource)).GetComponent<AudioScript>().Cam = cam;

        var food = Sound(Obj("FoodManager", null, true, typeof(FoodManager))).GetComponent<FoodManager>();
        food.transform.position = new Vector3(0, 1, 10);
        gm.objFoodManager = food.gameObject;
        // One CutFood prefab is shared by all four food prefabs.
        var cut = Prefab<Transform>("CutFood").gameObject;
        // The four food prefabs come in the order Apple, Banana, Bread, CupCake; each has a
        // Rigidbody, so its copies fall under Engine's gravity.
        food.Food = new[] { "Apple", "Banana", "Bread", "CupCake" }.Select(n =>
        {
            var f = Prefab<FoodScript>(n, typeof(FoodScript), typeof(Rigidbody), typeof(MeshRenderer));
            f.Cutted = cut;
            return f.gameObject;
        }).ToArray();
        food.FoodCollecter = Obj("Collector").transform;
        // One counter per food, in the same order as the prefabs.
        food.txtFood = Enumerable.Range(0, 4).Select(i => Make<Text>("FoodCount" + i, gm.FoodPanelTop)).ToArray();
        food.txtTime = Make<Text>("Time", gm.FoodPanelTop);
        food.pnlTimeUP = Obj("TimeUpPanel", gm.FoodPanelTop, false);

        // The mixture script and its looping sound sit on FoodPanel itself, so the script gets
        // frames only while MainPanel and FoodPanel are both active.
        var mixture = Sound(gm.FoodPanel, true).AddComponent<FoodMixtureScript>();
        var mixer = gm.FoodMixturePanel;
        mixture.txtFood = Enumerable.Range(0, 4).Select(i => Make<Text>("StockCount" + i, mixer)).ToArray();
        // Four black slots per food, sixteen in all, named MixApple0 to MixCupCake3.
        mixture.ImgApples = Slots("MixApple", mixer);
        mixture.ImgBananas = Slots("MixBanana", mixer);
        mixture.ImgBreads = Slots("MixBread", mixer);
        mixture.ImgCupCakes = Slots("MixCupCake", mixer);
        mixture.btnMix = Obj("btnMix", mixer, false);
        mixture.ImgStock = new[] { Make<Image>("Stock", gm.FoodPanel), Make<Image>("MixerStock", mixer) };
        var icons = new[] { "AppleIcon", "BananaIcon", "BreadIcon", "CupCakeIcon" };
        // Each icon's Class is its index, 0 for AppleIcon to 3 for CupCakeIcon, in the same order
        // as the food prefabs and counters.
        for (int i = 0; i < 4; i++) Sound(Obj(icons[i], mixer)).AddComponent<FoodMoveScript>().Class = i;

        gm.FlyObject = Obj("FlyObject", null, false);
        // Bird2 sits under the inactive FlyObject, so neither its scripts nor gravity act on it
        // until that holder is activated.
        gm.Bird2 = Sound(Obj("Bird2", gm.FlyObject, true, typeof(BirdFlyScript), typeof(Rigidbody), typeof(Animator)));
        var fly = gm.Bird2.GetComponent<BirdFlyScript>();
        fly.Cam = cam.transform;
        fly.Bip01 = Obj("Bip01", gm.Bird2);
        // Flag is a prefab outside the scene, while FlagMain is a live child of FlyObject.
        fly.Flag = Prefab<Transform>("Flag").gameObject;
        fly.FlagMain = Obj("FlagMain", gm.FlyObject);
        fly.PanelFly = Obj("PanelFly", gm.FlyTopPanel);
        fly.txtFlyDistance = Make<Text>("FlyDistance", fly.PanelFly);
        fly.FlyImage = Make<Image>("FlyEnergy", fly.PanelFly);
        fly.PanelEnd = Obj("PanelEnd", gm.FlyTopPanel, false);
        fly.txtBestDistance = Make<Text>("BestDistance", fly.PanelEnd);
        fly.txtCurrentDistance = Make<Text>("CurrentDistance", fly.PanelEnd);

        Obj("Chest", null, true, typeof(ChestScript), typeof(Animator));
        // The ball is an active root with a Rigidbody, so gravity acts on it from the first frame.
        Obj("Ball", null, true, typeof(BallScript), typeof(Rigidbody)).transform.position = new Vector3(3, 0, 0);
        var torch = Make<TorchScript>("Torch");
        // Two objects share the name Flame, this inactive child and the prefab below; Find reaches
        // only the child, because the prefab is out of Engine.All.
        Obj("Flame", torch.gameObject, false);
        torch.PrefFire = Prefab<Transform>("Flame").gameObject;
    }

    public static void FinalScene()
    {
        // This scene is built with no GameManager or canvas, and its manager carries its own
        // sound.
        var final = Sound(Obj("FinalManager", null, true, typeof(FinalManager))).GetComponent<FinalManager>();
        Obj("MainCamera", null, true, typeof(Camera), typeof(Animator));
        final.BlackPanel = Obj("BlackPanel", null, true, typeof(Animator));
        final.BirdMain = Obj("BirdMain", null, true, typeof(Animator));
        final.BirdBody = Obj("BirdBody", final.BirdMain, true, typeof(Animator));
        final.Cabin = Obj("Cabin");
        final.Expo = Obj("Explosion", null, false);
        final.Bricks = Obj("Bricks", null, false);
        final.PartObj = Sound(Obj("Particles", null, true, typeof(ParticleSystem)));
        // The text starts inactive with its words already set; the restart and quit buttons are
        // inactive objects that hold only a Transform.
        final.txt = Obj("Text", null, false, typeof(Text));
        final.txt.GetComponent<Text>().text = "The End";
        final.btnRestart = Obj("btnRestart", null, false);
        final.btnQuit = Obj("btnQuit", null, false);
        final.TrailObj = Obj("Trail", null, false);
    }
}
