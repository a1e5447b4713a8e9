/*
 * Serializable container holding a single integer language value for saving.
 */
using System;
using UnityEngine;

[System.Serializable]
public class LanguageSave {

	public int Language;
	public LanguageSave(){}

}
