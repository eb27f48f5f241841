/*
 * Keeps a grid of device items in step with the robot's module counts held by DataManager. Each
 * frame, Update compares six cached counts and the cached connection flag with the live data. A
 * count change rebuilds the whole grid: all items are destroyed, one item is made per module, and
 * a single wifi item is added. Losing the connection destroys every item without rebuilding.
 * m_data is set in Start, which Unity runs before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 各个模块状态 
 */

public class DeviceStatusManager : MonoBehaviour
{
	/// <summary>
	/// Every copy of this prefab needs a DeviceItem component, because each one is passed straight
	/// to DeviceItem.Init.
	/// </summary>
	public GameObject prefab_device;
	public Transform grid_device;

	/// <summary>
	/// Holds the items of the last rebuild; it is null before the first rebuild and after
	/// DestroyAllItem.
	/// </summary>
	private List<GameObject> list_deviceItem;

	private DataManager m_data;

	/// <summary>
	/// These counts are cached from the last rebuild and are compared with the live data each frame
	/// to detect changes.
	/// </summary>
	private int strikeNum;
	private int shooterDetectNum;
	private int bloodNum;
	private int rfidNum;
	private int uwbNum;
	private int cameraNum;

	/// <summary>
	/// Starts false, so the first frame that sees a live connection triggers a rebuild.
	/// </summary>
	private bool conn;

	// Use this for initialization
	void Start ()
	{
		m_data = DataManager.Instance;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A rebuild refreshes all six cached counts, so the later checks in the same frame see
		// equal values and do not rebuild again.
		if (strikeNum != m_data.rdata.robotModule.strikeNum) {
			UpdateAllDeviceItem ();
		}
		if (shooterDetectNum != m_data.rdata.robotModule.shooterDetectNum) {
			UpdateAllDeviceItem ();
		}
		if (bloodNum != m_data.rdata.robotModule.bloodNum) {
			UpdateAllDeviceItem ();
		}
		if (rfidNum != m_data.rdata.robotModule.rfidNum) {
			UpdateAllDeviceItem ();
		}
		if (uwbNum != m_data.rdata.robotModule.uwbNum) {
			UpdateAllDeviceItem ();
		}
		if (cameraNum != m_data.rdata.robotModule.cameraNum) {
			UpdateAllDeviceItem ();
		}
		if (conn != m_data.rdata.robotStatus.connState) {
			// The cache is updated before branching, so each connect or disconnect is handled
			// once.
			conn = m_data.rdata.robotStatus.connState;
			if (conn) {
				UpdateAllDeviceItem ();
			} else {
				DestroyAllItem ();
			}
		}
	}

	private void UpdateAllDeviceItem ()
	{
		// DestroyAllItem leaves the list null, so a new list must exist before the helpers below
		// add to it.
		DestroyAllItem ();
		list_deviceItem = new List<GameObject> ();
		// The counts are cached before building, so the next Update stops retriggering.
		strikeNum = m_data.rdata.robotModule.strikeNum;
		shooterDetectNum = m_data.rdata.robotModule.shooterDetectNum;
		bloodNum = m_data.rdata.robotModule.bloodNum;
		rfidNum = m_data.rdata.robotModule.rfidNum;
		uwbNum = m_data.rdata.robotModule.uwbNum;
		cameraNum = m_data.rdata.robotModule.cameraNum;


		// This call order sets the order of children in the grid. For example, with strikeNum 4,
		// cameraNum 1 and the other counts 0, the grid shows 4 strike items, 1 camera item and 1
		// wifi item, 6 in total.
		UpdateStrikeItem ();
		UpdateShooterDetectItem ();
		UpdateBloodItem ();
		UpdateRFIDItem ();
		UpdateUWBItem ();
		UpdateCameraItem ();
		CreateWIFIItem ();
	}

	private void UpdateStrikeItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.strikeNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			// DeviceItem.Init receives this type code as a byte along with the loop index; the
			// helpers below follow the same pattern with other codes.
			int type = 2;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void UpdateShooterDetectItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.shooterDetectNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			int type = 3;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void UpdateBloodItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.bloodNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			int type = 5;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void UpdateRFIDItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.rfidNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			int type = 4;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void UpdateUWBItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.uwbNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			int type = 14;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void UpdateCameraItem ()
	{
		for (int i = 0; i < m_data.rdata.robotModule.cameraNum; ++i) {
			var item = Instantiate (prefab_device, grid_device, false);
			var comp = item.GetComponent<DeviceItem> ();
			int type = 6;
			int index = i;
			comp.Init ((byte)type, index);
			list_deviceItem.Add (item);
		}
	}

	private void CreateWIFIItem ()
	{
		// Exactly one wifi item is added on every rebuild, always with index 0, whatever the
		// counts are.
		var item = Instantiate (prefab_device, grid_device, false);
		var comp = item.GetComponent<DeviceItem> ();
		int type = 8;
		int index = 0;
		comp.Init ((byte)type, index);
		list_deviceItem.Add (item);
	}

	private void DestroyAllItem ()
	{
		// Returns early on the first call, when no list has been built yet.
		if (list_deviceItem == null) {
			return;
		}
		for (int i = 0; i < list_deviceItem.Count; ++i) {
			// Skips entries that are already null.
			if (list_deviceItem [i] == null) {
				continue;
			}
			Destroy (list_deviceItem [i]);
			list_deviceItem [i] = null;
		}

		list_deviceItem = null;

	}
}
