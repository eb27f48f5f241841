/// <summary>
/// Lazily created single chat service object whose Start, OnDestroy and Update do nothing; the
/// private constructor leaves Instance as the only way to get it.
/// </summary>
public class ChatManager : ChatServiceObject
{
	private static ChatManager m_instance;

	public static ChatManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new ChatManager();
			}
			return m_instance;
		}
	}

	private ChatManager()
	{
	}

	public override void Start()
	{
	}

	public override void OnDestroy()
	{
	}

	public override void Update()
	{
	}
}
