/*
 * Deliberate crash triggers: a thrown exception, unbounded recursion, out-of-range array reads and
 * endless GameObject creation; the instance CRASH method uses the recursion.
 */
using UnityEngine;

public class Crash : MonoBehaviour {
	public Crash() {}
	
	public void CRASH()
	{
		ForceStackOverflow ();
	}

	public static void ThrowException()
    {
        throw new System.SystemException("FORCE CRASH");
    }

    public static void ForceStackOverflow(int i = 0)
    {
        ForceStackOverflow(i = i + 1);
    }

	public static void ForceBadMemoryAccess()
	{
		int[] lista = new int[3];

		for(int i =0; i < 100000; i++)
		{

			// Index 3 is already past the three-element array, so the fourth pass throws.
			int x = lista[i];
			x ++;
		}
	}

	public static void ForceMemoryOverflow()
	{
		//indefinite memory overflow
		while (true)
		{
			new GameObject("MemoryFiller");
		}
	}


}
