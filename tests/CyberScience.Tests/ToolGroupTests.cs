/*
 * Checks that, with two enabled tools of the same group, turning the second on turns the first
 * off. The ButtonToggledOff event must report only the tool that was switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ToolGroupTests
{
	[Fact]
	public void TogglingAToolOnTurnsOffTheActiveToolOfItsGroup()
	{
		TestWorld.Start("CS_Distribution");
		ToolManager_v2 tools = Object.FindObjectOfType(typeof(ToolManager_v2)) as ToolManager_v2;
		List<string> toggledOff = new List<string>();
		tools.ButtonToggledOff += delegate(StandardToolButton b) { toggledOff.Add(b.toolName); };
		StandardToolButton hide = tools.GetButtonByName("hide");
		StandardToolButton peel = tools.GetButtonByName("peel");
		Assert.Equal(hide.toolGroup, peel.toolGroup);
		hide.isEnabled = true;
		peel.isEnabled = true;

		tools.TriggerToolByKey("hide");
		tools.TriggerToolByKey("peel");

		Assert.True(peel.isActive);
		Assert.False(hide.isActive);
		Assert.Equal(new List<string> { "hide" }, toggledOff);
	}
}
