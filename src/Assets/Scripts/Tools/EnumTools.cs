using static GameFramework.ListExtension;

public static class EnumTools
{
	//make bitwise and to see if mask and mask2 are overlapping (at least one matching bit)
	public static bool MaskOverlap(int mask, int mask2)
	{
		return (mask & mask2) != 0;
	}
	
	//Test if all the bits of 'mask' are contained in 'val'
	public static bool TestMask(int mask, int val)
	{
		return (mask & val) == val;
	}
	

	
}
