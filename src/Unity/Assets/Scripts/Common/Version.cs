using GameFramework;
using UnityEngine;
using System;
using System.IO;

namespace Game
{
// Version of the save files: a file saved under another version number is not read back.
[Serializable]
public class Version : IVersion
{
	[SerializeField] private int _number;

	public void SetFrom(Stream stream)
	{
		byte[] bytes = new byte[sizeof(int)];
		stream.Read(bytes, 0, bytes.Length);
		_number = BitConverter.ToInt32(bytes, 0);
	}

	public void Serialize(Stream stream)
	{
		byte[] bytes = BitConverter.GetBytes(_number);
		stream.Write(bytes, 0, bytes.Length);
	}

	public bool IsCompatible(IVersion version)
	{
		Version otherVersion = version as Version;
		return (null != otherVersion && otherVersion._number == _number);
	}
}

} // namespace Game
