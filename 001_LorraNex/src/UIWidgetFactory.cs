/*
 * Builds battle and menu UI widgets from prefabs in a Resources folder. A lazily created singleton
 * finds the scene's canvas, the battle panel and the panel's left and right slices once. Each
 * creator loads one prefab by path and instantiates it under one of those parents with
 * worldPositionStays false, so the widget keeps its prefab-local layout. The two panel creators
 * are static but still go through Instance to reach the canvas.
 */
using UnityEngine;

public class UIWidgetFactory
{
		/// <summary>
		/// Paths are relative to a Resources folder and have no file extension, as Resources.Load
		/// expects. A wrong path makes Load return null, and the Instantiate that follows then
		/// fails.
		/// </summary>
		private const string prefabPath_TopWidget = "Prefabs/Battle/TopWidget/TopWidget";
		private const string prefabPath_redBaseHp = "Prefabs/Battle/TopWidget/RedBaseHP";
		private const string prefabPath_blueBaseHp = "Prefabs/Battle/TopWidget/BlueBaseHP";
		private const string prefabPath_Identifier = "Prefabs/Battle/LeftSideWidgets/RobotIdentifierWidget";
		private const string prefabPath_HPAndOtherDataWidget = "Prefabs/Battle/LeftSideWidgets/RbDataInfoWidget";
		private const string prefabPath_LevelCycle = "Prefabs/Battle/LeftSideWidgets/RobotLevelWidget";
		private const string prefabPath_ModleOfflineBox = "Prefabs/Battle/LeftSideWidgets/WarningWidget";
		private const string prefabPath_StatusLight = "Prefabs/Battle/LeftSideWidgets/ConnectStatusWidget";
		private const string prefabPath_map = "Prefabs/Battle/RightWidget/Map";
		private const string prefabPath_hitHint = "Prefabs/Battle/MiddlePopup/HitHintWidget";
		private const string prefabPath_message = "Prefabs/Battle/MiddlePopup/MessageWidget";
		private const string prefabPath_popupWidget = "Prefabs/Battle/MiddlePopup/MiddlePopupWidget";
		private const string prefabPath_overLimit = "Prefabs/Battle/MiddlePopup/OverLimitHint";
		private const string prefabPath_buffWidget = "Prefabs/Battle/MiddlePopup/BuffWidget";
		private const string prefabPath_lowBloodAlarm = "Prefabs/Battle/MiddlePopup/LowBloodAlarmWidget";
		private const string prefabPath_overHeatMask = "Prefabs/Masks/MaskOverHeat";

		private const string prefabPath_TabPanel = "Prefabs/TabPanel/TabPanel";
		private const string prefabPath_SetModulePanel = "Prefabs/SetModulePanel/SetModulePanel";
		private const string prefabPath_RelivingBox = "Prefabs/RobotRelivingWidget/ReLivingWidget";

		private Transform m_canvas;
		private Transform m_battlePanel;
		private Transform m_leftSlice;
		private Transform m_rightSlice;

		#region singleton
		private static UIWidgetFactory m_instance;

		/// <summary>
		/// Runs on the first access to Instance, so objects named Canvas and BattlePanel, with
		/// children LeftSlice and RightSlice, must be in the loaded scene by then. GameObject.Find
		/// only sees active objects, and a miss ends in a NullReferenceException.
		/// </summary>
		private UIWidgetFactory ()
		{
				m_canvas = GameObject.Find ("Canvas").transform;
				m_battlePanel = GameObject.Find ("BattlePanel").transform;
				m_leftSlice = m_battlePanel.Find ("LeftSlice");
				m_rightSlice = m_battlePanel.Find ("RightSlice");
		}

		/// <summary>
		/// The instance, and the transforms it captured, are kept and reused for every later call.
		/// </summary>
		public static UIWidgetFactory Instance {
				get {
						if (m_instance == null) {
								m_instance = new UIWidgetFactory ();
						}
						return m_instance;
				}
		}
		#endregion

