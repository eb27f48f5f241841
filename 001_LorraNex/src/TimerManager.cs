/*
 * Runs frame-based timers. Each UnityTimer registers itself with the TimerManager singleton when
 * constructed, and the manager's Update ticks every registered timer once per frame. A started
 * timer fires its callback with its stored argument once its accumulated Time.deltaTime reaches
 * its duration. A one-shot timer removes itself after firing, while Stop only pauses a timer and
 * leaves it in the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UnityTimer
{
		private float m_duration;
		private bool m_loop;
		private Delegate m_del;

		private float m_time;
		private bool isStart;

		/// <summary>
		/// 初始化一个UnityTimer，并加入TimerManager
		/// </summary>
		/// <param name="_duration">更新间隔</param>
		/// <param name="loop">是否永久循环</param>
		/// <param name="callback">回调函数</param>
		/// <param name="obj">回调参数</param>
		public UnityTimer (float _duration, bool loop, TimerDelegate callback, object obj)
		{
				// TimerManager.Instance must already exist, because registration happens here
				// rather than in Start.
				m_duration = _duration;
				m_loop = loop;
				m_del = callback;
				m_time = 0;
				isStart = false;
				m_obj = obj;
				TimerManager.Instance.Add (this);
		}
		//开始执行
		public void Start ()
		{
				isStart = true;

		}


		//重置参数继续执行
		public void Reset ()
		{
				// Clears the elapsed time but leaves the started flag as it is, so a timer that
				// has fired or been killed also needs Start again to run.
				m_time = 0;

				if (TimerManager.Instance.Find (this) == false)
						TimerManager.Instance.Add (this);
		}

		//执行
		public void Update ()
		{
				if (isStart) {
						m_time += Time.deltaTime;
						// For example, a duration of 2 with 0.5 s frames fires on the fourth
						// frame. With a null callback the time keeps growing and nothing fires.
						if (m_time >= m_duration && null != m_del) {
								m_del.DynamicInvoke (new object[]{ m_obj });
								m_time = 0;
								if (!m_loop) {
										isStart = false;
										Kill ();
								}
						}

				}
		}


		//杀死自己，杀死自己后如果需要继续执行需要重新New
		public void Kill ()
		{
				try {
						isStart = false;
						TimerManager.Instance.Remove (this);
				} catch (Exception e_) {

						Debug.LogError (e_.Message);
				}
		}

		//暂停
		public void Stop ()
		{
				isStart = false;
	
		}

		private object m_obj;

		// 定义一个无返回值的委托
		public delegate void TimerDelegate (object obj);
}


public class TimerManager : MonoBehaviour
{
		/// <summary>
		/// Instance is set in the constructor, but Add and the per-frame loop depend on the list
		/// that Awake creates.
		/// </summary>
		public TimerManager ()
		{
				m_instance = this;
		}

		private static TimerManager m_instance;

		public static TimerManager Instance {
				get {
						return m_instance;
				}
		}

		private List<UnityTimer> list;

		void Awake ()
		{
				list = new List<UnityTimer> ();
				DontDestroyOnLoad (gameObject);
		}

		void Update ()
		{

				// Backwards, so a timer that removes itself skips none of the others.
				for (int i = list.Count - 1; i >= 0; i--)
						list [i].Update ();
		}

		public void Add (UnityTimer _timer)
		{
				list.Add (_timer);
		}

		public void Remove (UnityTimer _timer)
		{
				list.Remove (_timer);
		}

		public bool Find (UnityTimer _timer)
		{
		
				return list.Contains (_timer);
		}
	
		/// <summary>
		/// Stops each timer before clearing the list, so a timer still referenced elsewhere stays
		/// idle until Start is called, even if Reset registers it again.
		/// </summary>
		public void RemoveAllTimer ()
		{
		
				if (list == null) {

						return;
				}
				for (int i = 0; i < list.Count; i++) {
						list [i].Stop ();	

				}
				list.Clear ();

		}

}
