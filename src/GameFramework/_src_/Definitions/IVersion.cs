/*
 * Version contract that reads itself from a stream, writes itself to a stream and checks
 * compatibility with another version.
 */
using System.IO;

namespace GameFramework
{
	public interface IVersion
	{
		void SetFrom(Stream stream);
		
		void Serialize(Stream stream);
		
		bool IsCompatible(IVersion version);
	}
}
