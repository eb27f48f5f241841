/*
 * Schedules firework prefabs to spawn after a delay. Each call builds a UnityTimer that, once
 * started and its delay has passed, calls back into this factory to instantiate prefabs from the
 * prefab list under transforms from the transform list. Single bursts pass their prefab index and
 * parent through the timer's argument inside a FireInfo. The six-burst show passes a code from 1
 * to 6 instead, and PlayFireWorks maps each code to a fixed prefab pair and anchor.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bundles a prefab index with a parent transform so that both fit through the timer's single
/// callback argument.
/// </summary>
public class FireInfo
{
		public int i;
		public Transform pos1;

		public FireInfo (int _i, Transform _pos1)
		{
				i = _i;
				pos1 = _pos1;


		}
}

public class FireworksFactory
{
		// ============================FIREWORKS===========================
		List<GameObject> m_ListFireworks;
		List<Transform> m_ListTransforms;
		private Vector3[] m_Pos;

		public FireworksFactory (List<GameObject> _listFireworks, List<Transform> _ListTransforms)
		{
				m_ListFireworks = _listFireworks;
				m_ListTransforms = _ListTransforms;

		}

		/// <summary>
		/// The delay is counted in scaled frame time from Start. PlaySingleFireworks later indexes
		/// the prefab list with i, so i must be a valid index when the timer fires.
		/// </summary>
		public void Create (int i, Transform _pos, float time)
		{
				var data = new FireInfo (i, _pos);
				UnityTimer t = new UnityTimer (time, false, PlaySingleFireworks, data);
				t.Start ();

		}

		/// <summary>
		/// Fires codes 1–3 at t1, t2 and t3, and codes 4–6 one interval after each of them. For
		/// example, t1 = 1 and interval = 2 run code 4 at 3 s. Needs at least four prefabs and six
		/// transforms.
		/// </summary>
		public void Create3 (float t1, float t2, float t3, float interval)
		{
	
				UnityTimer t = new UnityTimer (t1, false, PlayFireWorks, 1);
				t.Start ();
				t = new UnityTimer (t2, false, PlayFireWorks, 2);
				t.Start ();
				t = new UnityTimer (t3, false, PlayFireWorks, 3);
				t.Start ();
				t = new UnityTimer (t1 + interval, false, PlayFireWorks, 4);
				t.Start ();
				t = new UnityTimer (t2 + interval, false, PlayFireWorks, 5);
				t.Start ();
				t = new UnityTimer (t3 + interval, false, PlayFireWorks, 6);
				t.Start ();
		}

		/// <summary>
		/// Each code spawns two prefabs at one anchor with worldPositionStays false, so they sit at
		/// the anchor's local origin. Codes outside 1–6 spawn nothing, and an argument that is not
		/// an int fails the unboxing cast.
		/// </summary>
		public void PlayFireWorks (object _obj)
		{
				int i = (int)_obj;
				if (i == 1) {
						GameObject.Instantiate (m_ListFireworks [0], m_ListTransforms [0], false);
						GameObject.Instantiate (m_ListFireworks [1], m_ListTransforms [0], false);
				} else if (i == 2) {
						GameObject.Instantiate (m_ListFireworks [1], m_ListTransforms [1], false);
						GameObject.Instantiate (m_ListFireworks [2], m_ListTransforms [1], false);
				} else if (i == 3) {
						GameObject.Instantiate (m_ListFireworks [0], m_ListTransforms [2], false);
						GameObject.Instantiate (m_ListFireworks [3], m_ListTransforms [2], false);
				} else if (i == 4) {
						GameObject.Instantiate (m_ListFireworks [0], m_ListTransforms [3], false);
						GameObject.Instantiate (m_ListFireworks [1], m_ListTransforms [3], false);
				} else if (i == 5) {
						GameObject.Instantiate (m_ListFireworks [2], m_ListTransforms [4], false);
						GameObject.Instantiate (m_ListFireworks [3], m_ListTransforms [4], false);
				} else if (i == 6) {
						GameObject.Instantiate (m_ListFireworks [0], m_ListTransforms [5], false);
						GameObject.Instantiate (m_ListFireworks [3], m_ListTransforms [5], false);
				}


		}


		public void PlaySingleFireworks (object _obj)
		{
				FireInfo info = (FireInfo)_obj;
				int i = info.i;
				GameObject.Instantiate (m_ListFireworks [i], info.pos1, false);
		}
}
