/*
 * Each frame, builds a summary of module problems and shows it on this object's Text. The text is
 * red when a problem is found; otherwise a fixed all-OK message is shown in green. A false wifi
 * flag stops the check early with a single line. Otherwise the summary lists "not joined", then
 * offline speed-detect modules, then offline armour modules, by index.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;


public class RobotDevice : MonoBehaviour {
    private Text textDeviceStatus;
    private DataManager m_data;

	class DeviceStatusInfo
	{
		/// <summary>
		/// Only this flag picks the colour; status is shown only when the flag is true.
		/// </summary>
		public bool hasException;
		public string status;
	}

	// Use this for initialization
	void Start () {
        textDeviceStatus = GetComponent<Text>();
        m_data = DataManager.Instance;
	}
	// Update is called once per frame
	void Update () {
		DeviceStatusInfo info = BuildDeviceStatusString();
		if (info.hasException)
		{
			textDeviceStatus.color = Color.red;
			textDeviceStatus.text = info.status;
		}
		else
		{
			textDeviceStatus.color = Color.green;
			textDeviceStatus.text = "所有模块正常";
		}
	}

	private DeviceStatusInfo BuildDeviceStatusString()
	{
		StringBuilder builder = new StringBuilder();
		var info = new DeviceStatusInfo ();
		info.hasException = false;

		// When this flag is false, no further checks run, so the summary holds only this line.
		if (!m_data.rdata.robotModule.wifiModule)
		{
			builder.Append("未连接\n");
			info.hasException = true;
			info.status = builder.ToString();
			return info;
		}

		if (!m_data.rdata.robotStatus.joinState)
		{
			builder.Append("未加入比赛\n");
			info.hasException = true;
		}

		int shooterCount = m_data.rdata.robotModule.shooterDetectNum;
		bool ok = true;
		// ok makes the heading appear once, before the first offline index. For example, with
		// shooterDetectNum 3 and modules 0 and 2 false, the line reads "测速模块离线 0 2". shooterDetect
		// must have at least shooterDetectNum entries.
		for (int i = 0; i < shooterCount; ++i)
		{
			if (!m_data.rdata.robotModule.shooterDetect[i])
			{
				if (ok)
				{
					ok = false;
					builder.Append("测速模块离线");
					info.hasException = true;
				}
				builder.Append(" " + i.ToString());
			}
		}
		// This newline is added even when no module is offline; it is visible only if another
		// check set hasException.
		builder.Append("\n");

		int strikeCount = m_data.rdata.robotModule.strikeNum;
		bool flag = true;
		// Same pattern as above, with strike needing at least strikeNum entries.
		for (int i = 0; i < strikeCount; ++i)
		{
			if (!m_data.rdata.robotModule.strike[i])
			{
				if (flag)
				{
					flag = false;
					builder.Append("装甲模块离线");
					info.hasException = true;
				}
				builder.Append(" " + i.ToString());
			}
		}
		builder.Append("\n");

		info.status = builder.ToString();

		return info;
	}
}
