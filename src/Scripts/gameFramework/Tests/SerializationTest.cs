/*
 * Serializes a ClassA with BinaryFormatter into memory and reads it back. The round trip is judged
 * by comparing ToString output before and after. ClassA and ClassB hold public and private fields
 * and arrays. ClassA nests two ClassB instances, so the result string covers a nested graph.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace Test
{
	public class SerializationTest
	{
		public void Test()
		{
			ClassA a = new ClassA();
			
			BinaryFormatter bf = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			bf.Serialize(ms, a);
			
			// GetBuffer returns the stream's internal array, which can be longer than the written
			// data. Deserialize reads from the start of the new stream.
			byte[] buffer = ms.GetBuffer();
			MemoryStream ms2 = new MemoryStream(buffer);
            ClassA b = (ClassA)bf.Deserialize(ms2);
			
			// Arrays show only their type name, so differing array contents would still compare
			// equal.
			if (a.ToString() == b.ToString())
			{
				Debug.Log("Serialization succeeded");
			}
			else
			{
				Debug.Log("Serialization failed");
			}
		}
	}

    /// <summary>
    /// BinaryFormatter writes every field, public or private, of a class marked Serializable.
    /// </summary>
    [System.Serializable]
    public class ClassA
    {
        public ClassA()
        {
            classB = new ClassB(4);
            // Values 4 and 5 make the two nested objects print differently.
            _classB = new ClassB(5);
        }

        public override string ToString()
        {
            string outputString = "";
            
            outputString += i.ToString();
            outputString += f.ToString();
            outputString += s.ToString();
            outputString += array_i.ToString();
            outputString += classB.ToString();
            outputString += _i.ToString();
            outputString += _f.ToString();
            outputString += _s.ToString();
            outputString += _array_i.ToString();
            outputString += _classB.ToString();
            
            return outputString;
        }

        public ClassB classB;
        private ClassB _classB;
        public int i                = 1;
        public float f              = (float)1;
        public string s             = "StringTest1";
        public int[] array_i        = new int[4] {1, 2, 3, 4};
        
        private int _i              = -1;
        private float _f            = (float)-1;
        private string _s           = "StringTest2";
        private int[] _array_i      = new int[4] {-1, -2, -3, -4};
    }

    /// <summary>
    /// Has no parameterless constructor; BinaryFormatter rebuilds it without calling a constructor.
    /// </summary>
    [System.Serializable]
    public class ClassB
    {
        private int _var;
        public int i            = 2;
        public float f          = (float)2;
        public string s         = "StringTest3";
        public int[] array_i    = new int[4] {8, 7, 6, 5};

        private int _i              = -2;
        private float _f            = (float)-2;
        private string _s           = "StringTest2";
        private int[] _array_i      = new int[4] {7, 6, 5, 4};
        
        public ClassB(int var)
        {
            _var = var;
        }
        
        public override string ToString()
        {
            string outputString;
            
            outputString = i.ToString();
            outputString += f.ToString();
            outputString += s.ToString();
            outputString += array_i.ToString();
            outputString += _i.ToString();
            outputString += _f.ToString();
            outputString += _s.ToString();
            outputString += _array_i.ToString();
            // _var comes last, so the 4 or 5 set by ClassA ends each nested string.
            outputString += _var.ToString();
            
            return outputString;
        }
    }
}
