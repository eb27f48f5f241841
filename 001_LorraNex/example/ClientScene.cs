/*
 * Builds the client's UI scene as objects in code. Build creates the managers, then a Canvas
 * holding the video panel and the battle panel, and assigns each component's inspector fields.
 * Widget<T> fills a component's still-unset public fields of engine types with named children,
 * blank sprites or colours, so callers set only what it cannot infer. Prefabs that other code
 * loads by path are made with EngineLoop.Prefab and registered under a Resources path; the rest go
 * straight into fields. Load passes Build to EngineLoop.LoadScene, so Canvas and BattlePanelObject
 * stay null until Load has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TransitionalObjects;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace LorraNexHost
{
    /// <summary>
    /// What the client's scene holds: its objects with their real components and inspector fields,
    /// the prefabs the code loads from Resources, and blank sprites where the art is missing.
    /// </summary>
    public static class ClientScene
    {
        /// <summary>
        /// Root of the UI; Build sets it, and UIManager and MainCanvas get it as their mainCanvas.
        /// </summary>
        public static GameObject Canvas;
        /// <summary>
        /// Holds BattleState and BattlePanel on one object; both LeftSlice and RightSlice hang
        /// below it.
        /// </summary>
        public static GameObject BattlePanelObject;

        /// <summary>Builds the scene; Awake and OnEnable run once it stands, as on a scene load.</summary>
        public static void Load()
        {
            EngineLoop.LoadScene(Build);
        }

        /// <summary>
        /// Children are built first and the UIManager and MainCanvas references are assigned last,
        /// so every field holds a finished object before the components' Awake runs.
        /// </summary>
        private static void Build()
        {
            new GameObject("GameManager", typeof(GameManager));
            new GameObject("TimerManager", typeof(TimerManager));
            var sprites = new GameObject("SpritesManager").AddComponent<SpritesManager>();
            // The single atlas carries blank sprites under the names from BlankAtlas, so sprite
            // lookups by name have something to return.
            sprites.atlaseArray = new[] { BlankAtlas() };
            new GameObject("LoginManager", typeof(LoginManager));

            Canvas = new GameObject("Canvas");
            var ui = Canvas.AddComponent<UIManager>();
            var main = Canvas.AddComponent<MainCanvas>();

            GameObject video = Node("VideoPanel", Canvas);
            // The RawImage sits on the same object as VideoPanel, and ConnectStatusWidget later
            // reads this VideoPanel back from the object.
            video.AddComponent<VideoPanel>().rawImage = video.AddComponent<RawImage>();

            BattlePanelObject = Node("BattlePanel", Canvas);
            var state = BattlePanelObject.AddComponent<BattleState>();
            var panel = BattlePanelObject.AddComponent<BattlePanel>();
            GameObject left = Node("LeftSlice", BattlePanelObject);
            GameObject right = Node("RightSlice", BattlePanelObject);
            // The prefab is an Image with one "Text" child carrying the caption.
            state.prefabReady = Overlay("Ready", "等待开始");
            // PreparingWidget is added when the prefab is made, so its two labels are plain
            // children; TextTime starts empty.
            GameObject preparing = EngineLoop.Prefab("Preparing", typeof(PreparingWidget));
            Label("TextTime", preparing);
            Label("TextLabel", preparing, "三分钟准备");
            state.prefabPreparing = preparing;
            state.prefabSelfchecking = Widget<SelfCheckingWidget>(EngineLoop.Prefab("Selfchecking")).gameObject;
            var freeze = Widget<FreezeWidget>(EngineLoop.Prefab("Freeze"));
            // Range(1, 5) yields 1 to 5, giving prefabs Freeze1..Freeze5 with sprites
            // freeze_1..freeze_5.
            freeze.prefabFreeze = Enumerable.Range(1, 5).Select(i => ImagePrefab("Freeze" + i, "freeze_" + i)).ToArray();
            state.prefabFreeze = freeze.gameObject;
            state.prefabFighting = Widget<FightTimeWidget>(EngineLoop.Prefab("Fighting")).gameObject;

            // OwnRobot and Teams hang the own HUD and the teammates under LeftSlice; Teams also
            // puts the head strip and base bars on the battle panel itself.
            OwnRobot(left);
            Teams(BattlePanelObject, left);
            Effects(panel);
            // The map is the only widget under RightSlice.
            var map = Widget<MapPlayerManager>(Node("Map", right));
            map.prefabPlayer = Widget<MapPlayer>(EngineLoop.Prefab("MapPlayer")).gameObject;
            // The field's 28 x 15 m, with room for the markers' start corners (33, 33) and (313, 150).
            ((RectTransform)map.transform).sizeDelta = new Vector2(346, 183);
            // The manager lives in the scene, while DeviceItem exists only as the prefab it is
            // given.
            Widget<DeviceStatusManager>(Node("DeviceStatusManager", left)).prefab_device = Widget<DeviceItem>(EngineLoop.Prefab("DeviceItem")).gameObject;
            // Text and RobotDevice are added when the object is made, so RobotDevice finds its
            // Text on the same object.
            Node("RobotDevice", left, typeof(Text), typeof(RobotDevice));
            Node("RobotInput", Canvas, typeof(RobotInput));
            // DebugWidget sits two levels below the battle panel and keeps a direct reference to
            // the BattlePanel component.
            Widget<DebugWidget>(Node("DebugWidget", Node("DebugPanel", BattlePanelObject))).battlePanel = panel;
            // Registered under its Resources path, so code loading that path gets the panel built
            // by Settings.
            Resources.Register("Prefabs/SetModulePanel/SetModulePanel", Settings());
            GameObject helpers = Node("Helpers", Canvas);
            Widget<LorraNex.RadialFillEffect>(Node("RadialFillEffect", helpers)).timerLimit = 2f;
            var load = Node("LoadScene", helpers).AddComponent<LorraNex.LoadScene>();
            load.sceneName = "Main";
            // The button's click calls LoadSceneOnCLick on the LoadScene component, which holds
            // sceneName "Main".
            Button("BtnLoadScene", load.gameObject, "Load").onClick.AddListener(load.LoadSceneOnCLick);

            LoginWidget(Canvas);
            // Find("LeftSlice") returns the same child created earlier as left.
            ConnectStatusWidget(Node("ConnectStatusWidget", BattlePanelObject.transform.Find("LeftSlice").gameObject), video);
            GameTimeWidget(Node("GameTimeWidget", BattlePanelObject));

            ui.mainCanvas = Canvas;
            ui.battlePanel = BattlePanelObject;
            main.videoPanel = video;
            main.battlePanel = BattlePanelObject;
            // The GM box is kept only as a prefab on MainCanvas, not placed in the scene.
            main.prefGMGround = GMGround();
        }

        /// <summary>
        /// The dropdown's caption is a "Label" child; its twelve options, R1..R6 and B1..B6, are
        /// indexed 0 to 11.
        /// </summary>
        private static void LoginWidget(GameObject parent)
        {
            var w = Node("LoginWidget", parent).AddComponent<LoginWidget>();
            w.btnLogin = Button("BtnLogin", w.gameObject, "Login");
            w.dropRobotID = Node("DropRobotID", w.gameObject).AddComponent<Dropdown>();
            w.dropRobotID.captionText = Label("Label", w.dropRobotID.gameObject);
            w.dropRobotID.AddOptions(new List<string> { "R1", "R2", "R3", "R4", "R5", "R6", "B1", "B2", "B3", "B4", "B5", "B6" });
            w.inputRobotName = Node("InputRobotName", w.gameObject).AddComponent<InputField>();
            w.imgSig = Image("ImgSig", w.gameObject, "login_sig");
            w.textLoginStatus = Label("TextLoginStatus", w.gameObject);
        }

        /// <summary>
        /// All four signal images start on the "disconnect" sprite; the two prefabs give an Image
        /// with the connect or the disconnect sprite.
        /// </summary>
        private static void ConnectStatusWidget(GameObject g, GameObject video)
        {
            var w = g.AddComponent<ConnectStatusWidget>();
            w.videoPanel = video.GetComponent<VideoPanel>();
            w.imgLoginSig = Image("ImgLoginSig", g, "disconnect");
            w.imgPortSig = Image("ImgPortSig", g, "disconnect");
            w.imgVideoSig = Image("ImgVideoSig", g, "disconnect");
            w.imgRobotSig = Image("ImgRobotSig", g, "disconnect");
            w.textLogin = Label("TextLogin", g);
            w.textControl = Label("TextControl", g);
            w.textVideo = Label("TextVideo", g);
            w.textRobot = Label("TextRobot", g);
            w.prefabImgConnect = EngineLoop.Prefab("ImgConnect", typeof(Image));
            w.prefabImgConnect.GetComponent<Image>().sprite = new Sprite("connect");
            w.prefabImgDisconnect = EngineLoop.Prefab("ImgDisconnect", typeof(Image));
            w.prefabImgDisconnect.GetComponent<Image>().sprite = new Sprite("disconnect");
        }

        /// <summary>
        /// The red team image starts shown and the blue one hidden.
        /// </summary>
        private static void GameTimeWidget(GameObject g)
        {
            var w = g.AddComponent<GameTimeWidget>();
            w.imgRed = Image("ImgRed", g, "team_red");
            w.imgBlue = Image("ImgBlue", g, "team_blue");
            w.imgBlue.gameObject.SetActive(false);
            w.textTime = Label("TextTime", g);
        }

        /// <summary>
        /// The settings: tab buttons (two levels down, as ButtonClick expects) that show or hide
        /// their pages: controls, network, devices.
        /// </summary>
        private static GameObject Settings()
        {
            GameObject p = EngineLoop.Prefab("SetModulePanel");
            var settings = p.AddComponent<SetModulePanel>();
            settings.settingPanel = Node("SettingPanel", p);
            settings.textVersion = Label("TextVersion", settings.settingPanel);
            GameObject tabs = Node("Tabs", p);
            GameObject control = Node("ControlPage", settings.settingPanel);
            Widget<MouseSensitiveWidget>(Node("MouseSensitiveWidget", control));
            Widget<SoundWidget>(Node("SoundWidget", control));
            GameObject network = Node("NetworkPage", settings.settingPanel);
            Widget<UDPWidget>(Node("UDPWidget", network));
            // The path works because Widget<UDPWidget> names the child it creates for an unset
            // component field after the field, here btnStartListen.
            Label("Text", network.transform.Find("UDPWidget/btnStartListen").gameObject, "StartListen");
            var custom = Widget<CustomSettingWidget>(Node("CustomSettingWidget", network));
            // btnOpen was created by Widget<CustomSettingWidget>, so the caption goes onto that
            // child.
            Label("Text", custom.btnOpen.gameObject, "Open");
            // This lamp widget is a separate prefab with its own lamp prefabs, apart from the
            // CustomWidget in the HUD.
            var lamps = Widget<CustomWidget>(EngineLoop.Prefab("CustomWidget"));
            lamps.greenPre = ImagePrefab("GreenLamp", "lamp_green");
            lamps.redPre = ImagePrefab("RedLamp", "lamp_red");
            custom.prefabCustomWidget = lamps.gameObject;
            GameObject devices = Node("DevicePage", settings.settingPanel);
            Widget<PortWidget>(Node("PortWidget", devices));
            var video = Widget<VideoCaptureWidget>(Node("VideoCaptureWidget", devices));
            video.dropdown.captionText = Label("Label", video.dropdown.gameObject);
            Label("Text", video.btnStart.gameObject, "Open");
            // Pages and buttons share their index: button i, with buttonID i, goes with objList[i]
            // (0 controls, 1 network, 2 devices).
            settings.objList = new[] { control, network, devices };
            settings.btnList = new UnityEngine.UI.Button[3];
            for (int i = 0; i < 3; i++)
            {
                settings.btnList[i] = Button("Tab" + i, tabs, new[] { "Control", "Network", "Devices" }[i]);
                // The button object also gets an Image.
                settings.btnList[i].gameObject.AddComponent<Image>();
                var click = settings.btnList[i].gameObject.AddComponent<ButtonClick>();
                click.buttonID = i;
                // Each tab's click goes to its own ButtonClick, which carries that tab's index.
                settings.btnList[i].onClick.AddListener(click.OnBtnClick);
            }
            return p;
        }

        /// <summary>The own robot's HUD.</summary>
        private static void OwnRobot(GameObject left)
        {
            // SubHP gets its Image at creation; Fading with no graphics given takes every Graphic
            // on the object, here that Image, with displayTime 0.
            var hp = Widget<HPSlider>(Node("HPSlider", left));
            hp.subHPTrans = Fading(Node("SubHP", hp.gameObject, typeof(Image)), 0f);
            Widget<HeatWidget>(Node("HeatWidget", left));
            Widget<EnergyWidget>(Node("EnergyWidget", left));
            // Types 1 to 3 each get a ProgressWidget whose CellSlider has ten "cell" images,
            // Cell0..Cell9.
            for (int type = 1; type <= 3; type++)
            {
                var progress = Widget<ProgressWidget>(Node("ProgressWidget" + type, left));
                progress.widgetType = type;
                progress.slider = Node("Slider", progress.gameObject).AddComponent<CellSlider>();
                for (int i = 0; i < 10; i++) Image("Cell" + i, progress.slider.gameObject, "cell");
            }
            var info = Widget<RobotInfo>(Node("RobotInfo", left));
            // The LevelUp prefab has Text and LevelUpShow on one object; the text is set after
            // creation.
            info.LevelUp = EngineLoop.Prefab("LevelUp", typeof(Text), typeof(LevelUpShow));
            info.LevelUp.GetComponent<Text>().text = "Level Up";
            Widget<RobotIdentifierWidget>(Node("RobotIdentifierWidget", left));
            Widget<HPDetailManager>(Node("HPDetailManager", left)).prefab_item = Widget<HPDetailItem>(EngineLoop.Prefab("HPDetailItem")).gameObject;
            Widget<LowBloodAlarm>(Node("LowBloodAlarm", left)).LowBloodAlarmPre = ImagePrefab("LowBloodAlarmPre", "low_blood");
            // The HUD's own CustomWidget is filled in place and given lamp prefabs of its own.
            var custom = Widget<CustomWidget>(Node("CustomWidget", left));
            custom.greenPre = ImagePrefab("GreenLamp", "lamp_green");
            custom.redPre = ImagePrefab("RedLamp", "lamp_red");
        }

        /// <summary>Both teams: the head strip, the teammates, the base bars and the Tab scoreboard.</summary>
        private static void Teams(GameObject battle, GameObject left)
        {
            var top = Widget<TopWidget>(Node("TopWidget", battle));
            top.prefab_red_headshoot = Widget<HeadShootInfo>(EngineLoop.Prefab("RedHeadShoot")).gameObject;
            top.prefab_blue_headshoot = Widget<HeadShootInfo>(EngineLoop.Prefab("BlueHeadShoot")).gameObject;
            var mates = Widget<TeamatesHP>(Node("TeamatesHP", left));
            // Three teammate heads with robotid 2, 3 and 4, named TeamateHeadHP2..TeamateHeadHP4.
            for (int id = 2; id <= 4; id++) Widget<TeamateHeadHP>(Node("TeamateHeadHP" + id, mates.gameObject)).robotid = id;
            // team 1 builds RedBaseHP and team 2 BlueBaseHP; each bar gets its teamID and a
            // "Sentry" HeadShootInfo child.
            for (byte team = 1; team <= 2; team++)
            {
                var bar = Widget<HorizontalHPSlider>(Node(team == 1 ? "RedBaseHP" : "BlueBaseHP", battle));
                bar.teamID = team;
                bar.sentry = Widget<HeadShootInfo>(Node("Sentry", bar.gameObject));
            }
            var tab = Widget<TabPanel>(EngineLoop.Prefab("TabPanel"));
            tab.prefab_red = Widget<TabRobotInfo>(EngineLoop.Prefab("TabRowRed")).gameObject;
            tab.prefab_blue = Widget<TabRobotInfo>(EngineLoop.Prefab("TabRowBlue")).gameObject;
            // The scoreboard is reached only through its Resources path; its red and blue row
            // prefabs are set first.
            Resources.Register("Prefabs/TabPanel/TabPanel", tab.gameObject);
        }

        /// <summary>The buff bar, the status masks, the popups and the death and result screens.</summary>
        private static void Effects(BattlePanel panel)
        {
            GameObject battle = panel.gameObject;
            panel.buffWidget = Widget<BuffWidget>(Node("BuffWidget", battle));
            // BuffPrefab wires the images that each of the two kinds needs before they are
            // registered.
            Resources.Register("Prefabs/Buff/BuffWithCD", BuffPrefab<BuffShowWithCD>("BuffWithCD"));
            Resources.Register("Prefabs/Buff/BuffWithSpine", BuffPrefab<BuffShowWithSpine>("BuffWithSpine"));

            // Three mask prefabs get filled widgets; the wait-rescue and foul-out ones only get
            // their components added at creation, and the cannot-revive one is a bare Image.
            var masks = Node("RobotStausMaskMgr", battle).AddComponent<RobotStausMaskMgr>();
            masks.prefabRescuingWidget = Widget<RescueMask>(EngineLoop.Prefab("RescuingWidget", typeof(Image))).gameObject;
            masks.prfabWaitRebirthMask = Widget<WaitRebirthMask>(EngineLoop.Prefab("WaitRebirthMask")).gameObject;
            masks.prefabRebirthMask = Widget<RebirthMask>(EngineLoop.Prefab("RebirthMask")).gameObject;
            masks.prefabWaitRescueWidget = EngineLoop.Prefab("WaitRescueWidget", typeof(Image), typeof(WaitRescueMask));
            masks.prefabFoulOutWidget = EngineLoop.Prefab("FoulOutWidget", typeof(Image), typeof(FoulOutMask));
            masks.prefabCannotReviveDeathWidget = EngineLoop.Prefab("CannotReviveDeathWidget", typeof(Image));

            var destroyed = Widget<DestroyedPanel>(EngineLoop.Prefab("DestroyedPanel"));
            destroyed.pieWidget = Widget<PieWidget>(Node("PieWidget", destroyed.gameObject));
            destroyed.pieWidget.prefabImgPie = ImagePrefab("Pie", "pie");
            // The pie prefab starts with fillAmount 0, so a new pie shows nothing until it is
            // filled.
            destroyed.pieWidget.prefabImgPie.GetComponent<Image>().fillAmount = 0;
            destroyed.pieWidget.piesView = Node("PiesView", destroyed.pieWidget.gameObject);
            Resources.Register("Prefabs/DestroyedPanel/DestroyedPanel", destroyed.gameObject);
            // Levels 3 and 4 are loaded by path, while levels 1 and 2 go into BattlePanel's
            // fields, which OnWarning instantiates for warning types 1 and 2.
            Resources.Register("Prefabs/WarningPanel/WarningPanel_Level3", WarningPanel("WarningPanel_Level3"));
            Resources.Register("Prefabs/WarningPanel/WarningPanel_Level4", WarningPanel("WarningPanel_Level4"));
            panel.prefabWarningLevel1 = WarningPanel("WarningPanel_Level1");
            panel.prefabWarningLevel2 = WarningPanel("WarningPanel_Level2");
            // Three result images, each an Image with ShowResultImage, registered under
            // Prefabs/ResultPrefab/ by their names.
            foreach (string result in new[] { "ImgVictory", "ImgFailed", "ImgTie" })
                Resources.Register("Prefabs/ResultPrefab/" + result, EngineLoop.Prefab(result, typeof(Image), typeof(ShowResultImage)));
            var resultPanel = Widget<ResultPanel>(EngineLoop.Prefab("ResultPanel"));
            resultPanel.redBaseAni = Widget<ResultAddingBlood>(Node("RedBaseAni", resultPanel.gameObject));
            resultPanel.blueBaseAni = Widget<ResultAddingBlood>(Node("BlueBaseAni", resultPanel.gameObject));
            resultPanel.prefabRedItem = ResultRow("ResultRowRed");
            resultPanel.prefabBlueItem = ResultRow("ResultRowBlue");
            // An empty array, so the result panel has no logo transforms to use.
            resultPanel.logoTransArr = new Transform[0];
            Resources.Register("Prefabs/ResultPrefab/ResultPanel", resultPanel.gameObject);

            var hint = Widget<HitHintWidget>(Node("HitHintWidget", battle));
            hint.RedBloodLayer = ImagePrefab("RedBloodLayer", "red_blood");
            hint.HitUp = ImagePrefab("HitUp", "hit_up");
            hint.HitLeft = ImagePrefab("HitLeft", "hit_left");
            hint.HitDown = ImagePrefab("HitDown", "hit_down");
            hint.HitRight = ImagePrefab("HitRight", "hit_right");
            panel.hitHintWidget = hint;
            var popups = Widget<MiddlePopupWidget>(Node("MiddlePopupWidget", battle));
            popups.prefPopupItem = Widget<MiddlePopupItem>(EngineLoop.Prefab("PopupItem", typeof(Image))).gameObject;
            popups.prefPopupFirstBlood = Widget<MiddlePopupFirstBlood>(EngineLoop.Prefab("PopupFirstBlood", typeof(Image))).gameObject;
            panel.middlePopupWidget = popups;
            var messages = Widget<MessageWidget>(Node("MessageWidget", battle));
            messages.prefabMessageItem = EngineLoop.Prefab("MessageItem", typeof(PopupMessageItem));
            // The message item prefab gets a "Text" child label.
            Label("Text", messages.prefabMessageItem);
            panel.msgWidget = messages;
            var warning = Widget<WarningWidget>(Node("WarningWidget", battle));
            // Only the widget's textWarning and imgWarning fade, with displayTime 2, rather than
            // every Graphic on the object.
            Fading(warning.gameObject, 2f, warning.textWarning, warning.imgWarning);
            panel.warningWidget = warning;
            Resources.Register("Prefabs/Masks/MaskOverHeat", Widget<OverHeatMask>(EngineLoop.Prefab("MaskOverHeat")).gameObject);
        }

        /// <summary>
        /// T is added at creation; any T other than the two buff kinds gets the three images but no
        /// wiring.
        /// </summary>
        private static GameObject BuffPrefab<T>(string name) where T : MonoBehaviour
        {
            GameObject p = EngineLoop.Prefab(name, typeof(T));
            Image("BuffImg", p, null);
            Image inner = Image("InnerImg", p, null);
            Image border = Image("BorderImg", p, null);
            // A WithCD buff also gets a "CDText" label for its countdown; the spine kind only
            // takes the inner and border images.
            if (p.GetComponent<T>() is BuffShowWithCD cd)
            {
                cd.InnerImage = inner;
                cd.BorderImage = border;
                cd.TxtCD = Label("CDText", p);
            }
            else if (p.GetComponent<T>() is BuffShowWithSpine spine)
            {
                spine.InnerImage = inner;
                spine.BorderImage = border;
            }
            return p;
        }

        private static GameObject ResultRow(string name)
        {
            GameObject p = EngineLoop.Prefab(name);
            // Both components share the one prefab object.
            Widget<ResultRobotInfo>(p);
            Widget<ResultAddingBlood>(p);
            return p;
        }

        private static GameObject WarningPanel(string name)
        {
            GameObject p = EngineLoop.Prefab(name, typeof(Image));
            p.AddComponent<WarningPanel>().freezeTime = 2f;
            // The fade covers only the panel's own Image, with displayTime -1.
            Fading(p, -1f, p.GetComponent<Image>());
            return p;
        }

        /// <summary>A TransitionalObject that fades the graphics in and, after displayTime, out.</summary>
        private static TransitionalObject Fading(GameObject g, float displayTime, params Graphic[] graphics)
        {
            var t = g.AddComponent<TransitionalObject>();
            // With no graphics passed, every Graphic already on g is faded; later-added graphics
            // are not included.
            t.affectedImages = graphics.Length > 0 ? graphics : g.GetComponents<Graphic>();
            // One AlphaTransition that starts faded.
            t.transitions = new BaseTransition[] { new AlphaTransition { startFaded = true } };
            t.displayTime = displayTime;
            return t;
        }

        private static GameObject ImagePrefab(string name, string sprite)
        {
            GameObject p = EngineLoop.Prefab(name, typeof(Image));
            p.GetComponent<Image>().sprite = new Sprite(sprite);
            return p;
        }

        /// <summary>
        /// Adds T to g and fills its unset inspector fields of the engine's kinds: a child object
        /// named after the field for a widget or a Transform, a blank sprite named after the field,
        /// a colour by the name, and the level badges prefab_level1..3.
        /// </summary>
        public static T Widget<T>(GameObject g) where T : MonoBehaviour
        {
            // A T already on the object, such as one added when a prefab was made, is reused and
            // not added twice.
            T widget = g.GetComponent<T>() ?? g.AddComponent<T>();
            for (Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(widget);
                    if (f.FieldType == typeof(Transform) && value == null)
                        f.SetValue(widget, Node(f.Name, g).transform);
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Image).Assembly && value == null)
                        f.SetValue(widget, Node(f.Name, g, f.FieldType).GetComponent(f.FieldType));
                    else if (f.FieldType == typeof(Sprite) && value == null)
                        f.SetValue(widget, new Sprite(f.Name));
                    else if (f.FieldType == typeof(Color))
                        f.SetValue(widget, ColorOf(f.Name));
                    else if (f.FieldType == typeof(GameObject) && f.Name.StartsWith("prefab_level") && value == null)
                        f.SetValue(widget, ImagePrefab("Level" + f.Name.Substring(12), "level" + f.Name.Substring(12)));
                    else if (f.FieldType == typeof(Color[]) && value == null)
                        f.SetValue(widget, Enumerable.Range(0, 9).Select(i => new Color(i / 8f, 1 - i / 8f, 0.5f)).ToArray());
                }
            }
            return widget;
        }

        /// <summary>
        /// Matching is case-insensitive and by substring, checked in this order, so "redGreenTint"
        /// gives red; a name with none of the four gives white.
        /// </summary>
        private static Color ColorOf(string name)
        {
            string n = name.ToLowerInvariant();
            if (n.Contains("red")) return Color.red;
            if (n.Contains("green")) return Color.green;
            if (n.Contains("blue")) return Color.blue;
            if (n.Contains("yellow")) return new Color(1, 1, 0);
            return Color.white;
        }

        /// <summary>An image showing a blank sprite of that name.</summary>
        public static Image Image(string name, GameObject parent, string sprite)
        {
            Image i = Node(name, parent).AddComponent<Image>();
            i.sprite = new Sprite(sprite);
            return i;
        }

        /// <summary>A child object under parent.</summary>
        public static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var g = new GameObject(name, components);
            g.transform.SetParent(parent.transform);
            return g;
        }

        public static Text Label(string name, GameObject parent, string text = "")
        {
            Text t = Node(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// The caption goes on a child named "Text", which Find paths such as
        /// "UDPWidget/btnStartListen" rely on.
        /// </summary>
        public static Button Button(string name, GameObject parent, string caption)
        {
            Button b = Node(name, parent).AddComponent<Button>();
            Label("Text", b.gameObject, caption);
            return b;
        }

        /// <summary>A stage overlay: an image with its caption.</summary>
        private static GameObject Overlay(string name, string caption)
        {
            GameObject p = EngineLoop.Prefab(name, typeof(Image));
            Label("Text", p, caption);
            return p;
        }

        /// <summary>The GM box: child 0 the command field, child 1 the send button.</summary>
        private static GameObject GMGround()
        {
            // The input field is created before the button, which gives the child order; swapping
            // the two calls swaps the indices.
            GameObject p = EngineLoop.Prefab("GMGround", typeof(Image));
            Node("InputField", p, typeof(InputField));
            Button("Button", p, "Send");
            return p;
        }

        /// <summary>Blank sprites under the names the code looks up.</summary>
        private static SpriteAtlas BlankAtlas()
        {
            // Eighteen fixed names, then fifteen head names for three teams by five robots, such
            // as "Red_hero_head": 33 sprites in all.
            var names = new List<string> { "map_textframe_green2", "map_textframe_red2", "buff_bullet", "buff_hp", "buff_def",
                "buff_god", "buff_subdef", "buff_cool", "buff_giddy", "buff_death", "buff_rune",
                "inner_time_blue", "inner_time_green", "border_spine_red", "border_spine_blue", "border_spine_green",
                "border_time_blue", "border_time_green" };
            foreach (string team in new[] { "Red", "Blue", "Gray" })
                foreach (string robot in new[] { "hero", "infantry", "sapper", "sentry", "plane" })
                    names.Add(team + "_" + robot + "_head");
            // Each sprite's name ends in "(Clone)", such as "buff_hp(Clone)".
            return new SpriteAtlas(names.ConvertAll(n => new Sprite(n + "(Clone)")).ToArray());
        }
    }
}
