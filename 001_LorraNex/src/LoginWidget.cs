/*
 * Login panel for choosing a robot ID and name. Start restores the last ID from the first byte of
 * ./Login.bin. Update mirrors DataManager.LoginStatus into the button label, signal image and
 * input locks, and MsgID.LoginStatus messages set the colored status text. The button logs in
 * through LoginManager or, once logged in, logs out.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class LoginWidget : MonoBehaviour
{
    public Button btnLogin;
    public Dropdown dropRobotID;
    public InputField inputRobotName;
    public Image imgSig;
    public Text textLoginStatus;

    int m_loginState;

    DataManager m_data;

    // Use this for initialization
    void Start()
    {
        m_data = DataManager.Instance;

        if (!File.Exists("./Login.bin"))
        {
            dropRobotID.value = 0;
            dropRobotID.captionText.text = dropRobotID.options[0].text;
        }
        else
        {
            FileStream fs = File.Open("./Login.bin", FileMode.Open);
            int id = fs.ReadByte();
            fs.Close();

            // IDs 1 to 6 map to dropdown entries 0 to 5, and IDs from 11 map to entries from 6;
            // for example ID 13 selects entry 13 - 11 + 6 = 8.
            if (id >= 11)
            {
                dropRobotID.value = id - 11 + 6;
            }
            else
            {
                dropRobotID.value = id - 1;
            }
            dropRobotID.captionText.text = dropRobotID.options[dropRobotID.value].text;
        }

        btnLogin.onClick.AddListener(OnBtnClick_Login);

        ThreadPool.MainLoop.RegisterMessage(MsgID.LoginStatus, (System.Action<string>)OnLoginStatus);
    }

    void OnLoginStatus(string str)
    {
        // Empty messages leave the current status text as it is.
        if (str == string.Empty)
        {
            return;
        }
        // Only this exact success string turns the text green; any other text, including the
        // not-logged-in text sent from Update, shows red.
        if (str == "登录成功")
        {
            textLoginStatus.color = Color.green;
        }
        else
        {
            textLoginStatus.color = Color.red;
        }

        textLoginStatus.text = "状态：" + str;
    }

    void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Work is done only when the login state changes, not every frame.
        if (m_loginState != m_data.LoginStatus)
        {
            m_loginState = m_data.LoginStatus;
            if (m_loginState == DataManager.LOGIN_STATUS_NORMAL)
            {
                imgSig.gameObject.SetActive(false);
                
                btnLogin.transform.Find("Text").GetComponent<Text>().text = "Login";

                dropRobotID.interactable = true;
                inputRobotName.interactable = true;

                OnLoginStatus("未登录");
            }
            else if (m_loginState == DataManager.LOGIN_STATUS_LOGINED)
            {
                btnLogin.transform.Find("Text").GetComponent<Text>().text = "Logout";
                imgSig.gameObject.SetActive(true);

                dropRobotID.interactable = false;
                inputRobotName.interactable = false;
            }
        }
    }

    void OnBtnClick_Login()
    {
        // The button's own label serves as its state: "Login" means not logged in.
        if (btnLogin.transform.Find("Text").GetComponent<Text>().text == "Login")
        {
            int id = 0;
            // Inverse of the mapping in Start: entry 8 gives 8 - 6 + 11 = 13, and values outside 0
            // to 11 leave id at 0.
            if (dropRobotID.value >= 0 && dropRobotID.value <= 5)
            {
                id = dropRobotID.value + 1;
            }
            else if (dropRobotID.value >= 6 && dropRobotID.value <= 11)
            {
                id = dropRobotID.value - 6 + 11;
            }
            LoginManager.Instance.Login((byte)id, inputRobotName.text);
        }
        else
        {
            // Manual is set before Logout is called, so it is already true while Logout runs.
            LoginManager.Instance.Manual = true;
            LoginManager.Instance.Logout();
        }
    }
}
