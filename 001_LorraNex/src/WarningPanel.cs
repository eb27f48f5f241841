/*
 * Plays the panel's transition on start and triggers its fade-out once freezeTime seconds have
 * passed. The object is destroyed one second after freezeTime.
 */
using UnityEngine;
using TransitionalObjects;

public class WarningPanel : MonoBehaviour
{
		public float freezeTime;
		private bool m_fadeout;
		private float m_time;

		private TransitionalObject transObj;

		void Start ()
		{
				transObj = GetComponent<TransitionalObject> ();
				transObj.TriggerTransition ();
				Destroy (gameObject, freezeTime + 1);

		}

		void Update ()
		{
				m_time += Time.deltaTime;
				if (!m_fadeout && m_time > freezeTime) {
						transObj.TriggerFadeOut ();
						m_fadeout = true;
				}
		}
}