		/// <summary>
		/// Centres the panel on the canvas by zeroing its anchored position, and returns it
		/// inactive so the caller decides when to show it.
		/// </summary>
		public static GameObject CreateTabPanel ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_TabPanel);
				GameObject tabPanel = GameObject.Instantiate (prefab, Instance.m_canvas, false);
				tabPanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				tabPanel.SetActive (false);
				return tabPanel;
		}

		/// <summary>
		/// Follows the same steps as the tab panel: parented to the canvas, centred and returned
		/// hidden.
		/// </summary>
		public static GameObject CreateSetModulePanel ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_SetModulePanel);
				GameObject setModulePanel = GameObject.Instantiate (prefab, Instance.m_canvas, false);
				setModulePanel.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
				setModulePanel.SetActive (false);
				return setModulePanel;
		}

		/// <summary>
		/// Top widgets and popup widgets are parented directly to the battle panel, not to one of
		/// its slices.
		/// </summary>
		public GameObject CreateTopWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_TopWidget);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		/// <summary>
		/// Creates the red and blue base health widgets together and returns neither of them, so
		/// callers have to find them through the battle panel.
		/// </summary>
		public void CreateBaseHP ()
		{
				var prefab1 = (GameObject)Resources.Load (prefabPath_redBaseHp);
				var prefab2 = (GameObject)Resources.Load (prefabPath_blueBaseHp);

				GameObject widget1 = GameObject.Instantiate (prefab1, m_battlePanel, false);
				GameObject widget2 = GameObject.Instantiate (prefab2, m_battlePanel, false);

		}

		/// <summary>
		/// This creator and the identifier, warning, status-light and level creators all parent
		/// their widget to LeftSlice.
		/// </summary>
		public GameObject CreateHPAndOtherDataWidgets ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_HPAndOtherDataWidget);
				GameObject widget = GameObject.Instantiate (prefab, m_leftSlice, false);
				return widget;
		}

		public GameObject CreateIdentifierWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_Identifier);
				GameObject widget = GameObject.Instantiate (prefab, m_leftSlice, false);
				return widget;
		}

		public GameObject CreateWaningWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_ModleOfflineBox);
				GameObject widget = GameObject.Instantiate (prefab, m_leftSlice, false);
				return widget;
		}

		public GameObject CreateStatusLight ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_StatusLight);
				GameObject widget = GameObject.Instantiate (prefab, m_leftSlice, false);
				return widget;
		}

		public GameObject CreateLevelCircle ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_LevelCycle);
				GameObject widget = GameObject.Instantiate (prefab, m_leftSlice, false);
				return widget;
		}


		/// <summary>
		/// The map is the only widget placed under RightSlice.
		/// </summary>
		public GameObject CreatMap ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_map);
				GameObject widget = GameObject.Instantiate (prefab, m_rightSlice, false);
				return widget;
		}

		// ========================================middle popup widgets begin==================================
		public GameObject CreatHitHint ()
		{
				// Every call loads and instantiates a new copy, so repeated calls stack widgets
				// instead of reusing one.
				var prefab = (GameObject)Resources.Load (prefabPath_hitHint);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		public GameObject CreatMessageWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_message);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		public GameObject CreatPopupWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_popupWidget);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		//缓冲能量
		public GameObject CreatBuffWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_buffWidget);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}
	
		public GameObject CreatOverLimitWidget ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_overLimit);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		public GameObject CreatLowBloodAlarm ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_lowBloodAlarm);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}

		/// <summary>
		/// The only creator whose parent comes from the caller. The widget is placed in that
		/// transform's local space.
		/// </summary>
		public GameObject CreateRelivingBox (Transform parent)
		{
				var prefab = (GameObject)Resources.Load (prefabPath_RelivingBox);
				GameObject widget = GameObject.Instantiate (prefab, parent, false);
				return widget;
		}

		/// <summary>
		/// The mask prefab lives outside the Battle folder but is still parented to the battle
		/// panel.
		/// </summary>
		public GameObject CreateOverHeatMask ()
		{
				var prefab = (GameObject)Resources.Load (prefabPath_overHeatMask);
				GameObject widget = GameObject.Instantiate (prefab, m_battlePanel, false);
				return widget;
		}
}
