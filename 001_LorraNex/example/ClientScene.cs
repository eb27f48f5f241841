using System;
using System.Collections.Generic;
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
        public static GameObject Canvas;
        public static GameObject BattlePanelObject;

        /// <summary>Builds the scene; Awake and OnEnable run once it stands, as on a scene load.</summary>
        public static void Load()
        {
            EngineLoop.LoadScene(Build);
        }

        private static void Build()
        {
            new GameObject("GameManager", typeof(GameManager));
            new GameObject("TimerManager", typeof(TimerManager));
            var sprites = new GameObject("SpritesManager").AddComponent<SpritesManager>();
            sprites.atlaseArray = new[] { BlankAtlas() };
            new GameObject("LoginManager", typeof(LoginManager));

            Canvas = new GameObject("Canvas");
            var ui = Canvas.AddComponent<UIManager>();
            var main = Canvas.AddComponent<MainCanvas>();

            GameObject video = Node("VideoPanel", Canvas);
            video.AddComponent<VideoPanel>().rawImage = video.AddComponent<RawImage>();

            BattlePanelObject = Node("BattlePanel", Canvas);
            var state = BattlePanelObject.AddComponent<BattleState>();
            BattlePanelObject.AddComponent<BattlePanel>();
            Node("LeftSlice", BattlePanelObject);
            Node("RightSlice", BattlePanelObject);
            state.prefabReady = Overlay("Ready", "等待开始");

            LoginWidget(Canvas);
            ConnectStatusWidget(Node("ConnectStatusWidget", BattlePanelObject.transform.Find("LeftSlice").gameObject), video);
            GameTimeWidget(Node("GameTimeWidget", BattlePanelObject));

            ui.mainCanvas = Canvas;
            ui.battlePanel = BattlePanelObject;
            main.videoPanel = video;
            main.battlePanel = BattlePanelObject;
            main.prefGMGround = GMGround();
        }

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

        private static void GameTimeWidget(GameObject g)
        {
            var w = g.AddComponent<GameTimeWidget>();
            w.imgRed = Image("ImgRed", g, "team_red");
            w.imgBlue = Image("ImgBlue", g, "team_blue");
            w.imgBlue.gameObject.SetActive(false);
            w.textTime = Label("TextTime", g);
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
            GameObject p = EngineLoop.Prefab("GMGround", typeof(Image));
            Node("InputField", p, typeof(InputField));
            Button("Button", p, "Send");
            return p;
        }

        /// <summary>Blank sprites under the names the code looks up.</summary>
        private static SpriteAtlas BlankAtlas()
        {
            var names = new List<string> { "map_textframe_green2", "map_textframe_red2", "buff_bullet",
                "inner_time_blue", "inner_time_green", "border_spine_red", "border_spine_blue", "border_spine_green",
                "border_time_blue", "border_time_green" };
            foreach (string team in new[] { "Red", "Blue", "Gray" })
                foreach (string robot in new[] { "hero", "infantry", "sapper", "sentry", "plane" })
                    names.Add(team + "_" + robot + "_head");
            return new SpriteAtlas(names.ConvertAll(n => new Sprite(n + "(Clone)")).ToArray());
        }
    }
}
