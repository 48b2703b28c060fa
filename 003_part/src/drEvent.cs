using System.Collections;

/// <summary>
/// Base of the information a drEventHandler receives with each event.
/// </summary>
public class drEvent
{
}

/// <summary>
/// A log line sent to the event handlers: its level and its message.
/// </summary>
public class drEventLog : drEvent
{
	public enum eLogLevel
	{
		Low,
		High
	}

	private eLogLevel level;
	private string message;

	public drEventLog(eLogLevel level, string message)
	{
		this.level = level;
		this.message = message;
	}

	public eLogLevel Level
	{
		get
		{
			return level;
		}
	}

	public string Message
	{
		get
		{
			return message;
		}
	}
}
