/*
 * Holds one public static float constant; instances carry no state.
 */
using UnityEngine;

public class TMath  {

	public TMath() {
	}


    public static float Epsilon = 1e-45f;
} 
