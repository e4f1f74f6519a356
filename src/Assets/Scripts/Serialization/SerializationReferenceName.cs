using System;

/// <summary>
/// Names the JSON document (file) that a serialization class stands for.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SerializationReferenceName : Attribute
{
	private string _name;

	public SerializationReferenceName(string name)
	{
		_name = name;
	}

	public string Name
	{
		get { return _name; }
	}
}
