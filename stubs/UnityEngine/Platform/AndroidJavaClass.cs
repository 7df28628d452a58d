// Stand-in for Unity's AndroidJavaClass (UnityEngine): a Java class on an Android device (see AndroidJavaObject).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
