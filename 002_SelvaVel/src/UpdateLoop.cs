/*
 * Holds service objects in a container and ticks them. Each Update call first starts any object
 * not yet started, then updates it only if it is enabled and not destroyed, so Start always runs
 * before an object's first Update.
 */
using System.Collections.Generic;

public class UpdateLoop
{
	private ServiceObjectContainer m_list = new ServiceObjectContainer();

	public ServiceObject GetObject(int objId)
	{
		return m_list.GetGameObject(objId);
	}

	public int RegisterGameObject(ServiceObject obj)
	{
		return m_list.Add(obj);
	}

	public void RemoveGameObject(ServiceObject obj)
	{
		m_list.RemoveAt(obj.InnerID);
	}

	public void Update()
	{
		IEnumerable<ServiceObject> iterator = m_list.GetIterator();
		foreach(ServiceObject obj in iterator)
		{
			if (!obj.m_started)
			{
				obj.Start();
				obj.m_started = true;
			}

			if(obj.m_destroyed == false && obj.m_enable)
			{
				obj.Update();
			}
		}
	}
}
