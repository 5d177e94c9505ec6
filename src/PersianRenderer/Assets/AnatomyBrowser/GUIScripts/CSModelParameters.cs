/*
 * Per-model settings held on a component: a reference-object flag, flags that disable tools, and
 * tool names to force on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSModelParameters : MonoBehaviour
{
	public bool isReferenceObject = false;
	public bool disableDissectTools = false;
	public bool disableLabelTools = false;
	public bool disablePresenter = false;
	public bool disableSave = false;
	public List<string> forceToolsOn = new List<string>();
}
