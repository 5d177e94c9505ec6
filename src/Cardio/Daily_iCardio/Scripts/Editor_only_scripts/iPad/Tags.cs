/*
 * Keeps a public list of strings on a GameObject's component.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Tags : MonoBehaviour {	
public List<String> myTags = new List<String>();
}
