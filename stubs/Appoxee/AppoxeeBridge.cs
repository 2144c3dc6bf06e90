// Stand-in for the Appoxee push plugin (AppoxeeBridge): keeps the device's tags, alias and fields in memory and logs what it is sent; nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppoxeeBridge
{
	private static readonly List<string> Tags = new List<string>();
	private static readonly Dictionary<string, string> Fields = new Dictionary<string, string>();

	/// <summary>
	/// Answers GetDeviceTags with the tags the device holds.
	/// </summary>
	public static event Action<string[]> GotDeviceTags;

	public static string DeviceAlias { get; private set; }

	public static void SetDeviceAlias(string alias)
	{
		Log("SetDeviceAlias " + alias);
		DeviceAlias = alias;
	}

	public static void SetStringField(string key, string value)
	{
		Log("SetStringField " + key + "=" + value);
		Fields[key] = value;
	}

	public static void SetNumericField(string key, string value)
	{
		Log("SetNumericField " + key + "=" + value);
		Fields[key] = value;
	}

	public static void AddTagsToDevice(params string[] tags)
	{
		Log("AddTagsToDevice " + string.Join(",", tags));
		Tags.AddRange(tags.Where(tag => !Tags.Contains(tag)).Distinct());
	}

	public static void RemoveTagsFromDevice(params string[] tags)
	{
		Log("RemoveTagsFromDevice " + string.Join(",", tags));
		Tags.RemoveAll(tags.Contains);
	}

	public static void GetDeviceTags()
	{
		Log("GetDeviceTags: " + string.Join(",", Tags));
		if (GotDeviceTags != null) GotDeviceTags(Tags.ToArray());
	}

	private static void Log(string message)
	{
		Console.WriteLine("[Appoxee stand-in] " + message);
	}
}
